/*
 * Handles the game-mode step of a friend match. It connects and joins the lobby if needed. Then it
 * either waits for the player to pick a mode or, when no mode menu is shown, takes the first
 * active online mode. Choosing a mode sends the friend an invitation and creates a private room
 * while a waiting popup is shown. When all players are reported ready, the chosen mode goes to
 * robot selection; cancel and join failure lead to the title menu, back to the friend list.
 */
using UnityEngine;
using System;

public class RT2POnlineFriendSelectMPModeState : RTState
{
    private OKPopUpUIView okPopUpUIVIew;
    private SelectMultiplayerGameModeUIView mpModeOptionUIView;

    private MPModeOption currentModeOption;

    public override void Enter()
    {
        base.Enter();

        // The mode menu only appears when more than one local multiplayer mode is unlocked.
        // Without it, HandleOnJoinLobby picks the mode itself.
        if (MPGameModeDatabase.nUnlockeLocalMPGameModes > 1)
        {
            this.ShowMPModeOptionUI();
        }

        if (!(PersistentMonoSingleton<Main>.Instance.networkManager.IsConnected))
        {
            PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected += this.HandleOnConnected;
            PersistentMonoSingleton<Main>.Instance.networkManager.Connect();
        }
        else
        {
            JoinLobby();
        }

    }

