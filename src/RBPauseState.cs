/// <summary>
/// Runs the in-battle pause menu. Enter hides the cursor and tutorial pop-up and titles the menu:
/// battle n of m in multiplayer, 1 of 1 in a quick battle, otherwise the tournament arena name. It
/// then pauses the platform play session, which Exit resumes. When quick save is allowed, Quit
/// shows a quit/save-and-quit/cancel pop-up whose quit deletes the stored map and battle state and
/// whose save-and-quit rewrites them; otherwise it shows a yes/no warning. Each leaving path
/// unhooks the buttons and loads the main menu. Resume closes the menu and, on its end event,
/// restores the hidden UI and returns to RBPlayState.
/// </summary>
public class RBPauseState : RBState
{
    private PauseMenuUIView pauseMenuUIView;
    private ThreeOptionPopUpUIView threeOptionPopUpUIView;

    public RBPauseState()
      : base()
    {
    }

    public override void Enter()
    {
        // Hide cursor while in pause
        context.scene.controller.cursor.SetActive(false);
        context.scene.view.view.uiPanels.tutorialPopUpView.gameObject.SetActive(false);

        // Get arena name
        string arenaName;
        if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
        {
            int battleIndex = context.scene.game.versusMatch.battleIndex + 1;
            int numBattles = context.scene.game.versusMatch.versusConfig.modeOption.numBattles;
			arenaName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_pause_title");
			arenaName = arenaName.Replace("#current", battleIndex.ToString());
			arenaName = arenaName.Replace("#max", numBattles.ToString());
        }
        else if (PersistentMonoSingleton<Main>.Instance.IsQuickBattle)
        {
            arenaName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_pause_title");
            arenaName = arenaName.Replace("#current", "1");
            arenaName = arenaName.Replace("#max", "1");
        }
        else
        {
            arenaName = PersistentMonoSingleton<Main>.Instance.currentTournament.RetrieveCurrentArenaName();
        }

        // Input
        PersistentMonoSingleton<UIInputManager>.Instance.InputModule.Device = PersistentMonoSingleton<UIInputManager>.Instance.inputController.RetrieveInputDevice();

        this.pauseMenuUIView = UIMenu.IntantiateUIMenu<PauseMenuUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.pauseMenuUIView);
        this.pauseMenuUIView.Show(arenaName);
        this.pauseMenuUIView.quitButton.OnClick += OnQuitButtonClick;
        this.pauseMenuUIView.resumeButton.OnClick += OnResumeButtonClick;

        PersistentMonoSingleton<PlatformManager>.Instance.PausePlaySession();

        base.Enter();
    }

    private void RemoveListeners()
    {
        this.pauseMenuUIView.quitButton.OnClick -= OnQuitButtonClick;
        this.pauseMenuUIView.resumeButton.OnClick -= OnResumeButtonClick;
    }

    public override void Exit()
    {
        this.pauseMenuUIView.OnEnd -= OnPauseMenuEnd;
        this.pauseMenuUIView.quitButton.OnClick -= OnQuitButtonClick;
        this.pauseMenuUIView.resumeButton.OnClick -= OnResumeButtonClick;

        PersistentMonoSingleton<PlatformManager>.Instance.ResumePlaySession();
        base.Exit();
    }

    private void OnQuitButtonClick()
    {
        this.pauseMenuUIView.gameObject.SetActive(false);
        this.pauseMenuUIView.SetMenuActive(false);

        if (PersistentMonoSingleton<Main>.Instance.CanQuickSave)
        {
            this.ShowQuickSavePopUp();
        }
        else
        {
            string str = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_quit_game").ToUpper();
            context.scene.view.view.uiPanels.yesNoPopUpView.Show(str, OnYesButtonClick, OnNoButtonClick);
        }
    }

    private void ShowQuickSavePopUp()
    {
        string button1Text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_quit");
        string button2Text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_save_and_quit");
        string button3Text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel");
        string popUpText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_quick_save").ToUpper();
        context.scene.view.view.uiPanels.threeOptionPopUpView.Show(button1Text, button2Text, button3Text, popUpText, OnQuickSaveButton1Click, OnQuickSaveButton2Click, OnQuickSaveButton3Click);
    }

    private void OnQuickSaveButton1Click()
    {
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();

        RemoveListeners();
        LoadMainMenu();
    }

    private void OnQuickSaveButton2Click()
    {
        RemoveListeners();
        QuickSave();
    }

    private void OnQuickSaveButton3Click()
    {
        CancelQuit();
    }

    private void OnYesButtonClick()
    {
        RemoveListeners();
        LoadMainMenu();
    }

    private void OnNoButtonClick()
    {
        CancelQuit();
    }

    private void CancelQuit()
    {
        this.pauseMenuUIView.gameObject.SetActive(true);
        this.pauseMenuUIView.SetMenuActive(true);
        context.scene.view.view.uiPanels.yesNoPopUpView.Hide();
        context.scene.view.view.uiPanels.threeOptionPopUpView.Hide();
    }

    private void OnResumeButtonClick()
    {
        this.pauseMenuUIView.Close();
        this.pauseMenuUIView.OnEnd += OnPauseMenuEnd;
    }

    private void OnPauseMenuEnd()
    {
		this.pauseMenuUIView.OnEnd -= OnPauseMenuEnd;
		UnityEngine.Object.Destroy((UnityEngine.Object) this.pauseMenuUIView.gameObject);

        RBMessageBus.DispatchOnGamePause(false);
		context.scene.controller.cursor.SetActive(true);
        context.scene.view.view.uiPanels.tutorialPopUpView.gameObject.SetActive(true);
        
        RemoveListeners();
		context.StateMachine.ChangeState("RBPlayState");
    }

    private void QuickSave()
    {
        // Clear previous quick save data
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();

        // Save class data
        MapGameStateData mapGameStateData = context.scene.game.RetrieveMapGameStateData();
        MapGameStateDataManager.SaveStateData(mapGameStateData);
        BattleGameStateData battleGameStateData = context.scene.game.RetrieveBattleGameStateData();
        BattleGameStateDataManager.SaveBattleGameStateData(battleGameStateData);

        // Set to Main Menu
        context.scene.game.battleConfig = null;
        context.scene.game.TitleMenuState.startFromMenuId = MenuId.TitleMenu;

        RemoveListeners();
		LoadMainMenu();
    }
}
