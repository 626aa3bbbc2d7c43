/*
 * Shows the tournament selection menu. Once a tournament is picked, it sets Main.Instance up for a
 * single-player offline tournament and moves to difficulty selection. Back goes to the title menu
 * state. Both handlers unhook the menu's events before destroying it, and Exit does the same for a
 * menu still held in the field.
 */
using UnityEngine;

public class RT1PLocalSelectTournamentState : RTState
{
    private TournamentSelectMenuUIView tournamentSelectMenuUIView;

    public RT1PLocalSelectTournamentState()
    {

    }

	public override void Enter()
	{
        base.Enter();
        ShowTournamentSelectMenuUI();
		PersistentMonoSingleton<PlatformManager>.Instance.SetPresenceStatus(PlatformManager.PresenceStatus.Tournament);
	}

	public override void Exit()
	{
		if(tournamentSelectMenuUIView != null)
		{
			tournamentSelectMenuUIView.OnTournamentSelected -= HandleOnTournamentSelected;
			tournamentSelectMenuUIView.OnBack -= HandleOnBack;
         	GameObject.Destroy(tournamentSelectMenuUIView.gameObject);
			tournamentSelectMenuUIView = null;
		}
        base.Exit();
    }

	private void ShowTournamentSelectMenuUI()
    {
        tournamentSelectMenuUIView = UIMenu.IntantiateUIMenu<TournamentSelectMenuUIView>(
            MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.tournamentSelectMenuUIPrefab );
        tournamentSelectMenuUIView.Show();

        tournamentSelectMenuUIView.OnTournamentSelected += HandleOnTournamentSelected;
        tournamentSelectMenuUIView.OnBack += HandleOnBack;
    }

	private void HandleOnTournamentSelected( TournamentData tournamentData )
	{
        tournamentSelectMenuUIView.OnTournamentSelected -= HandleOnTournamentSelected;
        tournamentSelectMenuUIView.OnBack -= HandleOnBack;
        
        GameObject.Destroy(tournamentSelectMenuUIView.gameObject);
		
		Main.Instance.currentGameMode = GameMode.Tournament;
		// Tutorial tournaments turn on useTutorial and, further down, disable changing the input
		// mode. Other tournaments enable it.
		Main.Instance.useTutorial = tournamentData.IsTutorial;
		Main.Instance.isMultiplayer = false;
		Main.Instance.isOnline = false;
		Main.Instance.isFriendBattle = false;
		// The battle index is read from saved data, not from the chosen tournament.
		Main.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);
		PersistentMonoSingleton<UIInputManager>.Instance.SetChangeInputModeEnabled(!tournamentData.IsTutorial);
		
        // Unlike quick battle, the next step here is difficulty selection rather than robot
        // selection.
        context.stateMachine.ChangeState( typeof( RT1PLocalSelectDifficultyState ).Name );
	}

	private void HandleOnBack()
	{
        tournamentSelectMenuUIView.OnTournamentSelected -= HandleOnTournamentSelected;
        tournamentSelectMenuUIView.OnBack -= HandleOnBack;
        
        GameObject.Destroy(tournamentSelectMenuUIView.gameObject);

        context.stateMachine.ChangeState( typeof( RTTitleMenuState ).Name );
	}
}
