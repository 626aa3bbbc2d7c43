using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The map states that run after a move: fleeing (job 9), a story choice's outcomes (job 7) and the
/// hazards at the end of a round (job 8), driven through the map's state machine frame by frame as
/// RMapState.Update drives it, with the scene objects these states reach.
/// </summary>
public class MapFlowTests
{
	// The map's own states that open views the scene's prefabs would hold; here they only mark that
	// the flow reached them.
	class RMIntroState : StateRMModel { }
	class RMPlanMoveState : StateRMModel { }
	class RMMissTurnState : StateRMModel { }
	class RMCheckDeepCloneState : StateRMModel { }

	/// <summary>
	/// MapWorld's scene plus what RMModel.Init and RMScene.Init join to it and the states reach: the
	/// grid wired as RMGrid wires it, the game camera (with its effect components), the HUD's end-turn,
	/// shop and pause buttons and augment bars, the mouse and gamepad cursors, and the FX pools. The HUD
	/// is kept inactive so its layout Start (canvas, menu camera) does not run; the states only call it.
	/// </summary>
	static RMScene CreateScene(Game game, params StateRMModel[] states)
	{
		RMScene scene = MapWorld.CreateMapScene(game, states);
		RMGrid grid = scene.model.grid;
		grid.controller.ChangeModel(grid.model);
		grid.model.Init(scene);

		GameObject cameraObject = new GameObject("GameCamera");
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<CameraShockWaveAnimator>().material = new Material((Shader)null);
		cameraObject.AddComponent<WaveAnimator>().material = new Material((Shader)null);
		GameCamera camera = cameraObject.AddComponent<GameCamera>();

		GameObject hud = new GameObject("HUD");
		hud.SetActive(false);
		RMGameUIView ui = Child<RMGameUIView>(hud.transform);
		ui.endTurnButton = Child<MapUIEndTurnButton>(ui.transform);
		ui.endTurnButton.gameObject.AddComponent<UnityEngine.UI.Button>();
		ui.endTurnButton.button = ui.endTurnButton.gameObject.AddComponent<CustomUI.UIButton>();
		ui.shopButton = Child<CustomUI.UIButton>(ui.transform);
		ui.pauseButton = Child<CustomUI.UIButton>(ui.transform);
		ui.augmentButtonHolder = Child<RMGameUI_AugmentButtonHolder>(ui.transform);
		ui.augmentButtonHolder.gamePadCursor = Child<Transform>(ui.transform);
		ui.augmentButtonHolder.lbImage = Child<Transform>(ui.transform);
		ui.augmentButtonHolder.rbImage = Child<Transform>(ui.transform);
		ui.augmentHolder = Child<RMGameUI_AugmentIconHolder>(ui.transform);
		ui.augmentHolder.topRow = Child<Transform>(ui.transform);
		ui.augmentHolder.bottomRow = Child<Transform>(ui.transform);
		ui.augmentHolder.augmentList = new RBRobotAugmentView[0];
		// The robot whose turn the HUD shows, as UpdateRobot leaves it.
		typeof(RMGameUIView).GetField("robot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ui, game.userList[0].Robot);

		scene.view = new GameObject("RMView").AddComponent<RMView>();
		scene.view.gameCamera = camera;
		scene.view.sceneUIView = ui;
		camera.Init();
		Set(scene.model, "mouseCursor", new RMMouseCursor(camera.cachedCamera));
		RMGamePadCursorController pad = new RMGamePadCursorController();
		Set(scene.model, "gamePadCursorController", pad);
		pad.Init(scene);
		PoolManager pools = new PoolManager();
		pools.createPool("CurrentFX", EngineLoop.CreatePrefab("CurrentFX"), 10);
		Set(scene.model, "poolManager", pools);
		return scene;
	}

	static T Child<T>(Transform parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void Set(object target, string property, object value)
	{
		target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>Frames as the map scene runs them: the engine's (camera, coroutines), then RMModel.Loop.</summary>
	static void Play(RMScene scene, Func<bool> until, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && !until(); i++)
		{
			EngineLoop.Step();
			scene.model.Loop(Time.deltaTime);
		}
		Assert.True(until(), "the map flow did not get there within " + maxFrames + " frames");
	}

	static List<string> Record(RMScene scene)
	{
		var entered = new List<string>();
		scene.model.stateMachine.OnStateChanged += (last, next) => entered.Add(next.Name);
		return entered;
	}

	/// <summary>The farthest distance the robot can get from its hex with the flee's 9 energy and costs.</summary>
	static int FarthestFleeDistance(RMGridModel grid, RMRobotController robot)
	{
		HexData start = robot.model.RetrieveHexData();
		int farthest = 0;
		foreach (HexData hex in grid.RetrieveHexDataListInRadius(start.hexCoord, 9).Where(h => h.IsEmpty && robot.CanWalkOnHex(h)))
		{
			double cost;
			if (PathFind.PathFind.FindPathHexData(start, hex, robot.RetrieveHexCostOnFlee, out cost).Count > 0 && cost <= 9)
				farthest = Math.Max(farthest, HexMath.AxDistance(start.hexCoord.V2, hex.hexCoord.V2));
		}
		return farthest;
	}

	[Fact]
	public void RobotFleeingABattlePaysAndRunsAsFarAsItCanThenTheTurnEnds()
	{
		// An AI robot's turn: it attacked the player, who fled the battle (RBattleState.FleeToMapState).
		Main main = MapWorld.Start(1, seed: 5);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		main.game.turnManager = new RMTurnManager(main.game, 1);
		RMScene scene = CreateScene(main.game, new RMFleeState(), new RMRobotMoveState(), new RMEndTurnState(), new RMIntroState(), new RMPlanMoveState());
		RMGridModel grid = scene.model.grid.model;
		RUser player = main.game.userList[0];
		RMRobotController franklin = scene.model.robotDictionary[player.Robot.arenaRobotId].controller;
		HexData start = franklin.model.RetrieveHexData();
		int farthest = FarthestFleeDistance(grid, franklin);
		Assert.True(farthest > 1);
		player.Robot.Money = 1500;
		List<string> entered = Record(scene);

		RMapState mapState = new RMapState();
		mapState.scene = scene;
		mapState.ChangeToFleeState(player);
		Play(scene, () => scene.model.stateMachine.currentState is RMIntroState);

		// The flee costs FleePrice, and the robot walked to a free hex as far away as its flee reaches.
		Assert.Equal(500, player.Robot.Money);
		HexData end = franklin.model.RetrieveHexData();
		Assert.Equal(farthest, HexMath.AxDistance(start.hexCoord.V2, end.hexCoord.V2));
		Assert.Same(franklin, end.robotController);
		Assert.False(start.HasRobot);
		Assert.Contains("RMFleeState", entered);
		Assert.Contains("RMEndTurnState", entered);
		// The temporary turn is undone, and the turn that ends is the attacker's.
		Assert.Same(main.game.userList[2], main.game.turnManager.CurrentUser);

		// Hemmed in by robots, the player pays, stays on its hex and the turn ends.
		foreach (HexData hex in end.Neighbours)
			hex.PutRobotController(scene.model.aiRobotList[0].controller);
		player.Robot.Money = 1500;
		mapState.ChangeToFleeState(player);
		Assert.Equal(500, player.Robot.Money);
		Assert.Same(franklin, end.robotController);
		Assert.Equal(2, entered.Count(s => s == "RMEndTurnState"));
	}

	[Fact]
	public void TheHudOffersTheAugmentButtonsOfTheRobotItShows()
	{
		Main main = MapWorld.Start(1);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMGameUIView ui = CreateScene(main.game).view.sceneUIView;
		RAssetDatabase assets = RAssetDatabase.Instance;
		assets.augmentViewDatabase = assets.gameObject.AddComponent<AugmentViewDatabase>();
		foreach (FieldInfo f in typeof(AugmentViewDatabase).GetFields().Where(f => f.FieldType == typeof(Sprite)))
			f.SetValue(assets.augmentViewDatabase, new Sprite());
		GameObject prefab = EngineLoop.CreatePrefab("AugmentButton");
		prefab.AddComponent<UnityEngine.UI.Button>();
		ui.augmentButtonHolder.augmentButtonPrefab = prefab.AddComponent<RMGameUI_AugmentButton>();
		((RMGameUI_AugmentButton)ui.augmentButtonHolder.augmentButtonPrefab).icon = prefab.AddComponent<UnityEngine.UI.Image>();
		AugmentModel jetPack = new AugmentModel(AugmentDatabase.RetrieveAugmentDataById("jetPack"));
		jetPack.SetCharge(jetPack.augmentData.turnsToCharge);
		main.game.userList[0].Robot.augmentManager.OwnAndEquipAugment(jetPack);
		ui.UpdateAugmentList();
		Assert.True(ui.augmentButtonHolder.IsAvailable);

		// Then a robot with no augment to activate: no button is left to press.
		RUser plain = main.game.userList.First(u => !u.Robot.augmentManager.equippedAugmentList.Any(a => a.augmentData.hasToBeActivated));
		typeof(RMGameUIView).GetField("robot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ui, plain.Robot);
		ui.UpdateAugmentList();
		Assert.False(ui.augmentButtonHolder.IsAvailable);
	}

	[Fact]
	public void StoryOutcomesPlayInTheirOrderThenTheTurnIsMissed()
	{
		Main main = MapWorld.Start(1, seed: 2);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMCheckNarrativeOutcomeState outcome = new RMCheckNarrativeOutcomeState();
		RMUnlockNarrativeOrTreasureState unlock = new RMUnlockNarrativeOrTreasureState();
		RMScene scene = CreateScene(main.game, outcome, new RMFleeState(), new RMRobotMoveState(), unlock,
			new RMAddOrRemoveHazardState(), new RMPlanMoveState(), new RMMissTurnState());
		RMGridModel grid = scene.model.grid.model;
		RMRobotController franklin = scene.model.CurrentTurnRobot.controller;
		Assert.False(franklin.IsAI);
		HexData start = franklin.model.RetrieveHexData();
		int money = franklin.model.user.Robot.Money;
		int treasures = grid.treasureHexList.Count;
		HexData child = grid.Hexes().First(h => h.IsEmpty && !h.HasContent && !h.IsFence && h.Energy < 10);
		// The machine reports a change once the new state has entered, so states that move on at once are
		// reported after the ones they lead to; what each step finds done shows the order instead.
		var unlocked = new List<AxCoord>();
		bool ranOffFirst = true, fogBeforeMissedTurn = false;
		List<string> entered = Record(scene);
		scene.model.stateMachine.OnStateChanged += (last, next) =>
		{
			if (next == typeof(RMUnlockNarrativeOrTreasureState))
			{
				unlocked.Add(unlock.unlockHexCoord);
				ranOffFirst &= franklin.model.hexCoord != start.hexCoord;
			}
			if (next == typeof(RMMissTurnState))
				fogBeforeMissedTurn = grid.mapProperties.HasHazard(HazardId.Fog);
		};

		// The choice the story's pop-up hands over (RMNarrativeState.OnHideNarrativePopUp).
		outcome.optionData = new NarrativeOptionData("a") { flee = true, treasureCash = true, outcomeUnlockId = "child", hazardOnId = "Fog", numTurnsMissed = 1 };
		outcome.unlockedNarrativeCoord = child.hexCoord;
		scene.model.stateMachine.ChangeState("RMCheckNarrativeOutcomeState");
		Play(scene, () => scene.model.stateMachine.currentState is RMMissTurnState);

		// Flee, treasure, child story, hazard, each back through the outcome check, then the missed turn.
		Assert.Equal(1, entered.Count(s => s == "RMFleeState"));
		Assert.Equal(1, entered.Count(s => s == "RMAddOrRemoveHazardState"));
		Assert.Equal(5, entered.Count(s => s == "RMCheckNarrativeOutcomeState"));
		Assert.True(ranOffFirst);
		Assert.True(fogBeforeMissedTurn);
		// A story's flee is free and still runs the robot off.
		Assert.Equal(money, franklin.model.user.Robot.Money);
		Assert.NotEqual(start.hexCoord, franklin.model.hexCoord);
		// A cash treasure was added and its hex shown, then the child story's hex.
		Assert.Equal(treasures + 1, grid.treasureHexList.Count);
		Assert.Equal(new[] { grid.treasureHexList.Last().hexCoord, child.hexCoord }, unlocked);
		// The fog is on: hexes beyond the robot's sight are fogged.
		Assert.True(grid.mapProperties.HasHazard(HazardId.Fog));
		Assert.Contains(grid.Hexes(), h => h.hasFog);
		Assert.All(grid.Hexes().Where(h => HexMath.AxDistance(h.hexCoord.V2, franklin.model.hexCoord.V2) > 3), h => Assert.True(h.hasFog));
	}

	[Fact]
	public void AStoryPlayedThroughItsPopUpEndsOnDoneAndAppliesItsOutcome()
	{
		Main main = MapWorld.Start(1, seed: 2);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMNarrativeState story = new RMNarrativeState();
		RMScene scene = CreateScene(main.game, story, new RMCheckNarrativeOutcomeState(), new RMPlanMoveState());
		MapNarrativeUIView prefab = CreateNarrativePopUp();
		RRobot robot = scene.model.CurrentTurnRobot.controller.model.user.Robot;
		int money = robot.Money, health = robot.Health;
		NarrativeOptionData option = NarrativeDatabase.RetrieveNarrativeData("scrap_heap").optionDataList[0];

		// A story hex the player walked onto: the story's text ends, then its choices show.
		story.narrativeId = "scrap_heap";
		story.type = NarrativeType.Normal;
		scene.model.stateMachine.ChangeState("RMNarrativeState");
		MapNarrativeUIView view = UnityEngine.Object.FindObjectOfType<MapNarrativeUIView>();
		Play(scene, () => view.choices.activeSelf);
		Assert.True(view.optionButtonList[0].gameObject.activeSelf);

		// The first option: its outcome text ends, then the results panel shows its tokens and Done.
		view.optionButtonList[0].onButtonClick();
		Play(scene, () => view.results.gameObject.activeSelf);
		Assert.Equal(DatabaseTests.Text("rb_done").ToUpper(), view.results.doneButton.GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.DoesNotContain("TEXT NOT FOUND", view.results.doneButton.GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.Equal(2, view.results.GetComponentsInChildren<MapNarrativeUI_Token>().Length);

		// Done slides the pop-up out; the outcome is checked, the plan goes on and the robot is paid.
		view.results.doneButton.onButtonClick();
		Play(scene, () => scene.model.stateMachine.currentState is RMPlanMoveState);
		Assert.Equal(money + option.outcomeMoney, robot.Money);
		Assert.Equal(health + option.outcomeHealth, robot.Health);
		Assert.NotEqual(0, option.outcomeMoney);
		TestWorld.RunFrames(1);
		Assert.True(view == null);
	}

	/// <summary>The map asset database's story pop-up (the text, four choices and the results panel) and the scene's UI camera.</summary>
	static MapNarrativeUIView CreateNarrativePopUp()
	{
		GameObject prefab = EngineLoop.CreatePrefab("NarrativePopUp");
		prefab.AddComponent<RectTransform>();
		prefab.AddComponent<Canvas>();
		MapNarrativeUIView view = prefab.AddComponent<MapNarrativeUIView>();
		TestWorld.Child(prefab, "Message").AddComponent<TMPro.TextMeshProUGUI>();
		view.message = prefab.transform.Find("Message").gameObject.AddComponent<NarratedMessage>();
		view.optionButtonList = new MapNarrativeChoiceButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject button = TestWorld.Child(prefab, "Option" + i);
			button.AddComponent<UnityEngine.UI.Button>();
			view.optionButtonList[i] = button.AddComponent<MapNarrativeChoiceButton>();
			TestWorld.FillView(view.optionButtonList[i], 1);
		}
		TestWorld.FillView(view, 2);
		GameObject token = EngineLoop.CreatePrefab("Token");
		TestWorld.FillView(token.AddComponent<MapNarrativeUI_Token>(), 1);
		view.results.tokenPrefab = token;
		GameObject camera = new GameObject("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		GameObject database = new GameObject("RMAssetDatabase");
		database.AddComponent<RMAssetDatabase>().mapPanelDatabase = database.AddComponent<MapPanelDatabase>();
		database.GetComponent<MapPanelDatabase>().narrativePopUpUIViewPrefab = view;
		return view;
	}

	[Fact]
	public void CurrentAndEarthquakeMoveTheRobotsAndTheHexesOnTheLastTurn()
	{
		Main main = MapWorld.Start(3, seed: 4);
		MapProperties map = MapProperties.RetrieveMapPropertiesFromTournament(HexMapId.UnderWater, main.currentTournament.tournamentData, 1);
		foreach (string id in HazardId.HazardList)
			map.UpdateHasHazard(id, id == HazardId.Current || id == HazardId.Earthquake);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), map);
		main.game.gridModel.InitHazards();
		main.game.turnManager = new RMTurnManager(main.game, main.game.userList.Count - 1);
		Assert.True(main.game.turnManager.IsLastTurn);
		RMScene scene = CreateScene(main.game, new RMCheckHazardState(), new RMHazardCurrentState(), new RMHazardEarthquakeState(), new RMCheckDeepCloneState());
		RMGridModel grid = scene.model.grid.model;
		List<RMRobot> robots = scene.model.retrieveAliveRobotList();
		// What each hazard did, taken as its state is entered and left (asserted below, outside the frames).
		var before = new Dictionary<RMRobot, AxCoord>();
		var struck = new List<Tuple<Type, List<AxCoord>, int>>();
		int hexes = 0;
		scene.model.stateMachine.OnStateChanged += (last, next) =>
		{
			if (next == typeof(RMHazardEarthquakeState))
			{
				// Two robots one above the other in a column, low on the map, where the seam's shift reaches.
				HexData low = grid.Hexes().Where(h => Free(h) && (h.hexCoord == robots[1].model.hexCoord || h.IsEmpty))
					.Where(h => Free(grid.RetrieveHexData(h.hexCoord - new AxCoord(0, 1))) && grid.RetrieveHexData(h.hexCoord - new AxCoord(0, 1)).IsEmpty)
					.OrderByDescending(h => h.hexCoord.r).First();
				grid.PutRobotOnHex(robots[1].controller, low.hexCoord, false);
				grid.PutRobotOnHex(robots[0].controller, low.hexCoord - new AxCoord(0, 1), false);
			}
			if (next == typeof(RMHazardCurrentState) || next == typeof(RMHazardEarthquakeState))
			{
				foreach (RMRobot r in robots) before[r] = r.model.hexCoord;
				hexes = grid.hexList.Count;
			}
			if (last == typeof(RMHazardCurrentState) || last == typeof(RMHazardEarthquakeState))
				struck.Add(Tuple.Create(last, robots.Select(r => r.model.hexCoord - before[r]).ToList(), grid.hexList.Count - hexes));
		};

		// Round after round until both hazards have struck (each one is rolled against its rank's odds).
		for (int round = 0; round < 30 && struck.Select(h => h.Item1).Distinct().Count() < 2; round++)
		{
			scene.model.stateMachine.ChangeState("RMCheckHazardState");
			Play(scene, () => scene.model.stateMachine.currentState is RMCheckDeepCloneState);
			// Every hex sits under its own coordinate, and every robot is on the hex of its coordinate.
			foreach (KeyValuePair<string, HexData> pair in grid.hexList)
				Assert.Equal(MapShapeGenerator.CreateHexId(pair.Value.hexCoord), pair.Key);
			foreach (RMRobot r in robots)
				Assert.Same(r.controller, grid.RetrieveHexData(r.model.hexCoord).robotController);
		}
		// One current pushes every robot the same way, up to its distance; the earthquake's seam shifts the
		// hexes on one side of it one row on, adding hexes, with the robots on them.
		int distance = grid.currentModel.distance;
		List<AxCoord> pushes = struck.First(h => h.Item1 == typeof(RMHazardCurrentState)).Item2.Where(d => d != new AxCoord(0, 0)).ToList();
		Assert.NotEmpty(pushes);
		AxCoord way = HexMath.AxDirections.Single(d => Enumerable.Range(1, distance).Any(k => d * k == pushes[0]));
		Assert.All(pushes, m => Assert.Contains(m, Enumerable.Range(1, distance).Select(k => way * k)));
		var quake = struck.First(h => h.Item1 == typeof(RMHazardEarthquakeState));
		Assert.True(quake.Item3 > 0);
		Assert.All(quake.Item2, d => Assert.Contains(d, new[] { new AxCoord(0, 0), new AxCoord(0, 1) }));
		Assert.Equal(new[] { new AxCoord(0, 1), new AxCoord(0, 1) }, quake.Item2.Take(2));
	}

	static bool Free(HexData hex)
	{
		return hex != null && !hex.IsFence && !hex.HasContent && hex.Energy < 10;
	}
}
