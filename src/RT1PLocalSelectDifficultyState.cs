/*
 * Title-menu step that may ask the player for a difficulty before a single-player tournament, then
 * routes to the next state. The difficulty menu appears only once per save and only from the
 * second tournament on. Choosing a level stores it on Main and shows a confirmation popup. The
 * popup's OK button leads to SelectCompleted, which the skip path calls directly. Exit destroys
 * whichever view is still open, so leaving mid-choice leaves nothing on screen.
 */
using UnityEngine;

public class RT1PLocalSelectDifficultyState : RTState
{
    #region Variables
    private RTSelectDifficultyUIView selectDifficultyUIView;
    private OKPopUpUIView okPopUpUIView;
    #endregion

    #region State Machine
    public override void Enter()
    {
        base.Enter();

        // The seen flag is stored as soon as the menu opens, so leaving before choosing still
        // keeps it from appearing again; index 0 always skips the menu.
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index >= 1 && !GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenDifficultySelect))
        {
            ShowDifficultySelectMenuUI();
            GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenDifficultySelect, true);
        }
        else
        {
            SelectCompleted();
        }
    }

    public override void Exit()
    {
        if (selectDifficultyUIView != null)
        {
            selectDifficultyUIView.OnDifficultySelected -= HandleOnDifficultySelected;
            Object.Destroy(selectDifficultyUIView.gameObject);
            selectDifficultyUIView = null;
        }

        if (okPopUpUIView != null)
        {
            Object.Destroy(okPopUpUIView.gameObject);
            okPopUpUIView = null;
        }

        base.Exit();
    }

    private void ShowDifficultySelectMenuUI()
    {
        selectDifficultyUIView = UIMenu.IntantiateUIMenu<RTSelectDifficultyUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.selectDifficultyUIPrefab);
        selectDifficultyUIView.Show();
        selectDifficultyUIView.OnDifficultySelected += HandleOnDifficultySelected;
    }

    private void HandleOnDifficultySelected(Main.DifficultyLevel level)
    {
        // The view is torn down and the field nulled before moving on, so Exit finds nothing left
        // to destroy.
        selectDifficultyUIView.OnDifficultySelected -= HandleOnDifficultySelected;
        Object.Destroy(selectDifficultyUIView.gameObject);
        selectDifficultyUIView = null;

        PersistentMonoSingleton<Main>.Instance.SetDifficultyLevel(level);

        ShowConfirmMessage();
    }

    private void ShowConfirmMessage()
    {
        context.scene.view.titleMenuSceneView.Hide();

        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_difficulty_confirm");
        // The localized text holds the placeholder _mode_, replaced by the chosen level's display
        // text.
        message = message.Replace("_mode_", PersistentMonoSingleton<Main>.Instance.GetDifficultyLevelText());

        okPopUpUIView = Object.Instantiate<OKPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab);
        okPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okPopUpUIView.Show(message.ToUpper(), HandleOnOKButtonClick);
    }

    private void HandleOnOKButtonClick()
    {
        Object.Destroy(okPopUpUIView.gameObject);
        okPopUpUIView = null;

        SelectCompleted();
    }

    private void SelectCompleted()
    {
        TournamentData _currentTournamentData = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData;

        // The tutorial goes to the cut-scene state on the game's state machine, and the last
        // tournament loads its map at once. Any other tournament continues to robot selection on
        // this menu's state machine.
        if (_currentTournamentData.IsTutorial)
        {
            context.scene.game.StateMachine.ChangeState("RCutSceneState");
        }
        else if (_currentTournamentData.IsLast)
        {
            LoadT8();
        }
        else
        {
            context.stateMachine.ChangeState("RT1PLocalSelectRobotState");
        }
    }
    #endregion

    #region Utils
    private void LoadT8()
    {
        CharacterProperties _character = MonoSingleton<CharacterManager>.Instance.RetrieveRandomCharacter();
        MapProperties _map = MapProperties.RetrieveMapPropertiesFromTournament(PersistentMonoSingleton<Main>.Instance.currentTournament, 0);

        // Makes the title menu reopen on tournament selection when it is next entered.
        RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState("RTitleMenuState");
        titleMenuState.startFromMenuId = MenuId.TournamentSelectMenu;

        LoadMap(_character, _map);
    }
    #endregion
}
