/*
 * Prepares the title scene. It starts loading save data and hides the title views. When the scene
 * was entered to resume a specific menu, it shows a loading screen with an action card. That
 * screen stays until six seconds have passed since the previous game state exited and the data has
 * loaded, or until the player skips once the skip button appears; fast load skips it entirely.
 * LoadNextState then fades in, picks the next state from startFromMenuId and resets that value to
 * TitleMenu.
 */
using UnityEngine;

public class RTPreSceneState : RTState
{
    private float time;
    private bool hasToSkipLoading;
    private RLoadingUIView loadingMenuUIView;
    RTitleMenuState titleMenuState;
    bool gameDataLoadFinished;

    public RTPreSceneState()
    {

    }

    // The state machine automatically calls this upon entering the state.
    public override void Enter()
    {
        // The scene's current state must be an RTitleMenuState; its startFromMenuId decides both
        // whether the loading screen appears and which state comes next.
        titleMenuState = (RTitleMenuState)context.scene.State;

        GameSaveManager.OnLoaded += HandleDataLoaded;
        gameDataLoadFinished = false;
        GameSaveManager.LoadData();

        context.scene.view.titleMenuSceneView.Hide();
        context.scene.view.pressAUiView.gameObject.SetActive(false);

        if (titleMenuState.startFromMenuId != MenuId.TitleMenu)
        {
            var gameState = (RLoadingState)context.scene.game.StateMachine.GetState("RLoadingState");
            // The card set by the loading state is shown, or a random draw from the action deck
            // when none was set.
            RBActionCard actionCard = gameState.actionCardToShow == null ? RBActionDeck.RandomActionDeck.Draw() : gameState.actionCardToShow;
            loadingMenuUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView).GetComponent<RLoadingUIView>();
            loadingMenuUIView.Show(actionCard, false);
            loadingMenuUIView.OnSkip += HandleOnLoadingSkip;

            // The count of loading screens is kept in the save. On the 35th showing fast load is
            // switched on, and the check just below then skips the screen.
            int loadingTimes = GameSaveManager.IncrementIntValue(GameSaveDataId.loadScreenCount, 1);

            if (loadingTimes == 35)
            {
                GameSaveManager.SetBoolValue(GameSaveDataId.isFastLoadEnabled, true);
            }

            bool isFastLoadEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);

            if (!isFastLoadEnabled)
            {
                // The timer starts at the time already spent since the loading state exited, so
                // that time counts toward the six-second minimum. For example, 2.5 s already spent
                // leaves 3.5 s for Reason to add.
                this.time = UnityEngine.Time.unscaledTime - gameState.lastExitTime;
                hasToSkipLoading = false;
            }
            else
            {
                hasToSkipLoading = true;
                LoadNextState();
            }
        }
        else
        {
            // Without a loading screen the screen is set to black, and HandleDataLoaded moves on
            // as soon as the save has loaded.
            UICamera.screenFade.SetColor(Color.black);
        }

        base.Enter();
    }

    // The state machine automatically calls this upon exiting the state.
    public override void Exit()
    {
        GameSaveManager.OnLoaded -= HandleDataLoaded;
        if (loadingMenuUIView != null)
        {
            loadingMenuUIView.OnSkip -= HandleOnLoadingSkip;
            Object.Destroy(loadingMenuUIView.gameObject);
        }
    }

    /// <summary>
    /// With a loading screen the player may now skip; without one, the next state is loaded right
    /// away.
    /// </summary>
    void HandleDataLoaded(LoadResult loadResult)
    {
        GameSaveManager.OnLoaded -= HandleDataLoaded;
        gameDataLoadFinished = true;

        if(loadingMenuUIView != null)
        {
            loadingMenuUIView.ShowSkipButton();
        }
        else
        {
            LoadNextState();
        }
    }

    void HandleOnLoadingSkip()
    {
        if (!hasToSkipLoading)
        {
            hasToSkipLoading = true;
            LoadNextState();
        }
    }

    /// <summary>
    /// Reason adds frame time until six seconds pass, then waits for the save load.
    /// hasToSkipLoading lets the timer and the skip button trigger LoadNextState only once between
    /// them.
    /// </summary>
    public override void Reason()
    {
        if(!hasToSkipLoading)
        {
            if (time < 6.0f)
            {
                time += Time.deltaTime;
            }
            else if(!hasToSkipLoading && gameDataLoadFinished)
            {
                hasToSkipLoading = true;
                LoadNextState();
            }
        }      

        base.Reason();
    }

    void LoadNextState()
    {
        UICamera.screenFade.SetColor(Color.black);
        UICamera.screenFade.Fade(Color.clear, 1.5f);

        if (loadingMenuUIView != null)
        {
            loadingMenuUIView.OnSkip -= HandleOnLoadingSkip;
            Object.Destroy(loadingMenuUIView.gameObject);
        }

        Debug.Log("titleMenuState.startFromMenuId  " + titleMenuState.startFromMenuId);

        if (titleMenuState.startFromMenuId == MenuId.TournamentSelectMenu)
        {       
            context.stateMachine.ChangeState("RT1PLocalSelectTournamentState");
        }
        else if (titleMenuState.startFromMenuId == MenuId.QuickBattleSelectMenu)
        {
            context.stateMachine.ChangeState("RT1PLocalSelectQuickBattleState");
        }
        else if (titleMenuState.startFromMenuId == MenuId.RobotSelectMenu)
        {
            context.stateMachine.ChangeState("RT1PLocalSelectRobotState");
        }
        else if (titleMenuState.startFromMenuId == MenuId.MPLocal)
        {
            context.stateMachine.ChangeState("RT2PLocalSelectModeState");
        }
        else if(titleMenuState.startFromMenuId == MenuId.MPOnline)
        {
            // With a single unlocked online mode the player is sent to the title menu instead of
            // the online check.
            if(MPGameModeDatabase.nUnlockedOnlineMPGameModes == 1)
            {
                context.stateMachine.ChangeState("RTTitleMenuState");
            }
            else
            {
                context.stateMachine.ChangeState("RTCheckAllowedOnline2PState");
            }          
        }
        else if (titleMenuState.startFromMenuId == MenuId.MPInvitation)
        {
            // The invitation message is handed to the next state before switching, so it is
            // already set when that state enters.
            RT2POnlineAcceptFriendInvitationState nextState = (RT2POnlineAcceptFriendInvitationState)context.stateMachine.GetState("RT2POnlineAcceptFriendInvitationState");
            nextState.invitationMessage = PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage;
            context.stateMachine.ChangeState("RT2POnlineAcceptFriendInvitationState");
        }
        else
        {
            StartFromTitleMenu();
        }

        // Resetting to TitleMenu makes the next entry of this state start from the title menu
        // unless another state sets the value again.
        titleMenuState.startFromMenuId = MenuId.TitleMenu;
    }

    void StartFromTitleMenu()
    {
        context.stateMachine.ChangeState("RTPressAState");
    }
}
