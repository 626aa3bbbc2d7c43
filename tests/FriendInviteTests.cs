using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 15 on the invitee's side: a Steam join request reaches the title menu, which opens the
/// accept-invitation state, or keeps it for after boot. No Photon server can be reached, so the
/// joins end in the game's own waiting and failure paths. The platform's Init runs the licence
/// check, which asks to quit: one more frame runs after it, which is the frame Photon's attempt
/// fails in.
/// </summary>
public class FriendInviteTests
{
	[Fact]
	public void AnInvitationOnTheTitleMenuOpensTheAcceptStateWhichWaitsForPhoton()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		RTModel title = TitleMenu(main);
		string invite = Invite();

		// On the menu (any state but boot, checks and press-A) the invitation is taken at once.
		SetCurrentState(title, "RTOptionsState");
		string log = DatabaseTests.CaptureLog(() => {
			SteamDeliversJoinRequest(invite);
			TestWorld.RunFrames(3);
		});

		RT2POnlineAcceptFriendInvitationState accept = (RT2POnlineAcceptFriendInvitationState)title.stateMachine.currentState;
		Assert.Equal(invite, accept.invitationMessage);
		Assert.True(main.isFriendBattle);
		// Taken once: the stored invitation is cleared.
		Assert.True(string.IsNullOrEmpty(PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage));
		Assert.Equal(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_connecting").ToUpper(), Object.FindObjectOfType<RBMessageFadeUIView>().title.text);
		Assert.DoesNotContain("TEXT NOT FOUND", Object.FindObjectOfType<RBMessageFadeUIView>().title.text);
		// The check passed and a connection was tried; it fails, so no lobby or room is ever joined
		// and the state keeps waiting.
		Assert.Contains("ON FAILED TO CONNECT TO PHOTON", log);
		Assert.DoesNotContain("JoinRoom", log);
		Assert.Same(accept, title.stateMachine.currentState);
	}

	[Fact]
	public void AnInvitationDuringBootIsKeptAndJoinedAfterItWhereAFailedConnectionSaysSo()
	{
		Main main = TestWorld.StartBehindLicenceCheck();
		RTModel title = TitleMenu(main);
		string invite = Invite();

		// At the press-A screen the title ignores it, but the platform keeps it.
		SetCurrentState(title, "RTPressAState");
		SteamDeliversJoinRequest(invite);
		Assert.Equal("RTPressAState", title.stateMachine.currentState.StateId);
		Assert.Equal(invite, PersistentMonoSingleton<PlatformManager>.Instance.lastInvitationMessage);

		// After the save check, a kept invitation leads to the boot accept state (as
		// RTCheckGameSaveCorruptionState.Progress chooses), which connects first.
		SetCurrentState(title, "RTEmptyState");
		title.stateMachine.ChangeState("RTAcceptInviteFromBootState");
		TestWorld.RunFrames(3);

		OKPopUpUIView popUp = Object.FindObjectOfType<OKPopUpUIView>();
		Assert.NotNull(popUp);
		Assert.Equal(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unable_connect_server").ToUpper(), popUp.messageLabel.text);
		Assert.DoesNotContain("TEXT NOT FOUND", popUp.messageLabel.text);
		Assert.Equal("RTAcceptInviteFromBootState", title.stateMachine.currentState.StateId);
	}

	/// <summary>The payload the host's RT2POnlineFriendSelectMPModeState sends: room, mode id, host name.</summary>
	static string Invite()
	{
		return "host_me42," + MPGameModeDatabase.activeGameModesOnline[0].id + ",host";
	}

	/// <summary>
	/// The title game state as Game enters it, with Main's network manager and the title scene's
	/// model and its states (RTModel.Init without its first state, whose views are not built).
	/// </summary>
	static RTModel TitleMenu(Main main)
	{
		TestWorld.CreateAssetDatabase();
		CreatePanels();
		// What Main.HandleOnGameSaveLoaded makes from its NetworkManager prefab.
		NetworkManager network = new GameObject("NetworkManager").AddComponent<NetworkManager>();
		typeof(Main).GetProperty("networkManager").SetValue(main, network);

		RTScene scene = new GameObject("RTScene").AddComponent<RTScene>();
		scene.game = main.game;
		RTitleMenuState titleState = main.game.TitleMenuState;
		// The TitleMenu scene as present (its load swaps asset databases this test does not
		// build), with the scene controller its OnLoad finds. Main's loop does not run here.
		titleState.loadScene = false;
		titleState.scene = scene;
		main.game.StateMachine.ChangeState("RTitleMenuState");
		scene.model = new RTModel();
		typeof(RTModel).GetProperty("scene").SetValue(scene.model, scene);
		typeof(RTModel).GetMethod("CreateStateMachine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene.model, null);
		return scene.model;
	}

	static void SetCurrentState(RTModel model, string state)
	{
		typeof(StateMachine<RTModel>).GetProperty("currentState").SetValue(model.stateMachine, model.stateMachine.GetState(state));
	}

	/// <summary>What Steam's dispatcher calls when a friend's join request arrives.</summary>
	static void SteamDeliversJoinRequest(string connect)
	{
		PlatformManager platform = PersistentMonoSingleton<PlatformManager>.Instance;
		object steam = typeof(PlatformManager).GetField("steamManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(platform);
		GameRichPresenceJoinRequested_t request = new GameRichPresenceJoinRequested_t { m_steamIDFriend = new CSteamID(76561197960265730UL), m_rgchConnect = connect };
		typeof(SteamAPIManager).GetMethod("OnGameRichPresenceJoinRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(steam, new object[] { request });
	}

	/// <summary>The pop-up and message prefabs of the battle panel database that these states instantiate.</summary>
	static void CreatePanels()
	{
		BattlePanelDatabase panels = MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase;
		GameObject ok = EngineLoop.CreatePrefab("OKPopUp");
		OKPopUpUIView popUp = ok.AddComponent<OKPopUpUIView>();
		popUp.messageLabel = ok.AddComponent<TextMeshProUGUI>();
		popUp.animationHandler = ok.AddComponent<AnimationHandler2>();
		GameObject button = new GameObject("OKButton");
		button.transform.SetParent(ok.transform);
		popUp.okButton = button.AddComponent<CustomUI.UIButton>();
		button.AddComponent<TextMeshProUGUI>();
		button.AddComponent<UiTextButton>();
		panels.okPopUpUIViewPrefab = popUp;
		GameObject fade = EngineLoop.CreatePrefab("MessageFade");
		RBMessageFadeUIView message = fade.AddComponent<RBMessageFadeUIView>();
		message.title = fade.AddComponent<Text>();
		panels.messageFadeUIPrefab = message;
	}
}
