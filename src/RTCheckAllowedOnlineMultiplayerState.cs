/*
 * Base for states that run the platform's online multiplayer permission check behind a
 * "connecting" message. Enter subscribes to the result event before starting the check.
 * HandleCheckResult then turns the answer into a warning popup, a direct return to the title menu,
 * or a call to CheckPassed, which each subclass fills in to pick the next state. Every popup's OK
 * button also leads back to the title menu.
 */
using System;
using UnityEngine;

/// <summary>
/// Checks that the user is allowed to play 2P online.
/// </summary>
/// <remarks>
/// The user can only play 2P online if their platform account allows it and their age is within acceptable ranges.
/// </remarks>
public abstract class RTCheckAllowedOnlineMultiplayerState : RTState {
	private OKPopUpUIView okPopUpUIView;
	private RBMessageFadeUIView messageFadeUIView;

	public override void Enter() {
		base.Enter ();

		ShowMessageFadeUIView(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_connecting"));

		// subscribe to checking results
		PersistentMonoSingleton<PlatformManager>.Instance.OnCheckAllowOnlineMultiplayerResult += HandleCheckResult;
		PersistentMonoSingleton<PlatformManager>.Instance.StartCheckAllowedOnlineMultiplayer();
	}

	/// <summary>
	/// Unsubscribes so a late check result cannot call into a state that has left, then removes any
	/// message or popup still shown.
	/// </summary>
	public override void Exit() {
		base.Exit ();
		
		PersistentMonoSingleton<PlatformManager>.Instance.OnCheckAllowOnlineMultiplayerResult -= HandleCheckResult;

		HideMessageFadeUIView();

		if (okPopUpUIView != null) {
			okPopUpUIView.Hide();
			GameObject.Destroy(okPopUpUIView);
			okPopUpUIView = null;
		}
	}

	/// <summary>
	/// Error, TooYoung and NotAllowed each show their own localized warning.
	/// NotAllowedAlreadyShownPopup goes back to the title menu without showing a second popup. Any
	/// value not listed throws ArgumentOutOfRangeException.
	/// </summary>
	private void HandleCheckResult(PlatformManager.OnlineMultiplayerCheckResult onlineMultiplayerCheckResult) {
		// handle the check result outcome
		switch (onlineMultiplayerCheckResult) {
			case PlatformManager.OnlineMultiplayerCheckResult.Error: {
				ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unable_connect_server"));
				break;
			}
			case PlatformManager.OnlineMultiplayerCheckResult.TooYoung: {
				ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_age_restricted"));
				break;
			}
			case PlatformManager.OnlineMultiplayerCheckResult.NotAllowed: {
				ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_not_allowed"));
				break;
			}
			case PlatformManager.OnlineMultiplayerCheckResult.NotAllowedAlreadyShownPopup: {
				ReturnToTitle();
				break;
			}
			case PlatformManager.OnlineMultiplayerCheckResult.Okay: {
				CheckPassed();
				break;
			}
			default: {
				throw new ArgumentOutOfRangeException("onlineMultiplayerCheckResult", onlineMultiplayerCheckResult, null);
			}
		}
	}

	/// <summary>
	/// Called only for an Okay result. Subclasses change to their next state here.
	/// </summary>
	protected abstract void CheckPassed();

	void ShowMessageFadeUIView(string message) {
		if (messageFadeUIView == null) {
			messageFadeUIView = UIMenu.IntantiateUIMenu<RBMessageFadeUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.messageFadeUIPrefab);
		}
		
		messageFadeUIView.Show(message);
	}

	void HideMessageFadeUIView() {
		if (messageFadeUIView != null) {
			GameObject.Destroy(messageFadeUIView.gameObject);
		}
	}

	/// <summary>
	/// Hides the "connecting" message first, so only the popup is left on screen.
	/// </summary>
	void ShowWarningPopUp (string message) {
		HideMessageFadeUIView();

		okPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
		okPopUpUIView.Show(message.ToUpper(), HandleOnPopUpCancel);
	}

	void HandleOnPopUpCancel () {
		GameObject.Destroy(okPopUpUIView.gameObject);

		ReturnToTitle();
	}

	void ReturnToTitle() {
		context.stateMachine.ChangeState("RTTitleMenuState");
	}
}
