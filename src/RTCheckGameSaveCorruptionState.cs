/*
 * Checks whether the last save load was corrupt. If it was, it clears the flag so the warning
 * appears only once for that load, then shows it. Either right away or after the popup's OK,
 * Progress sends the game to the title menu, or to the boot-time invite flow when the platform
 * holds a pending invitation message.
 */
using UnityEngine;

/// <summary>
/// Warns the player if GameData load was corrupted and created a new GameData.
/// </summary>
public class RTCheckGameSaveCorruptionState : RTState {
	private OKPopUpUIView okPopUpUIView;

	public override void Enter() {
		base.Enter ();

		if (GameSaveManager.LastLoadWasSaveCorrupt) {
			GameSaveManager.LastLoadWasSaveCorrupt = false;
			ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_warning_save_corrupted"));
		}
		else {
			Progress();
		}
	}

	public override void Exit () {
		if (okPopUpUIView != null) {
			okPopUpUIView.Hide();
			GameObject.Destroy(okPopUpUIView);
			okPopUpUIView = null;
		}

		base.Exit ();
	}

	/// <summary>
	/// A null or empty invitation message means no invite is pending.
	/// </summary>
	void Progress() {
		if (string.IsNullOrEmpty(PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage)) {
			context.stateMachine.ChangeState("RTTitleMenuState");
		}
		else {
			context.stateMachine.ChangeState("RTAcceptInviteFromBootState");
		}
	}

	void ShowWarningPopUp(string message) {
		okPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
		okPopUpUIView.Show(message.ToUpper(), HandleOnPopUpOK);
	}
	
	void HandleOnPopUpOK () {
		Progress();
	}
}
