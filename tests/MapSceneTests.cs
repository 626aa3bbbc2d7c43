using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The Map scene and its assets as a built player holds them, as far as the map's start, a move and a death reach:
/// the scene's controller with its view (game camera, HUD, scoreboard, shop, debug panel) and its pad feedback
/// databases; the map asset database under Resources (the grid, hex, robot health, cursor and marker prefabs, the
/// arena dialogue and intro panels) and the map's hex properties; the shared database's pop-ups, turn banner and
/// float numbers; and the robots' map, scoreboard and dialogue prefabs.
/// </summary>
static class MapScene
{
	public static void Register(HexMapId mapId)
	{
		RAssetDatabase shared = RAssetDatabase.Instance;
		shared.battleObjectDatabase.floatNumber_UI = EngineLoop.CreatePrefab("FloatNumber_UI");
		GameObject number = shared.battleObjectDatabase.floatNumber_Map = EngineLoop.CreatePrefab("FloatNumber_Map");
		TestWorld.Child(number, "Label").AddComponent<TMPro.TextMeshPro>();
		number.AddComponent<Animator>();
		number.AddComponent<FloatNumber>();
		BattlePanelDatabase panels = shared.battlePanelDatabase;
		panels.infoPopUpUIViewPrefab = Prefab<RBInfoAndErrorUIView>(2);
		panels.mapTutorialPopUpUIViewPrefab = Prefab<MapTutorialPopUpView>(2);
		panels.yesNoPopUpUIViewPrefab = Prefab<YesNoPopUpUIView>(2);
		panels.threeOptionPopUpUIViewPrefab = Prefab<ThreeOptionPopUpUIView>(2);
		GameObject overlay = panels.turnOverlayMenuUIView.gameObject;
		overlay.AddComponent<Animator>();
		overlay.AddComponent<AnimationHandler2>();
		TestWorld.FillView(panels.turnOverlayMenuUIView, 1);
		Complete(overlay);

		GameObject database = EngineLoop.CreatePrefab("RMAssetDatabase");
		RMAssetDatabase assets = database.AddComponent<RMAssetDatabase>();
		MapViewDatabase views = assets.mapViewDatabase = database.AddComponent<MapViewDatabase>();
		MapPanelDatabase mapPanels = assets.mapPanelDatabase = database.AddComponent<MapPanelDatabase>();
		mapPanels.arenaDialogueUIViewPrefab = Prefab<RMArenaDialogueUIView>(3);
		mapPanels.arenaIntroUIViewPrefab = Prefab<RMArenaIntroUIView>(3);
		views.gridView = EngineLoop.CreatePrefab("GridView");
		views.gridView.AddComponent<RMGridView>();
		views.gridHex = EngineLoop.CreatePrefab("GridHex");
		views.gridHex.AddComponent<RMGridHexView>();
		foreach (FieldInfo field in typeof(MapViewDatabase).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(views) == null))
			field.SetValue(views, EngineLoop.CreatePrefab(field.Name));
		TestWorld.FillView(views.robotHealthView.AddComponent<RMRobotHealthView>(), 1);
		TestWorld.FillView(views.gamePadCursor.AddComponent<RMGamePadCursorView>(), 1);
		TestWorld.FillView(views.hexBattleDeath.AddComponent<DeathHex>(), 1);
		TestWorld.FillView(views.hexFoggy.AddComponent<RMFogHex>(), 1);
		// The guards' view: a guard prefab for each guard, and the outline of the hexes it covers.
		GameObject guard = EngineLoop.CreatePrefab("Guard");
		guard.AddComponent<RMGuardView>();
		views.gridGuardView.AddComponent<RMGridGuardView>().guardPrefab = guard;
		HexOutline outline = views.hexOutline.AddComponent<HexOutline>();
		outline.outlineList = HexMath.AxDirections.Select((d, i) => TestWorld.Child(views.hexOutline, "Edge" + i)).ToArray();
		// The move hexes' material, which the grid view takes from them.
		foreach (GameObject moveHex in new[] { views.moveHex_Standard, views.moveHex_Invalid })
			TestWorld.Child(moveHex, "Mesh").AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		EngineLoop.RegisterResource("AssetDatabases/RMAssetDatabase", database);

		HexMapProperties hexes = ScriptableObject.CreateInstance<HexMapProperties>();
		hexes.hex_Low1 = new List<GameObject> { EngineLoop.CreatePrefab("Hex") };
		hexes.hex_Low2 = hexes.hex_Medium = hexes.hex_High = hexes.hex_Sea = hexes.hex_Shop = hexes.hex_Fence = hexes.hex_Wall = hexes.hex_Bridge = hexes.hex_Low1;
		hexes.hex_FX = EngineLoop.CreatePrefab("HexFX");
		hexes.runDustFX = EngineLoop.CreatePrefab("RunDustFX");
		EngineLoop.RegisterResource("MapProperties/" + mapId + "MapProperties", hexes);

