/*
 * Runs random online matchmaking. On entry it shows the multiplayer mode menu and connects to the
 * lobby. Once the lobby is joined the menu is enabled, or the only unlocked online mode is picked
 * automatically. Picking a mode asks the network manager for a room matching the player's rank and
 * mode, under a timeout. Joining a room starts a host or client matchmaking session that Update
 * ticks each frame, and the state moves to robot selection once that session is done and all
 * players are reported ready; disconnects, timeouts, back and cancel lead to the title menu.
 */
using UnityEngine;
using System;

public class RT2POnlineFindOpponentState : RTState
{
    /// <summary>
    /// Seconds a room search may run before Update treats it as a disconnect; at 60 frames per
    /// second that is about 600 frames.
    /// </summary>
    private const float LookForRoomTimeout = 10f;

    private SelectMultiplayerGameModeUIView mpModeOptionUIView;
    private OKPopUpUIView okPopUpUIVIew;

    private MPModeOption currentModeOption;

    /// <summary>
    /// True only from LookForRoom until the room is joined or the search fails; it gates the
    /// timeout counter in Update.
    /// </summary>
    private bool isLookingForRoom = false;
    private float lookingForRoomCounter;

    /// <summary>
    /// Non-null from a room join until the session finishes; Update clears it before leaving for
    /// robot selection, so that transition runs once.
    /// </summary>
    private MatchmakingBaseSession matchmakingSession;
    /// <summary>
    /// Set by the all-players-ready event; it and the session's IsDone must both hold, in either
    /// order, before robot selection.
    /// </summary>
    private bool allPlayersInRoom;

    public override void Enter()
    {
        base.Enter();

        context.scene.view.titleMenuSceneView.Hide();

        PersistentMonoSingleton<RankManager>.Instance.Init();

        // The menu is created before joining the lobby because HandleOnJoinLobby calls Connect on
        // it.
        this.ShowMPModeOptionUI();
        this.JoinLobby();
        isLookingForRoom = false;
        matchmakingSession = null;
        allPlayersInRoom = false;
    }

    public override void Exit()
    {
        base.Exit();

        // Every network handler this state may have attached is detached, whatever step the flow
        // reached, so later events do not reach an inactive state.
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinLobby -= this.HandleOnJoinLobby;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnAllPlayersInRoomReady -= this.HandleOnPlayerListReady;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected -= this.HandleOnConnected;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom -= this.HandleOnJoinRoom;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected -= this.HandleOnDisconnected;

        if(this.mpModeOptionUIView != null)
        {
            this.mpModeOptionUIView.OnGameModeSelected -= this.HandleOnMPModeSelected;
            this.mpModeOptionUIView.OnBack -= this.HandleOnSelectMultiplayerGameModeBack;
            GameObject.Destroy(this.mpModeOptionUIView.gameObject);
            this.mpModeOptionUIView = null;
        }

        if (this.okPopUpUIVIew != null)
        {
            GameObject.Destroy(this.okPopUpUIVIew.gameObject);
            this.okPopUpUIVIew = null;
        }

        matchmakingSession = null;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (isLookingForRoom)
        {
            lookingForRoomCounter += deltaTime;
            // HandleOnDisconnected clears isLookingForRoom, so the timeout path runs once per
            // search.
            if (lookingForRoomCounter >= LookForRoomTimeout)
            {
                this.HandleOnDisconnected();
            }
        }

        if(matchmakingSession != null)
        {
            matchmakingSession.Update();
            // The finished session alone does not advance the state until the player list is
            // ready, and vice versa.
            if(matchmakingSession.IsDone && allPlayersInRoom)
            {
                matchmakingSession = null;
                this.GoToRobotSelect();
            }
        }
    }

    #region Private Methods

    #region Show UI Methods

