/*
 * Accepts a friend's invitation and joins the invited private room. After the allowed-online check
 * passes, it connects if needed and joins the lobby. On lobby join it takes the room name from the
 * invitation, joins that room and shows a waiting pop-up whose button stays hidden until the room
 * is joined. When all players are ready, it reads the mode id and friend name from the invitation,
 * sets them up for online robot selection and moves there. A failed join swaps in an
 * opponent-disconnected pop-up. Dismissing either pop-up leaves the room, disconnects and returns
 * to the title menu.
 */
using UnityEngine;
using System;

public class RT2POnlineAcceptFriendInvitationState : RTCheckAllowedOnlineMultiplayerState
{
	/// <summary>
	/// Comma-separated: room name first, mode id second and friend name third. For
	/// "roomA,modeB,nameC" the room is roomA.
	/// </summary>
	public string invitationMessage;
	
	private OKPopUpUIView okPopUpUIVIew;
	
	private SelectMultiplayerGameModeUIView mpModeOptionUIView;

	public RT2POnlineAcceptFriendInvitationState()
    {
    }

	public override void Enter()
    {
        base.Enter();
		
		PersistentMonoSingleton<PlatformManager>.Instance.ClearLastInvite();
		Main.Instance.isFriendBattle = true;
		
	    // Lobby and player-ready handlers are attached on Enter. The room handlers are attached
	    // only once the lobby is joined.
	    Main.Instance.networkManager.OnJoinLobby += HandleOnJoinLobby;
	    Main.Instance.networkManager.OnAllPlayersInRoomReady += HandleOnPlayerListReady;
    }
    
    protected override void CheckPassed()
    {
		if(Main.Instance.networkManager.IsConnected)
		{
			Main.Instance.networkManager.JoinLobby();
		}
		else
		{
			// The OnConnected handler is one-shot: it removes itself before joining the lobby.
			Main.Instance.networkManager.OnConnected += OnConnected;
			Main.Instance.networkManager.Connect();
		}
    }
    
    private void OnConnected()
    {
		Main.Instance.networkManager.OnConnected -= OnConnected;
		Main.Instance.networkManager.JoinLobby();
    }
	
	public override void Exit()
	{
		// Removing every handler, including ones that may never have been added, is harmless for
		// C# events and covers each way out of the state.
		Main.Instance.networkManager.OnConnected -= OnConnected;
	    Main.Instance.networkManager.OnJoinLobby -= HandleOnJoinLobby;
	    Main.Instance.networkManager.OnAllPlayersInRoomReady -= HandleOnPlayerListReady;
	    Main.Instance.networkManager.OnJoinRoom -= HandleOnJoinRoom;
	    Main.Instance.networkManager.OnJoinRoomFailed -= HandleOnJoinRoomFailed;
		
        base.Exit();
        
		if(okPopUpUIVIew != null)
		{
			GameObject.Destroy(okPopUpUIVIew.gameObject);
			okPopUpUIVIew = null;
		}
	}
	
	private void HandleOnJoinLobby()
	{
		string roomName = invitationMessage.Split(new char[]{','})[0];
		OnScreenLog.Add("Join Private Room: " + roomName);
		
		Main.Instance.networkManager.JoinPrivateRoom(roomName);
		Main.Instance.networkManager.OnJoinRoom += HandleOnJoinRoom;
	    Main.Instance.networkManager.OnJoinRoomFailed += HandleOnJoinRoomFailed;

		ShowPopUpUI();
	}
	
	private void HandleOnJoinRoomFailed()
	{
		if(okPopUpUIVIew != null)
		{
			GameObject.Destroy(okPopUpUIVIew.gameObject);
			okPopUpUIVIew = null;
		}
		
        okPopUpUIVIew = UnityEngine.GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());

		//Opponent Disconnected
		okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_opponent_disconnected").ToUpper(), HandleOnPopUpCancel);
	}
	
	private void ShowPopUpUI()
	{
        okPopUpUIVIew = UnityEngine.GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel").ToUpper());

		okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_waiting_for_opponent").ToUpper(), HandleOnPopUpCancel);
		// The button is hidden until HandleOnJoinRoom shows it, so the wait cannot be cancelled
		// before the room is joined.
		okPopUpUIVIew.okButton.gameObject.SetActive(false);
	}
	
	private void HandleOnPopUpCancel()
	{
		GameObject.Destroy(okPopUpUIVIew.gameObject);
		okPopUpUIVIew = null;
		
		Main.Instance.networkManager.LeaveRoom();
		ReturnToTitleMenu();
	}
	
	private void HandleOnJoinRoom(string roomName, bool isMasterClient)
	{
		Main.Instance.networkManager.OnJoinRoom -= HandleOnJoinRoom;
		okPopUpUIVIew.okButton.gameObject.SetActive(true);
	}

	private void HandleOnPlayerListReady()
	{
		GameObject.Destroy(okPopUpUIVIew.gameObject);
		
		string modeId = invitationMessage.Split(new char[]{','})[1];
		string p2Name = invitationMessage.Split(new char[]{','})[2];

		// The mode option goes onto the robot state before ChangeState, so it is set when that
		// state takes over.
		RT2POnlineSelectRobotState robotState = (RT2POnlineSelectRobotState)context.stateMachine.GetState(typeof( RT2POnlineSelectRobotState ).Name);
		robotState.modeOption = MPModeOption.RetrieveModeOptionByModeId(modeId);
		
		FriendInfo friendInfo = new FriendInfo();
		friendInfo.Name = p2Name;
		Main.Instance.onlineMPfriend = friendInfo;

		context.stateMachine.ChangeState(typeof( RT2POnlineSelectRobotState ).Name);
	}
	
	private void ReturnToTitleMenu()
	{
		Main.Instance.networkManager.Disconnect();
		
		context.stateMachine.ChangeState(typeof( RTTitleMenuState ).Name);
		context.scene.State.ResetHasDisconnected();
	}
}
