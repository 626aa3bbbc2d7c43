/*
 * Connects to the network at boot when an invitation is pending, while showing a "connecting"
 * message. Both connection events are subscribed before Connect is called, so a result that comes
 * back at once is not missed. On success it gives the platform's last invitation message to the
 * accept-invitation state and switches to it. On disconnect it shows a popup whose button returns
 * to the title menu.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RTAcceptInviteFromBootState : RTState {
	private RBMessageFadeUIView messageFadeUIView;

	private OKPopUpUIView okPopUpUIVIew;

	public override void Enter() {
		base.Enter();

		ShowMessageFadeUIView(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_connecting"));

		PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected += OnDisconnected;
		PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected += OnConnected;

		PersistentMonoSingleton<Main>.Instance.networkManager.Connect();
	}


	/// <summary>
	/// Unsubscribes from the network manager so later connection events cannot change state from
	/// here.
	/// </summary>
	public override void Exit() {
		base.Exit();

		PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected -= OnDisconnected;
		PersistentMonoSingleton<Main>.Instance.networkManager.OnConnected -= OnConnected;

		if (messageFadeUIView != null) {
			UnityEngine.Object.Destroy(messageFadeUIView.gameObject);
		}
	}

	/// <summary>
	/// The invitation message has to be set on the target state before ChangeState enters it.
	/// </summary>
	private void OnConnected() {
		RT2POnlineAcceptFriendInvitationState acceptFriendInvitationState = (RT2POnlineAcceptFriendInvitationState)context.stateMachine.GetState("RT2POnlineAcceptFriendInvitationState");
		acceptFriendInvitationState.invitationMessage = PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage;

		context.stateMachine.ChangeState("RT2POnlineAcceptFriendInvitationState");
	}

	private void OnDisconnected() {
		ShowPopUpUI();
	}

	/// <summary>
	/// Reuses the existing message view if there is one, so repeated calls only change its text.
	/// </summary>
	private void ShowMessageFadeUIView(string message) {
		if (messageFadeUIView == null) {
			messageFadeUIView = UIMenu.IntantiateUIMenu<RBMessageFadeUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.messageFadeUIPrefab);
		}

		messageFadeUIView.Show(message);
	}

	//=============================================================================================
	// HANDLE CALLBACKS
	//=============================================================================================

	private void ShowPopUpUI() {
		// The button is labeled with the localized cancel text, and the body text is shown in
		// upper case.
		okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel").ToUpper());
		okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unable_connect_server").ToUpper(), HandleOnPopUpCancel);
	}

	private void HandleOnPopUpCancel() {
		GameObject.Destroy(okPopUpUIVIew.gameObject);
		okPopUpUIVIew = null;

		context.stateMachine.ChangeState("RTTitleMenuState");
	}
}