    private void ShowMPModeOptionUI()
    {
        this.mpModeOptionUIView = UIMenu.IntantiateUIMenu<SelectMultiplayerGameModeUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.selectMultiplayerGameModeUIPrefab);
        this.mpModeOptionUIView.Init();
        this.mpModeOptionUIView.OnGameModeSelected += this.HandleOnMPModeSelected;
        this.mpModeOptionUIView.OnBack += this.HandleOnSelectMultiplayerGameModeBack;
    }

    #endregion

    #region View Events

    #endregion

    #region Not UI Methods

    /// <summary>
    /// When connected it subscribes to the lobby and player-ready events and joins the lobby.
    /// Otherwise it waits for OnConnected, whose handler unsubscribes itself and calls this method
    /// again, so the connected branch runs once the connection is up.
    /// </summary>
    private void JoinLobby()
    {
        Debug.Log("IS CONNECTED: " + PersistentMonoSingleton<Main>.Instance.networkManager.IsConnected);

        if (PersistentMonoSingleton<Main>.Instance.networkManager.IsConnected)
        {
            PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinLobby += this.HandleOnJoinLobby;
            PersistentMonoSingleton<Main>.Instance.networkManager.OnAllPlayersInRoomReady += this.HandleOnPlayerListReady;
            Debug.Log("JOIN LOBBY!");
            PersistentMonoSingleton<Main>.Instance.networkManager.JoinLobby();
        }
    else
        {
            Debug.Log("CONNECT!");
            PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected += this.HandleOnConnected;
            PersistentMonoSingleton<Main>.Instance.networkManager.Connect();
        }
    }

    #endregion

    #region Handle Events Methods

    private void HandleOnConnected()
    {
        Debug.Log("HANDLE ON CONNECTED");
        PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected -= this.HandleOnConnected;
        this.JoinLobby();
    }

    /// <summary>
    /// The mode menu is replaced by a popup whose single button is labelled cancel. The button
    /// stays hidden while searching and HandleOnJoinRoom shows it once a room is joined.
    /// </summary>
    private void HandleOnMPModeSelected(MPModeOption modeOption)
    {
        this.mpModeOptionUIView.OnGameModeSelected -= this.HandleOnMPModeSelected;
        this.mpModeOptionUIView.OnBack -= this.HandleOnSelectMultiplayerGameModeBack;
        GameObject.Destroy(this.mpModeOptionUIView.gameObject);

        this.okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        this.okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel").ToUpper());
        this.okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_looking_for_opponent").ToUpper(), this.HandleOnPopUpCancel);
        this.okPopUpUIVIew.okButton.gameObject.SetActive(false);

        LookForRoom(modeOption);
        AnalyticsEventManager.SendEvent(EventId.ChooseModeOnline);
    }

    /// <summary>
    /// Resets the timeout counter, keeps the mode for robot selection and requests a room carrying
    /// the player's rank and mode. The join and disconnect handlers are attached here, and
    /// whichever of them runs first removes both.
    /// </summary>
    private void LookForRoom(MPModeOption modeOption)
    {
        this.isLookingForRoom = true;
        this.lookingForRoomCounter = 0.0f;

        currentModeOption = modeOption;

        RoomCustomProperties roomCustomProperties = new RoomCustomProperties();
        roomCustomProperties.rank = PersistentMonoSingleton<RankManager>.Instance.Rank;
        roomCustomProperties.modeOption = modeOption;
        PersistentMonoSingleton<Main>.Instance.networkManager.JoinRoom(roomCustomProperties);
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom += this.HandleOnJoinRoom;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected += this.HandleOnDisconnected;
    }

    /// <summary>
    /// isMasterClient picks the role: the master client runs the host session, any other player the
    /// client session.
    /// </summary>
    private void HandleOnJoinRoom(string roomName, bool isMasterClient)
    {
        this.isLookingForRoom = false;
        AnalyticsEventManager.SendEvent(EventId.WaitingForOpponentOnline);

        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom -= this.HandleOnJoinRoom;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected -= this.HandleOnDisconnected;
        this.okPopUpUIVIew.okButton.gameObject.SetActive(true);

        if (isMasterClient)
        {
            matchmakingSession = new MatchmakingHostSession();
        } else {
            matchmakingSession = new MatchmakingClientSession();
        }

        matchmakingSession.Start();
    }

    /// <summary>
    /// Reached from a network disconnect or from the Update timeout. It ends the search and swaps
    /// the searching popup for an unable-to-connect popup whose OK returns to the title menu.
    /// </summary>
    private void HandleOnDisconnected()
    {
        this.isLookingForRoom = false;

        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom -= this.HandleOnJoinRoom;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected -= this.HandleOnDisconnected;

        GameObject.Destroy(this.okPopUpUIVIew.gameObject);
        this.ShowUnableToConnectPopUp();
    }

    private void ShowUnableToConnectPopUp()
    {
        this.okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        this.okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        this.okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unable_connect_server").ToUpper(), this.HandleOnUnableToConnectPopUpOk);
    }

    private void HandleOnUnableToConnectPopUpOk()
    {
        this.ReturnToTitleMenu();
    }

    private void HandleOnSelectMultiplayerGameModeBack()
    {
        this.mpModeOptionUIView.OnGameModeSelected -= this.HandleOnMPModeSelected;
        this.mpModeOptionUIView.OnBack -= this.HandleOnSelectMultiplayerGameModeBack;
        GameObject.Destroy(this.mpModeOptionUIView.gameObject);

        this.ReturnToTitleMenu();
    }

    private void HandleOnPopUpCancel()
    {
        GameObject.Destroy(this.okPopUpUIVIew.gameObject);
        this.ReturnToTitleMenu();
    }

    /// <summary>
    /// With exactly one unlocked online mode the player is not asked: the first active online mode
    /// is selected as if clicked.
    /// </summary>
    private void HandleOnJoinLobby()
    {
        Debug.Log("JOINED LOBBY");
        this.mpModeOptionUIView.Connect();

        if (MPGameModeDatabase.nUnlockedOnlineMPGameModes == 1)
        {
            string idCopy = MPGameModeDatabase.activeGameModesOnline[0].id;
            MPModeOption modeOption = MPModeOption.RetrieveModeOptionByModeId(idCopy);
            HandleOnMPModeSelected(modeOption);
        }

    }

    
    private void HandleOnPlayerListReady()
    {
        this.allPlayersInRoom = true;
    }

    /// <summary>
    /// The mode is written onto the robot selection state before ChangeState, so it is in place
    /// when that state enters.
    /// </summary>
    private void GoToRobotSelect()
    {
        AnalyticsEventManager.SendEvent(EventId.FindOpponentOnline);
        GameObject.Destroy(this.okPopUpUIVIew.gameObject);

        RT2POnlineSelectRobotState state = (RT2POnlineSelectRobotState)this.context.stateMachine.GetState("RT2POnlineSelectRobotState");
        state.modeOption = this.currentModeOption;

        this.context.stateMachine.ChangeState("RT2POnlineSelectRobotState");
    }

    /// <summary>
    /// Leaves any room and the lobby before switching to the title menu. The scene's disconnected
    /// flag is reset after the state change.
    /// </summary>
    private void ReturnToTitleMenu()
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.LeaveRoom();
        PersistentMonoSingleton<Main>.Instance.networkManager.LeaveLobby();

        this.context.stateMachine.ChangeState("RTTitleMenuState");

        this.context.scene.State.ResetHasDisconnected();
    }

    #endregion

    #endregion
}