    private void HandleOnConnected()
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected -= this.HandleOnConnected;
        JoinLobby();
    }

    /// <summary>
    /// Detaches every network handler this state can attach, including OnConnected in case the
    /// connection never completed, and destroys whichever views remain.
    /// </summary>
    public override void Exit()
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected -= this.HandleOnConnected;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinLobby -= this.HandleOnJoinLobby;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnAllPlayersInRoomReady -= this.HandleOnPlayerListReady;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom -= this.HandleOnJoinRoom;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoomFailed -= this.HandleOnJoinRoomFailed;

        if (this.mpModeOptionUIView != null)
        {
            this.mpModeOptionUIView.OnGameModeSelected -= this.HandleOnMPModeSelected;
            this.mpModeOptionUIView.OnBack -= this.HandleOnMPModeBack;
            GameObject.Destroy(this.mpModeOptionUIView.gameObject);
            this.mpModeOptionUIView = null;
        }

        if (this.okPopUpUIVIew != null)
        {
            GameObject.Destroy(this.okPopUpUIVIew.gameObject);
            this.okPopUpUIVIew = null;
        }

        base.Exit();
    }

    #region Private Methods

    #region Show UI Methods

    private void ShowMPModeOptionUI()
    {
        this.mpModeOptionUIView = UIMenu.IntantiateUIMenu<SelectMultiplayerGameModeUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.selectMultiplayerGameModeUIPrefab);
        this.mpModeOptionUIView.Init();
        this.mpModeOptionUIView.OnGameModeSelected += this.HandleOnMPModeSelected;
        this.mpModeOptionUIView.OnBack += this.HandleOnMPModeBack;
    }

    #endregion

    #region View Events

    #endregion

    #region Not UI Methods

    /// <summary>
    /// Called once connected, either straight from Enter or from HandleOnConnected.
    /// </summary>
    private void JoinLobby()
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.JoinLobby();

        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinLobby += this.HandleOnJoinLobby;
        PersistentMonoSingleton<Main>.Instance.networkManager.OnAllPlayersInRoomReady += this.HandleOnPlayerListReady;
    }

    #endregion

    #region Handle Events Methods

    /// <summary>
    /// Called by the menu or directly by HandleOnJoinLobby when there is no menu, hence the null
    /// check before tearing the menu down.
    /// </summary>
    private void HandleOnMPModeSelected(MPModeOption modeOption)
    {
        if(this.mpModeOptionUIView != null)
        {
            this.mpModeOptionUIView.OnGameModeSelected -= this.HandleOnMPModeSelected;
            this.mpModeOptionUIView.OnBack -= this.HandleOnMPModeBack;
            GameObject.Destroy(this.mpModeOptionUIView.gameObject);
            this.mpModeOptionUIView = null;
        }

        currentModeOption = modeOption;
        CreatePrivateRoom();
    }

    private void HandleOnMPModeBack()
    {
        this.mpModeOptionUIView.OnGameModeSelected -= this.HandleOnMPModeSelected;
        this.mpModeOptionUIView.OnBack -= this.HandleOnMPModeBack;
        GameObject.Destroy(this.mpModeOptionUIView.gameObject);

        this.context.stateMachine.ChangeState("RT2POnlineSelectFriendState");
    }

    private void ShowPopUpUI()
    {
        this.okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        this.okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel").ToUpper());
        this.okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_waiting_for_opponent").ToUpper(), this.HandleOnPopUpCancel);
        this.okPopUpUIVIew.okButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cancel leaves the room, and ReturnToTitleMenu then disconnects from the network entirely.
    /// </summary>
    private void HandleOnPopUpCancel()
    {
        GameObject.Destroy(this.okPopUpUIVIew.gameObject);
        PersistentMonoSingleton<Main>.Instance.networkManager.LeaveRoom();
        this.ReturnToTitleMenu();
    }

    /// <summary>
    /// Uses the friend stored on Main by the friend selection state. The room name is this user's
    /// name, an underscore, the friend's name and a random number from 0 to 999, because the int
    /// upper bound of Range is exclusive. For users P1 and P2 and a roll of 42, that gives P1_P242.
    /// The invitation text joins that room name, the mode id and this user's name with commas.
    /// </summary>
    private void CreatePrivateRoom()
    {
        FriendInfo friendInfo = PersistentMonoSingleton<Main>.Instance.onlineMPfriend;

        string friendname = friendInfo.Name;

        int max = UnityEngine.Random.Range(0, 1000);

        string roomNameCopy = PersistentMonoSingleton<PlatformManager>.Instance.UserName + "_" + friendname + max.ToString();

        string StrInvitationInfo = roomNameCopy + "," + currentModeOption.id + "," + PersistentMonoSingleton<PlatformManager>.Instance.UserName;

        PersistentMonoSingleton<PlatformManager>.Instance.InviteToGame(friendname, StrInvitationInfo);

        OnScreenLog.Add("Create Private Room: " + roomNameCopy);
        PersistentMonoSingleton<Main>.Instance.networkManager.CreatePrivateRoom(roomNameCopy); 

        // A join runs HandleOnJoinRoom; a failure returns to the title menu.
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom += this.HandleOnJoinRoom;

        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoomFailed += this.HandleOnJoinRoomFailed;

        ShowPopUpUI();
    }

    private void HandleOnJoinRoomFailed()
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoomFailed -= this.HandleOnJoinRoomFailed;
        this.ReturnToTitleMenu();
    }

    private void HandleOnJoinRoom(string roomName, bool isMasterClient)
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.OnJoinRoom -= this.HandleOnJoinRoom;

        

        // The popup's cancel button becomes visible once the room is joined; moving on still waits
        // for the all-players-ready event.
        this.okPopUpUIVIew.okButton.gameObject.SetActive(true);
    }

    private void ReturnToTitleMenu()
    {
        PersistentMonoSingleton<Main>.Instance.networkManager.Disconnect();

        this.context.stateMachine.ChangeState("RTTitleMenuState");

        this.context.scene.State.ResetHasDisconnected();
    }

    private void HandleOnJoinLobby()
    {
        //if loaded from MP mode selection UI
        if (this.mpModeOptionUIView != null)
        {
            mpModeOptionUIView.Connect();
        } else {
            string idCopy = MPGameModeDatabase.activeGameModesOnline[0].id;
            MPModeOption modeOption = MPModeOption.RetrieveModeOptionByModeId(idCopy);
            HandleOnMPModeSelected(modeOption);
        }
    }

    /// <summary>
    /// No host or client session runs here: the ready event alone moves to robot selection,
    /// carrying the chosen mode.
    /// </summary>
    private void HandleOnPlayerListReady()
    {
       
        GameObject.Destroy(this.okPopUpUIVIew.gameObject);

        RT2POnlineSelectRobotState state = (RT2POnlineSelectRobotState)this.context.stateMachine.GetState("RT2POnlineSelectRobotState");
        state.modeOption = this.currentModeOption;

        this.context.stateMachine.ChangeState("RT2POnlineSelectRobotState");
       
    }

    #endregion

    #endregion
}
