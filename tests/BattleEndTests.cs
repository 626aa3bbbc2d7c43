using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CustomUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The ends of jobs 12 to 14 through the battle states (RBResultsState and what follows it), and
/// job 14's start-up checks without a network. The result and unlock panels are view prefabs built
/// as components. The platform is started first: its licence check asks to quit, one more frame
/// runs, and from there on the tests call what the buttons and the panels' 0.5 s outro would call.
/// </summary>
public class BattleEndTests
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	[Fact]
	public void AQuickBattleWinOpensTheNextRowThenVersusAndALossGoesStraightToTheTitle()
	{
		Main main = StartBattleEnd(3);
		QuickBattleData data = QuickBattleDatabase.RetrieveQuickBattleDataByIndex(1);
		T17Battle.SetQuickBattle(main, data);
		GameSaveManager.StoreIntValue(GameSaveDataId.currentQuickBattleIndex, 1);
		main.currentBattleIndex = 4;
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, data.userRobotHealth, false), T17Battle.User(data.aiRobotId, data.aiRobotHealth, true));
		model.p2Robot.robot.Health = -2;

		ShowResults(model);
		Assert.Equal("RBQuickBattleCheckUnlockState", model.StateMachine.currentState.StateId);
		Assert.Equal(5, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex));
		// The next row is opened, with its one-based number on the tag.
		Assert.Equal(2, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentQuickBattleIndex));
		UnlockedTagUIView tag = Object.FindObjectOfType<UnlockedTagUIView>();
		Assert.Equal("3", tag.panelTag.text);
		Assert.False(GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked));

		// Row 1 (the second) also opens versus play, then the title loads.
		Continue(tag, tag.okButton);
		Assert.True(GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked));
		Assert.Null(LoadingTo(main));
		tag = Object.FindObjectOfType<UnlockedTagUIView>();
		Assert.True(tag.iconMultiplayer.activeSelf);
		Continue(tag, tag.okButton);
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));
		Assert.Equal(2, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentQuickBattleIndex));

		// Replaying row 1 and losing: the battle counts, nothing opens.
		SetLoadingTo(main, null);
		GameSaveManager.StoreBoolValue(GameSaveDataId.is2PModeUnlocked, false);
		model = Battle(main, T17Battle.User(CharacterId.Franklin, data.userRobotHealth, false), T17Battle.User(data.aiRobotId, data.aiRobotHealth, true));
		model.p1Robot.robot.Health = 0;
		ShowResults(model);
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));
		Assert.Equal(6, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex));
		Assert.Equal(2, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentQuickBattleIndex));
		Assert.False(GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked));
	}

	[Fact]
	public void WinningTheLastQuickBattleCompletesTheGameAndUnlocksItsRobot()
	{
		Main main = StartBattleEnd(3);
		QuickBattleData data = QuickBattleDatabase.RetrieveQuickBattleDataByIndex(QuickBattleDatabase.NumQuickBattles - 1);
		T17Battle.SetQuickBattle(main, data);
		GameSaveManager.StoreIntValue(GameSaveDataId.currentQuickBattleIndex, data.index);
		GameSaveManager.StoreListValue(GameSaveDataId.ownedMPRobotIdList, new List<string> { CharacterId.Franklin });
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, data.userRobotHealth, false), T17Battle.User(data.aiRobotId, data.aiRobotHealth, true));
		model.p2Robot.robot.Health = 0;

		ShowResults(model);
		GameCompleteUIView complete = Object.FindObjectOfType<GameCompleteUIView>();
		Assert.Equal("RBQuickBattleModeResultsState", model.StateMachine.currentState.StateId);
		Continue(complete, complete.okButton);
		Assert.Equal("RBQuickBattleCheckUnlockState", model.StateMachine.currentState.StateId);
		// There is no row after the last one; its robot is unlocked instead.
		Assert.Equal(data.index, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentQuickBattleIndex));
		Assert.Contains(data.robotUnlockId, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList));
		UnlockedRobotUIView robot = Object.FindObjectOfType<UnlockedRobotUIView>();
		Continue(robot, robot.okButton);
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));
	}

	[Fact]
	public void ALocalMatchByBattlesGoesOnUntilAMajorityAndADrawDoesNotCount()
	{
		Main main = StartVersus(MPModeOption.BestOfFive);
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, 7);
		VersusMatch match = main.game.versusMatch;
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Bobo, 10, false));
		RUser first = main.game.battleConfig.turnOrder[0];

		// Battle 1: player 1 wins; the next battle is loaded with both robots reset, the winner's
		// cash kept and one more augment each.
		model.p1Robot.Money = 300;
		model.p2Robot.robot.Health = -1;
		ShowResults(model);
		Assert.Equal(new[] { 1, 1, 0, 300 }, new[] { match.battleIndex, match.p1NumWins, match.p2NumWins, match.p1Cash });
		Assert.NotSame(first, main.game.battleConfig.turnOrder[0]);
		Assert.Equal(GameStateId.Battle, LoadingTo(main));
		Assert.Equal(10, model.p2Robot.robot.Health);
		Assert.Equal(300, model.p1Robot.robot.Money);
		// Two each (one a battle), and one more for the side whose augments are worth less.
		int[] augments = { model.p1Robot.robot.augmentManager.ownedAugmentList.Count, model.p2Robot.robot.augmentManager.ownedAugmentList.Count };
		Assert.Equal(2, augments.Min());
		Assert.InRange(augments.Max(), 2, 3);

		// Battle 2 is a draw: no battle used up, a third is loaded.
		SetLoadingTo(main, null);
		model = Battle(main);
		model.p1Robot.robot.Health = model.p2Robot.robot.Health = 0;
		ShowResults(model, draw: true);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { match.battleIndex, match.p1NumWins, match.p2NumWins });
		Assert.Equal(GameStateId.Battle, LoadingTo(main));

		// Battle 3: a second win of three ends the match; player 1 wins it and the title loads.
		SetLoadingTo(main, null);
		model = Battle(main);
		model.p2Robot.robot.Health = 0;
		ShowResults(model);
		RBVersusBattleEndState end = (RBVersusBattleEndState)model.StateMachine.currentState;
		Assert.Equal(new[] { true, false }, Winners(end));
		Assert.Null(LoadingTo(main));
		Continue(end.versusBattleEndUIView, end.versusBattleEndUIView.continueButton);
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));
		// Offline, no rank changes.
		Assert.Equal(7, GameSaveManager.RetrieveIntValue(GameSaveDataId.stars));
	}

	[Fact]
	public void ALocalMatchForMoneyPlaysEveryBattleAndTheCashDecides()
	{
		Main main = StartVersus(MPModeOption.CashBonanza);
		VersusMatch match = main.game.versusMatch;
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Bobo, 10, false));

		model.p1Robot.Money = 900;
		model.p2Robot.robot.Health = 0;
		ShowResults(model);
		Assert.Equal(GameStateId.Battle, LoadingTo(main));

		// Player 2 wins the last battle with less cash: one win each, and the cash decides.
		model = Battle(main);
		model.p2Robot.Money = 400;
		model.p1Robot.robot.Health = 0;
		ShowResults(model);
		Assert.Equal(new[] { 2, 1, 1, 900, 400 }, new[] { match.battleIndex, match.p1NumWins, match.p2NumWins, match.p1Cash, match.p2Cash });
		RBVersusBattleEndState end = (RBVersusBattleEndState)model.StateMachine.currentState;
		Assert.Equal(new[] { true, false }, Winners(end));

		// Equal cash: the battles won decide, and a tie on both has no winner.
		match.p2Cash = 900;
		model.StateMachine.ChangeState("RBVersusBattleEndState");
		Assert.Equal(new[] { false, false }, Winners(end));
		match.p2NumWins = 2;
		model.StateMachine.ChangeState("RBVersusBattleEndState");
		Assert.Equal(new[] { false, true }, Winners(end));
	}

	[Fact]
	public void ARankedWinUnlocksTheRanksRobotThenItsCrownBeforeTheTitle()
	{
		Main main = StartVersus(MPModeOption.BestOfThree);
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Bobo, 10, false));
		GoOnline(model);
		RankManager rank = PersistentMonoSingleton<RankManager>.Instance;
		int robotRank = Enumerable.Range(1, 60).First(r => rank.CheckRobotUnlock(r));
		string robotId = CharacterId.online2PRankUnlockedCharacterIdList[rank.GetRobotUnlockForRank(robotRank)];
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, RankManager.RankToNumStars(robotRank) - 1);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 0);
		// A crown gained earlier and not yet shown.
		GameSaveManager.StoreIntValue(GameSaveDataId.newUnlockedCrown, (int)RankCrownType.Bronze);

		// First an online draw: the draw panel counts down, and after 20 s its continue is pressed for the
		// player (the panel slides out); the draw uses up no battle of the match.
		model.p1Robot.robot.Health = model.p2Robot.robot.Health = 0;
		model.StateMachine.ChangeState("RBResultsState");
		BattleResultDrawUIView draw = ((RBResultsState)model.StateMachine.currentState).battleResultDrawUIView;
		Animator drawAnimator = draw.animatorHandler.GetComponent<Animator>();
		model.StateMachine.Update(12.4f);
		Assert.Equal("7", draw.timeLabel.text);
		Assert.False(drawAnimator.GetCurrentAnimatorStateInfo(0).IsName("Outro"));
		model.StateMachine.Update(8f);
		Assert.True(drawAnimator.GetCurrentAnimatorStateInfo(0).IsName("Outro"));
		Assert.Equal(0, main.game.versusMatch.battleIndex);

		model.p1Robot.robot.Health = 10;
		model.p2Robot.robot.Health = 0;
		ShowResults(model);
		RBVersusBattleEndState end = (RBVersusBattleEndState)model.StateMachine.currentState;
		Assert.Equal(robotRank, rank.Rank);
		Continue(end.versusBattleEndUIView, end.versusBattleEndUIView.continueButton);
		Continue(end.rankUpUIView, end.rankUpUIView.okButton);

		Assert.Equal("RBOnline2PCheckUnlockState", model.StateMachine.currentState.StateId);
		Assert.Contains(robotId, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList));
		UnlockedRobotUIView robot = Object.FindObjectOfType<UnlockedRobotUIView>();
		Continue(robot, robot.okButton);
		UnlockedTagUIView crown = Object.FindObjectOfType<UnlockedTagUIView>();
		Assert.True(crown.iconCrown.activeSelf);
		Assert.Equal(-1, GameSaveManager.RetrieveIntValue(GameSaveDataId.newUnlockedCrown));
		Assert.Null(LoadingTo(main));
		Continue(crown, crown.okButton);
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));
	}

	[Fact]
	public void ARankedWinPastTheSeasonsLastRankStillShowsTheCrownGainedEarlier()
	{
		Main main = StartVersus(MPModeOption.BestOfThree);
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Bobo, 10, false));
		GoOnline(model);
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, RankManager.RankToNumStars(71) - 1);
		GameSaveManager.StoreIntValue(GameSaveDataId.winsInARow, 0);
		GameSaveManager.StoreIntValue(GameSaveDataId.crown, (int)RankCrownType.Gold);
		GameSaveManager.StoreIntValue(GameSaveDataId.newUnlockedCrown, (int)RankCrownType.Gold);
		model.p2Robot.robot.Health = 0;
		ShowResults(model);
		Assert.Equal(71, PersistentMonoSingleton<RankManager>.Instance.Rank);

		// The rank-up screen has ended: the unlock check runs at rank 71, which unlocks no robot.
		List<string> owned = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);
		model.StateMachine.ChangeState("RBOnline2PCheckUnlockState");
		Assert.Equal(owned, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList));
		Assert.True(Object.FindObjectOfType<UnlockedTagUIView>().iconCrown.activeSelf);
		Assert.Equal(-1, GameSaveManager.RetrieveIntValue(GameSaveDataId.newUnlockedCrown));
	}

	[Fact]
	public void TheFirstMatchWithANewFriendUnlocksTheFriendRobotWonOrLostButNoRank()
	{
		Main main = StartVersus(MPModeOption.BestOfThree);
		RBModel model = Battle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Bobo, 10, false));
		GoOnline(model);
		main.isFriendBattle = true;
		main.onlineMPfriend = new FriendInfo { Name = "Pal" };
		GameSaveManager.StoreListValue(GameSaveDataId.ownedMPRobotIdList, new List<string> { CharacterId.Franklin });
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, 7);
		model.p1Robot.robot.Health = 0;

		ShowResults(model);
		RBVersusBattleEndState end = (RBVersusBattleEndState)model.StateMachine.currentState;
		Continue(end.versusBattleEndUIView, end.versusBattleEndUIView.continueButton);
		Assert.Null(end.rankUpUIView);
		Assert.Equal(7, GameSaveManager.RetrieveIntValue(GameSaveDataId.stars));
		Assert.Equal(new[] { MD5.Md5Sum("Pal") }, GameSaveManager.RetrieveListValue(GameSaveDataId.playedOnlineFriendList));
		string friendRobot = CharacterId.unlockOnPlayWithFriends[CharacterId.unlockOnPlayWithFriendCounts.IndexOf(1)];
		Assert.Contains(friendRobot, GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList));
		Assert.Null(main.onlineMPfriend);
		UnlockedRobotUIView robot = Object.FindObjectOfType<UnlockedRobotUIView>();
		Continue(robot, robot.okButton);
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));

		// A second match with the same friend unlocks nothing more.
		SetLoadingTo(main, null);
		main.onlineMPfriend = new FriendInfo { Name = "Pal" };
		model.StateMachine.ChangeState("RBOnline2PCheckUnlockState");
		Assert.Single(GameSaveManager.RetrieveListValue(GameSaveDataId.playedOnlineFriendList));
		Assert.Equal(GameStateId.TitleMenu, LoadingTo(main));
	}

	[Fact]
	public void OnlineVersusWithoutANetworkStopsAtTheVersionAndSeasonChecksAndReturnsToTheTitle()
	{
		Main main = TitleMenuTestScene.StartMain();
		RTModel title = TitleMenuTestScene.Open(main);

		// The season check: the server date cannot be read, so a warning, and no season change.
		string season = PersistentMonoSingleton<RankManager>.Instance.SeasonId;
		title.stateMachine.ChangeState("RTCheckSeasonState");
		TestWorld.RunFrames(1);
		OKPopUpUIView popUp = (OKPopUpUIView)typeof(RTCheckSeasonState).GetField("okPopUpUIView", Private).GetValue(title.stateMachine.currentState);
		Assert.Equal(DatabaseTests.Text("rb_multiplayer_online").ToUpper(), popUp.messageLabel.text);
		Assert.DoesNotContain("TEXT NOT FOUND", popUp.messageLabel.text);
		Assert.Equal(season, PersistentMonoSingleton<RankManager>.Instance.SeasonId);

		// Back to the title menu; its Photon connect starts the platform, whose licence check asks to
		// quit: one more frame runs.
		TitleMenuTestScene.PressOk(popUp);
		Assert.Equal("RTTitleMenuState", title.stateMachine.currentState.StateId);
		title.scene.view.titleMenuSceneView.onlineMultiplayerButton.onButtonClick();
		Assert.True(main.isOnline && main.isMultiplayer && !main.isFriendBattle);
		Assert.Equal("RTCheckGameVersionState", title.stateMachine.currentState.StateId);
		TestWorld.RunFrames(2);

		// The connection test fails, so the version file is not asked for: the same warning.
		popUp = Object.FindObjectOfType<OKPopUpUIView>();
		Assert.Equal(DatabaseTests.Text("rb_multiplayer_online").ToUpper(), popUp.messageLabel.text);
		Assert.DoesNotContain("TEXT NOT FOUND", popUp.messageLabel.text);
		Assert.Null(Object.FindObjectOfType<RBMessageFadeUIView>());
		Assert.Equal("RTCheckGameVersionState", title.stateMachine.currentState.StateId);
		TitleMenuTestScene.PressOk(popUp);
		Assert.Equal("RTTitleMenuState", title.stateMachine.currentState.StateId);
	}

	// ---------------------------------------------------------------------------------------------

	/// <summary>The battle world, the platform started (its licence check ends the frames) and the panels.</summary>
	static Main StartBattleEnd(int tournamentIndex)
	{
		Main main = T17Battle.StartTournament(tournamentIndex);
		Assert.NotNull(PersistentMonoSingleton<PlatformManager>.Instance);
		TestWorld.RunFrames(2);
		Assert.True(EngineLoop.hasQuit);
		CreatePanels(main);
		return main;
	}

	/// <summary>What the title's versus click and the set-up states leave: tournament 3, the mode, no augments yet.</summary>
	static Main StartVersus(MPModeOption mode)
	{
		Main main = StartBattleEnd(3);
		main.isMultiplayer = true;
		main.isOnline = main.isFriendBattle = false;
		main.game.versusMatch = new VersusMatch { versusConfig = new VersusConfig { modeOption = mode } };
		return main;
	}

	static RBModel Battle(Main main, RUser first, RUser second)
	{
		RBModel model = T17Battle.CreateBattle(main, first, second);
		CreateBattleScene(model);
		return model;
	}

	/// <summary>The next battle of a match, loaded on the same battle config.</summary>
	static RBModel Battle(Main main)
	{
		RBModel model = T17Battle.CreateModel(main);
		CreateBattleScene(model);
		return model;
	}

	/// <summary>The battle is over: the results panel, then its continue button.</summary>
	static void ShowResults(RBModel model, bool draw = false)
	{
		model.StateMachine.ChangeState("RBResultsState");
		RBResultsState results = (RBResultsState)model.StateMachine.GetState("RBResultsState");
		if (draw)
			Continue(results.battleResultDrawUIView, results.battleResultDrawUIView.continueButton);
		else
			Continue(results.battleResultUIView, results.battleResultUIView.continueButton);
	}

	static bool[] Winners(RBVersusBattleEndState end)
	{
		MultiplayerResults_RobotUIView p1 = end.versusBattleEndUIView.p1Panel, p2 = end.versusBattleEndUIView.p2Panel;
		return new[] { p1.winDisc.activeSelf, p2.winDisc.activeSelf };
	}

	/// <summary>A button press, then the end of the panel's outro (its 0.5 s wait).</summary>
	static void Continue(SlideUIMenu view, UIButton button)
	{
		button.onButtonClick();
		typeof(SlideUIMenu).GetMethod("End", Private).Invoke(view, null);
	}

	static string LoadingTo(Main main)
	{
		return (string)typeof(Game).GetField("stateToLoadId", Private).GetValue(main.game);
	}

	static void SetLoadingTo(Main main, string id)
	{
		typeof(Game).GetField("stateToLoadId", Private).SetValue(main.game, id);
	}

	/// <summary>
	/// Online play. Player 1 as CreateBattleRobots makes it in a room: an online controller linked to the robot
	/// network object PhotonNetwork.Instantiate gives.
	/// </summary>
	static void GoOnline(RBModel model)
	{
		Main.Instance.isOnline = true;
		RBRobot robot = model.p1Robot;
		RBOnlineUserController online = new RBOnlineUserController(model.scene, model.scene.game.battleConfig.userList[0], robot, false, true);
		GameObject network = new GameObject("RobotNetworkController");
		network.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
		online.InitNetworkController(network.AddComponent<RobotNetworkController>());
		robot.Controller = online;
	}

	/// <summary>The parts of the battle scene RBResultsState's cursor reaches, and the cursor RBController makes.</summary>
	static void CreateBattleScene(RBModel model)
	{
		RBScene scene = model.scene;
		scene.view = scene.gameObject.AddComponent<RBViewManager>();
		RBStandardView view = scene.view.view = TestWorld.Child(scene.gameObject, "View").AddComponent<RBStandardView>();
		typeof(RBStandardView).GetProperty("gameHUDView").SetValue(view, TestWorld.Child(view.gameObject, "HUD").AddComponent<GameHUDView>());
		view.dock = TestWorld.Child(view.gameObject, "Dock").AddComponent<RBDockView>();
		view.dock.cards = view.dock.gameObject.AddComponent<DockCardLayoutView>();
		view.dock.cards.actionCards = view.dock.gameObject.AddComponent<DockActionCardLayoutRowView>();
		view.dock.cards.actionCards.cardSlots = new List<DockLayoutSlotView>();
		GameObject endTurn = TestWorld.Child(view.dock.gameObject, "EndTurn");
		endTurn.SetActive(false);
		endTurn.AddComponent<Animator>();
		TestWorld.FillView(view.dock.endTurnButton = endTurn.AddComponent<EndTurnButtonManager>(), 1);
		endTurn.SetActive(true);
		TestWorld.FillView(view.dock, 2);
		view.dock.ChangeModel(model.p1Robot);
		view.battlefield = TestWorld.Child(view.gameObject, "Battlefield").AddComponent<RBBattlefieldView>();
		view.battlefield.robots = view.battlefield.gameObject.AddComponent<RBRobotSlotsView>();
		typeof(RBRobotSlotsView).GetProperty("robotSlots").SetValue(view.battlefield.robots, new List<RBRobotSlotView>());
		scene.controller = new RBController();
		RBCursor cursor = scene.controller.cursor = TestWorld.Child(scene.gameObject, "Cursor").AddComponent<RBCursor>();
		cursor.gameModel = model;
		// RBCursor.Init's gamepad cursor and state machine (its pointer parts are not reached).
		MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.gamePadCursor = EngineLoop.CreatePrefab("GamePadCursor");
		MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.gamePadCursor.AddComponent<RBGamePadCursorView>();
		typeof(RBCursor).GetProperty("gamePadCursor").SetValue(cursor, new RBGamePadCursor(scene));
		typeof(RBCursor).GetMethod("CreateStateMachine", Private).Invoke(cursor, null);
	}

	/// <summary>The panel prefabs of the asset databases these states instantiate, the robots' VS prefab, and Main's network manager.</summary>
	static void CreatePanels(Main main)
	{
		RAssetDatabase assets = MonoSingleton<RAssetDatabase>.Instance;
		BattlePanelDatabase panels = assets.battlePanelDatabase;
		panels.battleResultUIViewPrefab = Prefab<BattleResultUIView>();
		panels.battleResultDrawUIViewPrefab = Prefab<BattleResultDrawUIView>();
		panels.versusBattleEndUIViewPrefab = Prefab<RBVersusBattleEndUIView>();
		panels.rankUpUIVIewPrefab = Prefab<RBRankUpUIView>();
		panels.loadingMenuUIView = Prefab<RLoadingUIView>();
		panels.loadingMenuUIView.canvasGroup = panels.loadingMenuUIView.gameObject.AddComponent<CanvasGroup>();
		assets.panelDatabase = assets.gameObject.AddComponent<RPanelDatabase>();
		assets.panelDatabase.unlockedTagUIView = Prefab<UnlockedTagUIView>();
		assets.panelDatabase.gameCompleteUIViewPrefab = Prefab<GameCompleteUIView>();
		UnlockedRobotUIView robot = Prefab<UnlockedRobotUIView>();
		TestWorld.Child(TestWorld.Child(robot.heartSlotHolder.gameObject, "Anchor"), "Heart").AddComponent<Image>();
		assets.panelDatabase.unlockedRobotUIViewPrefab = robot;
		assets.augmentViewDatabase = assets.gameObject.AddComponent<AugmentViewDatabase>();
		foreach (FieldInfo field in typeof(AugmentViewDatabase).GetFields().Where(f => f.FieldType == typeof(Sprite)))
			field.SetValue(assets.augmentViewDatabase, new Sprite { name = field.Name });
		assets.panelDatabase.unlockedTagUIView.iconCrown.AddComponent<Image>();

		GameObject vs = EngineLoop.CreatePrefab("VsRobot");
		vs.AddComponent<UIRobotMask>().animator = vs.AddComponent<Animator>();
		CharacterManager characters = MonoSingleton<CharacterManager>.Instance;
		var variants = (Dictionary<string, CharacterProperties>)typeof(CharacterManager).GetField("characterVariantsFullDictionary", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(characters);
		foreach (CharacterProperties character in characters.characters.Concat(variants.Values))
			character.vsPrefab = vs;

		// The battle scene's event system, which the result panel hands to player 1's device.
		new GameObject("EventSystem").AddComponent<InControl.InControlInputModule>();
		NetworkManager network = new GameObject("NetworkManager").AddComponent<NetworkManager>();
		typeof(Main).GetProperty("networkManager").SetValue(main, network);
	}

	static T Prefab<T>() where T : Component
	{
		return TestWorld.Prefab<T>(3);
	}


}
