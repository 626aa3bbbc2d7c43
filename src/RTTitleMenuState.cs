/*
 * Runs the title menu. Enter resets the game mode, unlocks quick battle when progress allows,
 * shows the menu, wires its buttons and network and user events, keeps the network connected, and
 * can jump straight to accepting a pending invitation. Each button handler either sets the mode
 * flags on Main and changes state, or shows a yes/no or OK popup whose callbacks carry the flow
 * on. Deleting save data is a chain of events: delete, then reload, then clear the stored map and
 * battle states and the rank. Exit undoes the event subscriptions and destroys any popup still
 * held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SonyPS4.SaveData;

public class RTTitleMenuState : RTState
{
    /// <summary>
    /// Holds the yes/no popup opened last; Exit destroys it if it is still alive.
    /// </summary>
    private YesNoPopUpUIView yesNoPopUpUIView;
    private OKPopUpUIView okayPopupUiView;
    /// <summary>
    /// Number of online friends from the latest friend-list update; it decides whether the
    /// challenge-friend flow can start.
    /// </summary>
    private int numOnlineFriends;

    public RTTitleMenuState()
    {
    }

    public override void Enter() 
    {
        // No game mode is selected while on the title menu.
        PersistentMonoSingleton<Main>.Instance.currentGameMode = GameMode.None;
        base.Enter();

        CheckIsQuickBattleModeUnlocked();

        context.scene.view.titleMenuSceneView.Show();
        AddListeners();

        // Connects only if not already connected; OnDisconnected then reconnects whenever the link
        // drops while this state is active.
        if (PersistentMonoSingleton<Main>.Instance.networkManager.IsConnected == false)
        {
            PersistentMonoSingleton<Main>.Instance.networkManager.Connect();
        }
            
        PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected += OnDisconnected;
        PersistentMonoSingleton<PlatformManager>.Instance.SetPresenceStatus(PlatformManager.PresenceStatus.Normal);

        PersistentMonoSingleton<PlatformManager>.Instance.RefreshDLC();

        // The flag is cleared first, so the reset runs once per license change. The reset goes
        // straight to the delete step, with no confirmation popup.
        if(PersistentMonoSingleton<Main>.Instance.licenseHasChanged)
        {
            PersistentMonoSingleton<Main>.Instance.licenseHasChanged = false;
            HandleOnDeleteSaveDataYesButtonClick();
        }

        // A pending invitation message sends the player directly to the accept-invitation state,
        // which receives the message first.
        if(string.IsNullOrEmpty(PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage) == false)
        {
            var inviteState = (RT2POnlineAcceptFriendInvitationState)context.stateMachine.GetState("RT2POnlineAcceptFriendInvitationState");
            inviteState.invitationMessage = PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage;
            OnScreenLog.Add("Invitation Message: " + inviteState.invitationMessage);
            context.stateMachine.ChangeState("RT2POnlineAcceptFriendInvitationState");
        }
    }

    private void OnDisconnected()
    {
        // Reconnects on every disconnect event, with no retry limit or delay here.
        PersistentMonoSingleton<Main>.Instance.networkManager.Connect();    
    }

    public override void Exit() 
    {
        base.Exit();

        PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected -= OnDisconnected;

        // Removes handlers that may still be waiting from the delete and achievement flows, so
        // they can't fire after the state has left.
        GameSaveManager.OnDeleted -= HandleDataDeleted;
        GameSaveManager.OnLoaded -= HandleDataLoaded;
        PersistentMonoSingleton<PlatformManager>.Instance.OnAuthenticate -= HandleOnAuthenticate;

        // Unity's null check is also true for a popup that a No handler already destroyed, so such
        // a popup is skipped here.
        if (yesNoPopUpUIView != null)
        {
            yesNoPopUpUIView.Hide();
            GameObject.Destroy(yesNoPopUpUIView.gameObject);
            yesNoPopUpUIView = null;
        }
            
        if (okayPopupUiView != null)
        {
            okayPopupUiView.Hide();
            GameObject.Destroy(okayPopupUiView.gameObject);
            okayPopupUiView = null;
        }

        context.scene.view.titleMenuSceneView.Hide();
        RemoveListeners();
    }

    public override void Update(float deltaTime) 
    {
        base.Update(deltaTime);

        var inputController = PersistentMonoSingleton<UIInputManager>.Instance.inputController;
        // Set again every frame, so the title menu reads player one's input from user 0's active
        // input device.
        inputController.SetInputIndex(InputIndex.P1);
        PersistentMonoSingleton<UIInputManager>.Instance.InputModule.Device = PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0);

        // deltaTime is passed on to the network manager's friend check.
        PersistentMonoSingleton<Main>.Instance.networkManager.UpdateCheckForFriends(deltaTime);
    }

    void CheckIsQuickBattleModeUnlocked()
    {
        var tournamentIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);
        var isQuickBattleModeUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isQuickBattleModeUnlocked);

        // Unlocks once the saved tournament index passes 1: index 2 unlocks it, index 1 doesn't. A
        // save that is already unlocked isn't written again.
        if (tournamentIndex > 1 && isQuickBattleModeUnlocked == false)
        {
            GameSaveManager.StoreBoolValue(GameSaveDataId.isQuickBattleModeUnlocked, true);
        }
    }

    void HandleOn1PLocalClick()
    {
        PersistentMonoSingleton<Main>.Instance.justCompletedTutorial = false;
        PersistentMonoSingleton<Main>.Instance.useTutorial = false;
        PersistentMonoSingleton<Main>.Instance.isMultiplayer = false;
        PersistentMonoSingleton<Main>.Instance.isOnline = false;
        PersistentMonoSingleton<Main>.Instance.isFriendBattle = false;

        // A non-null map state means a quick save exists, so the player is asked whether to resume
        // it.
        context.scene.game.mapGameStateData = MapGameStateDataManager.LoadMapGameStateData();
        if (context.scene.game.mapGameStateData != null)
        {
            ShowLoadQuickSaveMessage();
        }
        else
        {
            context.stateMachine.ChangeState("RT1PLocalSelectTournamentState");
        }
    }

    void HandleOnTutorialButtonClick()
    {
        context.stateMachine.ChangeState("RT1PLocalTutorialState");
    }

    void HandleOnQuickBattleClick()
    {
        context.stateMachine.ChangeState("RT1PLocalSelectQuickBattleState");
    }

    void ShowLoadQuickSaveMessage()
    {
        context.scene.view.titleMenuSceneView.Hide();
        string messageString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_load_quick_save").ToUpper();
        yesNoPopUpUIView = GameObject.Instantiate<YesNoPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab);
        yesNoPopUpUIView.Init();
        yesNoPopUpUIView.Show(messageString, HandleOnQuickSaveYesButtonClick, HandleOnQuickSaveNoButtonClick);
    }

    void HandleOnQuickSaveYesButtonClick()
    {
        context.stateMachine.ChangeState("RTQuickLoadState");
    }

    void HandleOnQuickSaveNoButtonClick()
    {
        // Drops the loaded quick save, so tournament selection starts without it.
        context.scene.game.mapGameStateData = null;
        context.stateMachine.ChangeState("RT1PLocalSelectTournamentState");
    }

    void HandleOn2PLocalClick()
    {
        PersistentMonoSingleton<Main>.Instance.useTutorial = false;
        PersistentMonoSingleton<Main>.Instance.isMultiplayer = true;
        PersistentMonoSingleton<Main>.Instance.isOnline = false;
        PersistentMonoSingleton<Main>.Instance.isFriendBattle = false;

        // Local two-player uses tournament data index 3, with its mod ratio set to 11 and its
        // special-boost ratio set to 1.5.
        PersistentMonoSingleton<Main>.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);
        PersistentMonoSingleton<Main>.Instance.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(3));
        PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.userModToUberModRatio = 11.0f;
        PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.userSpecialBoostRatio = 1.5f;

        AnalyticsEventManager.SendEvent(EventId.StartMultiplayerLocal);
        context.stateMachine.ChangeState("RT2PLocalSelectModeState");
    }

    void HandleOn2POnlineClick()
    {
        PersistentMonoSingleton<Main>.Instance.useTutorial = false;
        PersistentMonoSingleton<Main>.Instance.isMultiplayer = true;
        PersistentMonoSingleton<Main>.Instance.isOnline = true;
        PersistentMonoSingleton<Main>.Instance.isFriendBattle = false;

        // Online play sets no tournament here; the allowed-online check state takes over.
        PersistentMonoSingleton<Main>.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);

        AnalyticsEventManager.SendEvent(EventId.StartMultiplayerOnline);

        context.stateMachine.ChangeState("RTCheckAllowedOnline2PState");
    }

    void HandleOnBuyButtonClick()
    {
        PersistentMonoSingleton<PlatformManager>.Instance.ShowGameInStore();
    }

    void HandleOnDeleteDataButtonClick()
    {
        ShowDeleteSaveDataMessage();
    }

    void ShowDeleteSaveDataMessage()
    {
        context.scene.view.titleMenuSceneView.Hide();
        string messageString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_delete_save_data").ToUpper();
        yesNoPopUpUIView = GameObject.Instantiate<YesNoPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab);
        yesNoPopUpUIView.Init();
        yesNoPopUpUIView.Show(messageString, HandleOnDeleteSaveDataYesButtonClick, HandleOnDeleteSaveDataNoButtonClick);
    }

    /// <summary>
    /// Also reached from Enter on a license change. This is step one of the reset chain: delete,
    /// then wait for OnDeleted.
    /// </summary>
    void HandleOnDeleteSaveDataYesButtonClick()
    {
        GameSaveManager.DeleteData();
        GameSaveManager.OnDeleted += HandleDataDeleted;
    }

    /// <summary>
    /// The handler unsubscribes itself, so each delete triggers one reload; the success flag is not
    /// checked.
    /// </summary>
    void HandleDataDeleted(bool success)
    {
        GameSaveManager.OnDeleted -= HandleDataDeleted;
        GameSaveManager.OnLoaded += HandleDataLoaded;
        GameSaveManager.LoadData();
    }

    /// <summary>
    /// After the reload, clears the saved map and battle states and the rank, then shows the menu
    /// again and updates the mode button state.
    /// </summary>
    void HandleDataLoaded(LoadResult loadResult)
    {
        GameSaveManager.OnLoaded -= HandleDataLoaded;
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();
        PersistentMonoSingleton<RankManager>.Instance.ResetRank();
        context.scene.view.titleMenuSceneView.Show();

        context.scene.view.titleMenuSceneView.UpdateModeButtonState();
    }
        

    void HandleOnDeleteSaveDataNoButtonClick()
    {
        context.scene.view.titleMenuSceneView.Show();
    }

    void HandleOnAchievementsButtonClick()
    {
        // When not authenticated, it subscribes a one-shot handler and asks to authenticate;
        // achievements open only on success.
        if (PersistentMonoSingleton<PlatformManager>.Instance.IsAuthenticated == true)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.ShowAchievementsUI();
        }
        else
        {
            PersistentMonoSingleton<PlatformManager>.Instance.OnAuthenticate += HandleOnAuthenticate;
            PersistentMonoSingleton<PlatformManager>.Instance.Authenticate();
        }
    }

    void HandleOnAuthenticate(bool success)
    {
        // Unsubscribes at once, so a later authentication doesn't open achievements again.
        PersistentMonoSingleton<PlatformManager>.Instance.OnAuthenticate -= HandleOnAuthenticate;

        if (success == true)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("COULDN'T AUTHENTICATE");
        }
    }

    void HandleOnLeaderboardsButtonClick()
    {
        context.stateMachine.ChangeState("RTCheckAllowedLeaderboardState");
    }

    void HandleOnChallengeFriendClick()
    {
        // With no online friends, shows an OK warning instead of leaving the menu; HandleWarningOk
        // brings the menu back.
        if (numOnlineFriends > 0)
        {
            AnalyticsEventManager.SendEvent(EventId.StartMultiplayerOnline);
            context.stateMachine.ChangeState("RTCheckAllowedChallengeFriendState");
        }
        else
        {
            var messageString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_friends_to_challenge_warning").ToUpper();
            context.scene.view.titleMenuSceneView.Hide();
            okayPopupUiView = GameObject.Instantiate<OKPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab);
            okayPopupUiView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok"));
            okayPopupUiView.Show(messageString, HandleWarningOk);
        }
    }

    void HandleWarningOk()
    {
        context.scene.view.titleMenuSceneView.Show();
    }

    void HandleOnOptionsButtonClick()
    {
        context.stateMachine.ChangeState("RTOptionsState");
    }

    void HandleOnQuitGameButtonClick()
    {
        context.scene.view.titleMenuSceneView.Hide();
        string messageString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_quitgame_warning").ToUpper();
        yesNoPopUpUIView = GameObject.Instantiate<YesNoPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab);
        yesNoPopUpUIView.Init();
        yesNoPopUpUIView.Show(messageString, HandleOnQuitGameYesButtonClick, HandleOnQuitGameNoButtonClick);
    }

    void HandleOnQuitGameYesButtonClick()
    {
        Application.Quit();
    }

    void HandleOnQuitGameNoButtonClick()
    {
        // Destroys the popup but keeps the reference; Exit's null check treats the destroyed
        // object as gone.
        GameObject.Destroy(yesNoPopUpUIView.gameObject);
        context.scene.view.titleMenuSceneView.Show();
    }

    void HandleOnDeadlyModeButtonClick()
    {
        ShowDeadlyModeMessage();
    }

    void ShowDeadlyModeMessage()
    {
        context.scene.view.titleMenuSceneView.Hide();
        string messageString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_deadly_mode").ToUpper();
        yesNoPopUpUIView = GameObject.Instantiate<YesNoPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab);
        yesNoPopUpUIView.Init();
        yesNoPopUpUIView.Show(messageString, HandleOnDeadlyModeYesButtonClick, HandleOnDeadlyModeNoButtonClick);
    }

    void HandleOnDeadlyModeYesButtonClick()
    {
        // Sets deadly difficulty and returns to the menu.
        PersistentMonoSingleton<Main>.Instance.SetDifficultyLevel(Main.DifficultyLevel.Deadly);
        context.scene.view.titleMenuSceneView.Show();
    }

    void HandleOnDeadlyModeNoButtonClick()
    {
        GameObject.Destroy(yesNoPopUpUIView.gameObject);
        context.scene.view.titleMenuSceneView.Show();
    }

    void HandleOnDeckInfoButtonClick()
    {
        context.stateMachine.ChangeState("RTDeckInfoState");
    }

    void HandleCurrentUserChanged(UserInformation userInformation)
    {
        // Any change of active user shows an OK popup; confirming it moves to the change-user
        // state.
        var messageString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_change_user_warning").ToUpper();
        context.scene.view.titleMenuSceneView.Hide();
        okayPopupUiView = GameObject.Instantiate<OKPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab);
        okayPopupUiView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okayPopupUiView.Show(messageString, HandleOnChangedUserPopupOk);
    }

    void HandleOnChangedUserPopupOk()
    {
        context.stateMachine.ChangeState("RTChangeUserState");
    }

    /// <summary>
    /// Every subscription here has a matching removal in RemoveListeners; keep the two lists in
    /// step, or handlers will outlive the state.
    /// </summary>
    void AddListeners()
    {
        context.scene.view.titleMenuSceneView.singleplayerButton.OnClick += HandleOn1PLocalClick;
        context.scene.view.titleMenuSceneView.tutorialButton.OnClick += HandleOnTutorialButtonClick;
        context.scene.view.titleMenuSceneView.quickBattleButton.OnClick += HandleOnQuickBattleClick;
        context.scene.view.titleMenuSceneView.localMultiplayerButton.OnClick += HandleOn2PLocalClick;
        context.scene.view.titleMenuSceneView.onlineMultiplayerButton.OnClick += HandleOn2POnlineClick;
        context.scene.view.titleMenuSceneView.deleteDataButton.OnClick += HandleOnDeleteDataButtonClick;
        context.scene.view.titleMenuSceneView.achievementsButton.OnClick += HandleOnAchievementsButtonClick;
        context.scene.view.titleMenuSceneView.leaderboardsButton.OnClick += HandleOnLeaderboardsButtonClick;
        context.scene.view.titleMenuSceneView.challengeFriendButton.OnClick += HandleOnChallengeFriendClick;
        context.scene.view.titleMenuSceneView.buyButton.OnClick += HandleOnBuyButtonClick;
        context.scene.view.titleMenuSceneView.deadlyModeButton.OnClick += HandleOnDeadlyModeButtonClick;
        context.scene.view.titleMenuSceneView.deckInfoButton.OnClick += HandleOnDeckInfoButtonClick;
        context.scene.view.titleMenuSceneView.optionsButton.OnClick += HandleOnOptionsButtonClick;
        context.scene.view.titleMenuSceneView.quitGameButton.OnClick += HandleOnQuitGameButtonClick;

        // Friend-list updates refresh numOnlineFriends and the count on the challenge button.
        PersistentMonoSingleton<Main>.Instance.networkManager.OnFriendListUpdated += HandleOnFriendListUpdated;
        PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserChanged += HandleCurrentUserChanged;
    }

    void RemoveListeners()
    {
        context.scene.view.titleMenuSceneView.singleplayerButton.OnClick -= HandleOn1PLocalClick;
        context.scene.view.titleMenuSceneView.tutorialButton.OnClick -= HandleOnTutorialButtonClick;
        context.scene.view.titleMenuSceneView.quickBattleButton.OnClick -= HandleOnQuickBattleClick;
        context.scene.view.titleMenuSceneView.localMultiplayerButton.OnClick -= HandleOn2PLocalClick;
        context.scene.view.titleMenuSceneView.onlineMultiplayerButton.OnClick -= HandleOn2POnlineClick;
        context.scene.view.titleMenuSceneView.deleteDataButton.OnClick -= HandleOnDeleteDataButtonClick;
        context.scene.view.titleMenuSceneView.achievementsButton.OnClick -= HandleOnAchievementsButtonClick;
        context.scene.view.titleMenuSceneView.leaderboardsButton.OnClick -= HandleOnLeaderboardsButtonClick;
        context.scene.view.titleMenuSceneView.challengeFriendButton.OnClick -= HandleOnChallengeFriendClick;
        context.scene.view.titleMenuSceneView.buyButton.OnClick -= HandleOnBuyButtonClick;
        context.scene.view.titleMenuSceneView.deadlyModeButton.OnClick -= HandleOnDeadlyModeButtonClick;
        context.scene.view.titleMenuSceneView.deckInfoButton.OnClick -= HandleOnDeckInfoButtonClick;
        context.scene.view.titleMenuSceneView.optionsButton.OnClick -= HandleOnOptionsButtonClick;
        context.scene.view.titleMenuSceneView.quitGameButton.OnClick -= HandleOnQuitGameButtonClick;

        PersistentMonoSingleton<Main>.Instance.networkManager.OnFriendListUpdated -= HandleOnFriendListUpdated;
        PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserChanged -= HandleCurrentUserChanged;
    }

    /// <summary>
    /// The count restarts from 0 on each update. Example: five friends with two online set it to 2,
    /// which is passed to the button.
    /// </summary>
    void HandleOnFriendListUpdated(List<FriendInfo> friendList)
    {
        numOnlineFriends = 0;
        for(int i = 0; i < friendList.Count; i++)
        {
            var friendInfo = friendList[i];
            if(friendInfo.IsOnline == true)
            {
                numOnlineFriends++;
            }
        }

        context.scene.view.titleMenuSceneView.challengeFriendButton.UpdateNumOnlineFriends(numOnlineFriends);
    }
}
