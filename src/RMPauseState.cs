/*
 * Pauses a map turn. It opens the pause menu under the scene view, hides the scene HUD and
 * tutorial pop-up, and pauses the platform play session until Exit resumes it. Resume closes the
 * menu and, on its end event, restores the HUD and returns to RMPlanMoveState. Quit opens a
 * three-option quick-save pop-up if quick save is allowed, or a yes/no warning otherwise; the
 * chosen action loads the title menu or restores the pause menu.
 */
using UnityEngine;

public class RMPauseState : RMState {

    PauseMenuUIView pauseMenuUIView;

    public RMPauseState() {}

    public override void Enter() {
        base.Enter();

        // Called on the prefab before it is instantiated.
        MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.pauseMenuUIView.SetInstantiatePosition();

        string hexMapName = PersistentMonoSingleton<Main>.Instance.currentTournament.RetrieveCurrentArenaName();
        pauseMenuUIView = UIMenu.IntantiateUIMenu<PauseMenuUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.pauseMenuUIView);
        pauseMenuUIView.Show(hexMapName);
        pauseMenuUIView.transform.SetParent(context.scene.view.transform);

        pauseMenuUIView.quitButton.OnClick += OnQuitButtonClick;
        pauseMenuUIView.resumeButton.OnClick += OnResumeButtonClick;

        context.scene.view.sceneUIView.SetMenuActive(false);
        context.scene.view.tutorialPopUpView.gameObject.SetActive(false);

        PersistentMonoSingleton<PlatformManager>.Instance.PausePlaySession();

        foreach (RUser ruser in context.scene.game.userList) {
            RobotUserStateData x = ruser.RetrieveStateData();
        }
    }

    public override void Exit() {
        pauseMenuUIView.quitButton.OnClick -= OnQuitButtonClick;
        pauseMenuUIView.resumeButton.OnClick -= OnResumeButtonClick;
        // OnEnd is only subscribed after Resume; removing a handler that was never added does
        // nothing, so this line works whether or not Resume was pressed.
        pauseMenuUIView.OnEnd -= OnPauseMenuEnd;

        PersistentMonoSingleton<PlatformManager>.Instance.ResumePlaySession();
        base.Exit();
    }

    void OnQuitButtonClick() {
        // The pause menu is hidden while a quit pop-up is open; CancelQuit shows it again.
        pauseMenuUIView.gameObject.SetActive(false);
        pauseMenuUIView.SetMenuActive(false);

        if(PersistentMonoSingleton<Main>.Instance.CanQuickSave) {
            ShowQuickSavePopUp();
        } else {
            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_quit_game");
            context.scene.view.yesNoPopUpUIView.Show(message.ToUpper(), OnYesButtonClick, OnNoButtonClick);
        }
    }

    void ShowQuickSavePopUp() {
        string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_quit");
        string option1 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_save_and_quit");
        string option2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_quick_save").ToUpper();
        context.scene.view.threeOptionPopUpView.Show(title, option1, option2, message, OnQuickSaveButton1Click, OnQuickSaveButton2Click, OnQuickSaveButton3Click);
    }

    /// <summary>
    /// Leaves without keeping any saved map or battle state.
    /// </summary>
    void OnQuickSaveButton1Click() {
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();
        LoadMainMenu();
    }

    void OnQuickSaveButton2Click() {
        QuickSave();
    }

    void OnQuickSaveButton3Click() {
        CancelQuit();
    }

    void OnYesButtonClick() {
        LoadMainMenu();
    }

    void OnNoButtonClick() {
        CancelQuit();
    }

    /// <summary>
    /// Hides both quit pop-ups, since either one may be the one that is open.
    /// </summary>
    void CancelQuit() {
        pauseMenuUIView.gameObject.SetActive(true);
        pauseMenuUIView.SetMenuActive(true);

        context.scene.view.yesNoPopUpUIView.Hide();
        context.scene.view.threeOptionPopUpView.Hide();
    }

    void OnResumeButtonClick() {
        pauseMenuUIView.Close();
        // The state changes only once the menu reports its end after Close.
        pauseMenuUIView.OnEnd += OnPauseMenuEnd;
    }

    void OnPauseMenuEnd() {
        pauseMenuUIView.OnEnd -= OnPauseMenuEnd;
        Object.Destroy(pauseMenuUIView.gameObject);

        RMapMessageBus.DispatchOnGamePause(false);
        context.scene.view.sceneUIView.SetMenuActive(true);
        context.scene.view.tutorialPopUpView.gameObject.SetActive(true);

        context.stateMachine.ChangeState("RMPlanMoveState");
    }

    void LoadMainMenu() {
        // Quitting the tutorial still moves saved progress to at least index 1: a stored 0 becomes
        // 1, while 1 or more is left alone.
        if(PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial) {
            int currentTournamentIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);
            if(currentTournamentIndex < 1) {
                GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 1);
            }
        }

        context.scene.game.LoadScene(GameStateId.TitleMenu);
    }

    /// <summary>
    /// Clears both saved game states, then saves only the current map state, and sets the title
    /// menu to open on its main menu before loading it.
    /// </summary>
    void QuickSave() {
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();

        MapGameStateData mapGameStateData = context.scene.game.RetrieveMapGameStateData();
        MapGameStateDataManager.SaveStateData(mapGameStateData);

        context.scene.game.TitleMenuState.startFromMenuId = MenuId.TitleMenu;
        LoadMainMenu();
    }

}
