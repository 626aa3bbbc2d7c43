/*
 * Decides in Enter alone: if the platform allows leaderboards it switches straight to the
 * leaderboards. Otherwise it shows an age-restriction popup whose OK returns to the title menu.
 */
using UnityEngine;

/// <summary>
/// Checks that the user is allowed to view the leaderboards.
/// </summary>
public class RTCheckAllowedLeaderboardState : RTState 
{
	private OKPopUpUIView okPopUpUIView;

	public override void Enter() {
		base.Enter ();

		if (PersistentMonoSingleton<PlatformManager>.Instance.CheckAllowedLeaderboards()) {
			context.stateMachine.ChangeState("RTLeaderboardsState");
		}
		else {
			ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_age_restricted"));
		}
	}
	
	/// <summary>
	/// Removes a popup still on screen when the state is left by some other path.
	/// </summary>
	public override void Exit() {
		if (okPopUpUIView != null) {
			okPopUpUIView.Hide();
			GameObject.Destroy(okPopUpUIView.gameObject);
			okPopUpUIView = null;
		}
		
		base.Exit ();
	}

	void ShowWarningPopUp(string message) {
		okPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
		okPopUpUIView.Show(message.ToUpper(), HandleOnPopUpCancel);
	}
	
	/// <summary>
	/// The field is not cleared here, but Exit's null check works on it because Unity treats
	/// destroyed objects as null.
	/// </summary>
	void HandleOnPopUpCancel() {
		GameObject.Destroy(okPopUpUIView.gameObject);

		context.stateMachine.ChangeState("RTTitleMenuState");
	}
}