		GameObject robot = EngineLoop.CreatePrefab("MapRobot");
		GameObject sprite = TestWorld.Child(robot, "Sprite");
		sprite.AddComponent<Animator>();
		sprite.AddComponent<AnimationHandler2>();
		sprite.AddComponent<RMRobotAnimator>();
		foreach (System.Type part in new[] { typeof(RMRobotView), typeof(RBRobotTauntSpeech), typeof(RBRobotJetPackAnimator), typeof(RBRobotBalloonAnimator),
			typeof(RBRobotBeaconAndRadarAnimator), typeof(RBRobotTeleportAnimator), typeof(RMDeepCloneAnimator) })
			TestWorld.FillView(robot.AddComponent(part), 1);
		GameObject head = EngineLoop.CreatePrefab("ScoreboardHead");
		GameObject speaker = EngineLoop.CreatePrefab("DialogueRobot");
		CharacterManager.Instance.sparkVSPrefab = speaker;
		foreach (CharacterProperties character in CharacterManager.Instance.characters.Concat(CharacterManager.Instance.characterVariants))
		{
			character.mapPrefab = robot;
			character.mapScoreboardPrefab = head;
			character.dialoguePrefab = speaker;
		}

		EngineLoop.RegisterScene(GameStateId.Map, () =>
		{
			GameObject root = new GameObject("RMScene");
			root.SetActive(false);
			RMScene scene = root.AddComponent<RMScene>();
			// The scene's own databases of pad feedback, as serialized.
			root.AddComponent<MapVibrationDatabase>().aiRobotDies = new PadVibrationSettings { LeftVibrationSettings = new PadIndividualVibrationSettings(), RightVibrationSettings = new PadIndividualVibrationSettings() };
			root.AddComponent<MapPadColourDatabase>().robotKilled = new PadColourOverTime { Colours = new Gradient(), Duration = 1 };
			scene.view = TestWorld.Child(root, "RMView").AddComponent<RMView>();
			GameObject camera = TestWorld.Child(root, "GameCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraShockWaveAnimator>().material = new Material((Shader)null);
			camera.AddComponent<WaveAnimator>().material = new Material((Shader)null);
			scene.view.gameCamera = camera.AddComponent<GameCamera>();
			TestWorld.FillView(scene.view, 3);
			// The HUD's augment icons are left out: their sprites' database is not built here.
			scene.view.sceneUIView.augmentHolder.augmentList = new RBRobotAugmentView[0];
			MapSceneDebugUI_AugmentList augments = scene.view.debugUIView.augmentList;
			augments.augmentButtonPrefab = EngineLoop.CreatePrefab("DebugAugmentButton");
			foreach (System.Type part in new[] { typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button), typeof(TMPro.TextMeshProUGUI), typeof(UiTextButton), typeof(MapSceneDebugUI_AugmentButton) })
				augments.augmentButtonPrefab.AddComponent(part);
			augments.listHandler.gameObject.AddComponent<RectTransform>();
			// The shop and the debug panel are hidden until shown.
			scene.view.shopUIView.gameObject.SetActive(false);
			scene.view.debugUIView.gameObject.SetActive(false);
			Complete(root);
			root.SetActive(true);
		});
	}

	/// <summary>
	/// A tournament as the tournament menu and RTState.LoadMap set it up: its first arena's grid and users made around
	/// the robot, and the Map scene registered for that arena's map.
	/// </summary>
	public static void SetUpTournament(Main main, int tournamentIndex, string robotId)
	{
		main.currentGameMode = GameMode.Tournament;
		main.useTutorial = false;
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(tournamentIndex));
		main.game.CreateNewGridAndUser(CharacterManager.Instance.RetrieveCharacter(robotId), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0), false);
		Register(main.game.gridModel.mapProperties.mapId);
	}

	/// <summary>A view prefab, filled to the given depth.</summary>
	static T Prefab<T>(int depth) where T : Component
	{
		T view = TestWorld.Prefab<T>(depth);
		Complete(view.gameObject);
		return view;
	}

	/// <summary>What the filled views' objects hold beside them: each menu its canvas, each narrated message its text.</summary>
	static void Complete(GameObject root)
	{
		foreach (UIMenu menu in root.GetComponentsInChildren<UIMenu>(true))
		{
			menu.gameObject.AddComponent<RectTransform>();
			if (menu.GetComponent<Canvas>() == null)
				menu.gameObject.AddComponent<Canvas>();
		}
		foreach (NarratedMessage message in root.GetComponentsInChildren<NarratedMessage>(true))
			message.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
	}
}

