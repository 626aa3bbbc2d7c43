/*
 * Resumes a saved tournament. A coroutine on the MonoBehaviourProxy shows a load message for 1.5
 * seconds. It then rebuilds the tournament, battle index, grid and user from saved state and loads
 * either the battle scene or the map scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RTQuickLoadState : RTState
{
    RBMessageFadeUIView messageFadeUIView;

    public RTQuickLoadState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {

        base.Enter();

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowQuickLoad());
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        if (messageFadeUIView != null)
        {
            Object.Destroy(messageFadeUIView.gameObject);
        }
    }

    IEnumerator ShowQuickLoad()
    {
        messageFadeUIView = UIMenu.IntantiateUIMenu<RBMessageFadeUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.messageFadeUIPrefab);
        messageFadeUIView.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_load_game_state"));


        yield return new WaitForSeconds(1.5f);

        Object.Destroy(messageFadeUIView.gameObject);

        LoadGame();
    }

    void LoadGame()
    {
        PersistentMonoSingleton<Main>.Instance.currentGameMode = GameMode.Tournament;
        // The tournament is rebuilt from the tournament data on mapGameStateData, and the battle
        // index is read from the save.
        PersistentMonoSingleton<Main>.Instance.currentTournament = RMTournamentModel.InstantiateTournamentFromStateData(context.scene.game.mapGameStateData.tournamentStateData);
        PersistentMonoSingleton<Main>.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);
        context.scene.game.CreateGridAndUserFromSavedGameState();

        context.scene.game.battleGameStateData = BattleGameStateDataManager.LoadBattleGameStateData();
        RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState("RTitleMenuState");
        // Setting TournamentSelectMenu makes RTPreSceneState send the player to tournament
        // selection the next time the title menu is entered.
        titleMenuState.startFromMenuId = MenuId.TournamentSelectMenu;

        // A saved battle state means a battle was under way, so hazards are rebuilt from the map
        // state before the battle scene loads; without one, the map scene loads.
        if(context.scene.game.battleGameStateData != null)
        {
            context.scene.game.gridModel.InitHazards();
            context.scene.game.gridModel.UpdateHazardsByMapGameStateData(context.scene.game.mapGameStateData);
            context.scene.game.LoadScene(GameStateId.Battle);
        }
        else
        {
            context.scene.game.LoadScene(GameStateId.Map);
        }        
    }

}
