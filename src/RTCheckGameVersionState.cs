/*
 * Confirms an internet connection, then downloads the list of game versions the online mode
 * accepts. It goes on to the season check only if GameConfig.versionNumber matches one line of
 * that list exactly. With no connection or an empty response it shows the online multiplayer
 * warning; with an unlisted version it asks for an update to the first listed version. The whole
 * sequence runs as a coroutine on the MonoBehaviourProxy singleton, and every popup's OK returns
 * to the title menu.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class RTCheckGameVersionState : RTState {
	private OKPopUpUIView okPopUpUIView;
	private RBMessageFadeUIView messageFadeUIView;
	
	/// <summary>
	/// Written only by TestConnection, and reset to false before each test, so a stale true cannot
	/// skip the test.
	/// </summary>
	private bool thereIsConnection;
    private readonly string fileURL = "http://cdn.gamehost.example/GameVersion.txt";

	public override void Enter() {
		base.Enter ();

		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckGameVersion());
	}

	public override void Exit() {
		base.Exit ();

		HideMessageFadeUIView();

		if (okPopUpUIView != null) {
			okPopUpUIView.Hide();
			GameObject.Destroy(okPopUpUIView);
			okPopUpUIView = null;
		}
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

	//=============================================================================================
	// COROUTINES
	//=============================================================================================

	IEnumerator CheckGameVersion()
	{
		ShowMessageFadeUIView(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_connecting"));

		thereIsConnection = false;
		// Yielding on the nested coroutine waits for TestConnection to finish before the flag is
		// read.
		yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(TestConnection());

		if(thereIsConnection) {
			ShowMessageFadeUIView(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_check_game_version"));

			WWW www = new WWW(fileURL);

			// Waits until the download finishes before its text is read.
			yield return www;
			
			string gameVersionText = www.text;
			
			Debug.Log("VERSION: " + gameVersionText);
			
			// One active version per line, split on any common line ending; the first line is
			// shown as the version to update to.
			string[] activeVersions = gameVersionText.Split(new string[]{"\r\n", "\n", "\r"}, StringSplitOptions.None);
			
			HideMessageFadeUIView();

			// An empty response gets the same warning as having no connection.
			if (gameVersionText.IsNullOrEmpty()) {
				ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_multiplayer_online"));
			}
			else if (activeVersions.Contains(GameConfig.versionNumber)) {
				context.stateMachine.ChangeState("RTCheckSeasonState");
			}
			else {
				string newVersionMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_update_version");
				newVersionMessage = newVersionMessage.Replace("#version", activeVersions[0]);

				ShowWarningPopUp(newVersionMessage);
			}
		}
		else {
			ShowWarningPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_multiplayer_online"));
		}
	}
	
	void ShowWarningPopUp(string message) {
		HideMessageFadeUIView();

		okPopUpUIView = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
		okPopUpUIView.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
		okPopUpUIView.Show(message.ToUpper(), HandleOnPopUpCancel);
	}
	
	void HandleOnPopUpCancel () {
		GameObject.Destroy(okPopUpUIView.gameObject);
		context.stateMachine.ChangeState("RTTitleMenuState");
	}

	/// <summary>
	/// Treats any request that finishes without an error as a working connection.
	/// </summary>
	IEnumerator TestConnection() {
		WWW www = new WWW ("http://google.com");
		
		yield return www;
		
		thereIsConnection = www.error == null;
	}
}