public class MapSceneTests
{
	[Fact]
	public void AStartedTournamentLoadsTheMapWhereThePlayerMovesAndARobotDies()
	{
		Main main = SceneRoute.StartMain();
		// A tournament past the third, which goes straight to the map.
		MapScene.SetUpTournament(main, 3, CharacterId.Franklin);

		RMapState state = SceneRoute.Load<RMapState>(main, GameStateId.Map);
		RMScene scene = state.scene;
		// The tournament's intro dialogue, skipped, then the arena's intro, whose OK starts the first turn.
		TestWorld.RunUntil(() => Object.FindObjectOfType<RMArenaDialogueUIView>() != null);
		Object.FindObjectOfType<RMArenaDialogueUIView>().skipButton.onButtonClick();
		TestWorld.RunUntil(() => Object.FindObjectOfType<RMArenaIntroUIView>() != null);
		Object.FindObjectOfType<RMArenaIntroUIView>().arena.chooseButton.onButtonClick();
		// The player's turn banner, which its EaseOut clip's event ends.
		TestWorld.RunUntil(() => scene.view.turnOverlayMenuUIView.isActiveAndEnabled);
		scene.view.turnOverlayMenuUIView.gameObject.BroadcastMessage("OnAnimationEnd", "EaseOut");
		TestWorld.RunUntil(() => scene.model.stateMachine.currentState is RMPlanMoveState);

		// The player's robot stands on its hex, its reachable hexes shown.
		RMGridModel grid = scene.model.grid.model;
		RMRobotController player = scene.model.nonAIRobotList[0].controller;
		HexData start = player.model.RetrieveHexData();
		Assert.Same(player, start.robotController);
		List<AxCoord> reachable = grid.hexMoveDataList.Where(m => m.type == HexMoveData.Types.Standard).Select(m => m.hexCoord).ToList();
		Assert.NotEmpty(reachable);

		// The plan-move state has started the platform, whose licence check ends the frames; the game's loop,
		// which Main.Update runs each frame, goes on by hand. A click on a hex out of reach is refused.
		RMRobotHumanUserController clicks = (RMRobotHumanUserController)player.unitController;
		HexData far = grid.Hexes().First(h => !h.IsFence && h.IsEmpty && !reachable.Contains(h.hexCoord));
		clicks.MoveTo(far.hexCoord);
		Loop(main, 100);
		Assert.Same(start, player.model.RetrieveHexData());
		Assert.IsType<RMPlanMoveState>(scene.model.stateMachine.currentState);

		// A click on a reachable hex next to it, with nothing on it, walks the robot there, and the plan goes on.
		HexData target = reachable.Select(grid.RetrieveHexData).First(h => !h.HasContent && HexMath.AxDistance(h.hexCoord.V2, start.hexCoord.V2) == 1);
		clicks.MoveTo(target.hexCoord);
		Assert.IsType<RMRobotMoveState>(scene.model.stateMachine.currentState);
		Loop(main, 1000, () => scene.model.stateMachine.currentState is RMPlanMoveState);
		Assert.Same(player, target.robotController);
		Assert.Equal(target.hexCoord, player.model.hexCoord);
		Assert.False(start.HasRobot);

		// An AI robot killed by the game's damage call leaves its hex to a death marker of its robot.
		RMRobotController enemy = scene.model.aiRobotList[0].controller;
		HexData grave = enemy.model.RetrieveHexData();
		enemy.InflictDamage(enemy.model.user.Robot.Health);
		Assert.True(enemy.model.user.Robot.isDead);
		Assert.Null(grave.robotController);
		Assert.Equal(enemy.model.user.Robot.Character.robotId, grave.deathHexData.robotId);
		Assert.IsType<RMPlanMoveState>(scene.model.stateMachine.currentState);
	}

	[Fact]
	public void GuardsOfACrowdedArenaStandOnItsHexesAndTheMapStarts()
	{
		// Tournament 5's first arena for this seed: the Jungle with guards and five AI robots, which leave few hexes
		// more than 3 away from them; the guards' draws use up those that are empty with energy at most 3.
		Main main = SceneRoute.StartMain();
		UnityEngine.Random.InitState(7);
		MapScene.SetUpTournament(main, 5, CharacterId.Bobo);
		RMGridModel grid = main.game.gridModel;
		Assert.True(grid.mapProperties.HasHazard(HazardId.Guards));

		RMScene scene = SceneRoute.Load<RMapState>(main, GameStateId.Map).scene;
		Assert.NotNull(scene.model.stateMachine);
		List<RMGuardModel> guards = grid.guardModel.guardModelList;
		Assert.Equal(HazardRankManager.RetrieveNumGuardsByRank(grid.mapProperties.hazardRankData.guardRank), guards.Count);
		Assert.All(guards, g => Assert.Contains(grid.RetrieveHexData(g.hexCoord), grid.hexList.Values));

		// The map loaded again lets the old map's gamepad cursor go: only the new one hears input changes.
		SceneRoute.Load<RMapState>(main, GameStateId.Map);
		System.Delegate listeners = (System.Delegate)typeof(UIInputManager).GetField("OnInputMethodChange", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIInputManager.Instance);
		Assert.Single(listeners.GetInvocationList(), l => l.Target is RMGamePadCursorController);
	}

	/// <summary>The game's loop as Main.Update runs it each frame, until the condition holds.</summary>
	static void Loop(Main main, int frames, System.Func<bool> until = null)
	{
		for (int i = 0; i < frames && (until == null || !until()); i++)
			main.game.Loop();
		Assert.True(until == null || until());
	}
}
