/*
 * Shows a loading message, subscribes to GameSaveManager.OnLoaded, then calls LoadData so the
 * completion is not missed. When loading ends it hands over to the save-corruption check.
 */
using UnityEngine;

/// <summary>
/// Reloads the user data after the user switches between profiles.
/// </summary>
public class RTChangeUserState : RTState
{
	private RBMessageFadeUIView messageFadeUIView;

	public override void Enter () {
		base.Enter ();

		ShowMessageFadeUIView(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_loading_user_data"));

		// when the load finishes, the progress will advance
		GameSaveManager.OnLoaded += HandleOnLoaded;

		GameSaveManager.LoadData();
	}

	/// <summary>
	/// Removing the handler again is harmless if HandleOnLoaded already removed it.
	/// </summary>
	public override void Exit() {
		GameSaveManager.OnLoaded -= HandleOnLoaded;

		HideMessageFadeUIView();
		
		base.Exit ();
	}

	//=============================================================================================
	// HANDLER CALLBACKS
	//=============================================================================================

	void HandleOnLoaded (LoadResult result) {
		GameSaveManager.OnLoaded -= HandleOnLoaded;

		context.stateMachine.ChangeState("RTCheckGameSaveCorruptionState");
	}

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
}
