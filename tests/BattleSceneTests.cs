using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 4 through the Battle scene's own loading route, from RMModel.StartBattle to the first turns: a token played
/// into a circuit slot, an attack's end with eight tokens in hand, and job 29's end-turn warning in that scene.
/// </summary>
public class BattleSceneTests
{
	[Fact]
	public void AMapBattleLoadsItsSceneAndEndingATurnWithEnergyLeftAsksFirst()
	{
		Main main = SceneRoute.StartMain();
		RBattleState battle = FirstPlay(main);
		RBModel model = battle.scene.model;
		RBRobot human = model.p1Robot, ai = model.p2Robot;

		// Ending the turn with energy left asks first: a click on the dock's end-turn button.
		RBStandardView view = battle.scene.view.view;
		EndTurnButtonManager endTurn = view.dock.endTurnButton;
		YesNoPopUpUIView popUp = view.uiPanels.yesNoPopUpView;
		List<CardGame.CardGameTurn> ended = new List<CardGame.CardGameTurn>();
		model.turnManager.OnTurnEnd += ended.Add;
		int energy = human.Energy;
		Assert.True(energy > 0);
		Assert.True(endTurn.button.gameObject.activeInHierarchy);
		Assert.False(popUp.gameObject.activeSelf);
		endTurn.button.CursorUp(battle.scene.controller.cursor);
		Assert.Equal("RBEndTurnWarningState", model.StateMachine.currentState.StateId);
		Assert.True(popUp.gameObject.activeSelf);
		Assert.Equal(MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(DatabaseTests.Text("rb_warning_turn_energy").Replace("#energy", energy.ToString())), popUp.messageLabel.text);
		Assert.Contains(energy.ToString(), popUp.messageLabel.text);
		string[] answers = { popUp.yesButton.GetComponent<TMPro.TextMeshProUGUI>().text, popUp.noButton.GetComponent<TMPro.TextMeshProUGUI>().text };
		Assert.Equal(new[] { DatabaseTests.Text("rb_ok").ToUpper(), DatabaseTests.Text("rb_cancel").ToUpper() }, answers);
		Assert.DoesNotContain("TEXT NOT FOUND", popUp.messageLabel.text + answers[0] + answers[1]);

		// Cancelled: back to play, the turn not ended.
		popUp.noButton.onButtonClick();
		Assert.Equal("RBPlayState", model.StateMachine.currentState.StateId);
		Assert.False(popUp.gameObject.activeSelf);
		Assert.Empty(ended);
		Assert.Same(human, model.CurrentTurnRobot);
		Assert.Equal(energy, human.Energy);

		// Confirmed: play is left for the end-of-turn states, the turn ends and passes to the AI.
		Assert.True(endTurn.button.gameObject.activeInHierarchy);
		endTurn.button.CursorUp(battle.scene.controller.cursor);
		Assert.Equal("RBEndTurnWarningState", model.StateMachine.currentState.StateId);
		popUp.yesButton.onButtonClick();
		Assert.Equal("RBPassDeviceState", model.StateMachine.currentState.StateId);
		Assert.False(popUp.gameObject.activeSelf);
		RunThrough(model.StateMachine.currentState, "CheckForTurnPenalty");
		Assert.Equal("RBEndTurnState", model.StateMachine.currentState.StateId);
		Assert.Same(human, ended.Single().owner);
		RunThrough(model.StateMachine.currentState, "EndTurnAnimation");
		Loop(main, () => model.StateMachine.currentState is RBStartTurnState);
		Assert.Same(ai, model.CurrentTurnRobot);
	}

	[Fact]
	public void ThePlayersFirstTokenFillsACircuitSlotWhoseFlashFades()
	{
		Main main = SceneRoute.StartMain();
		RBattleState battle = FirstPlay(main);
		RBRobot human = battle.scene.model.p1Robot;

		// A fueled token dropped on an empty slot of the player's circuits: the move the drop finds, executed.
		RBUpgradeCardMove play = human.Controller.moveManager.validMoves.OfType<RBUpgradeCardMove>().First();
		RBCircuitLayoutSlotView slot = battle.scene.view.view.battlefield.robots.robotSlots.Single(r => r.model == human).UI.circuitView.slots.Single(v => v.model == play.slot);
		human.Controller.moveManager.ExecuteMove(play);
		Loop(main, () => play.slot.Filled);
		Assert.Equal(play.upgradeCard.FuelValue, play.slot.FuelValue);
		Assert.DoesNotContain(play.upgradeCard, human.hand.actionCards.Cards);
		Assert.True(slot.renderer.full.activeSelf);

		// The slot's flash, on the engine's default sprite material, fades from white to clear and ends itself.
		SpriteFlashRenderer flash = slot.renderer.GetComponentInChildren<SpriteFlashRenderer>();
		bool complete = false;
		flash.OnComplete += () => complete = true;
		for (int i = 0; i < 20 && !complete; i++)
			flash.Loop(0.05f);
		Assert.True(complete);
		Assert.Equal(0f, flash.material.color.a);
	}

	[Fact]
	public void AnAttacksEndWithEightTokensInHandGoesBackToPlay()
	{
		Main main = SceneRoute.StartMain();
		RBattleState battle = FirstPlay(main);
		RBModel model = battle.scene.model;
		RBRobot human = model.p1Robot;
		// The attack's lessons were had in earlier battles.
		foreach (string seen in new[] { GameSaveDataId.hasSeenSuccessAttackMessage, GameSaveDataId.hasSeenFailAttackMessage, GameSaveDataId.hasSeenDrawAttackMessage })
			GameSaveManager.StoreBoolValue(seen, true);

		// As some turns later: the attack circuit charged, the turn's energy, and the tokens kept from the turns'
		// draws, eight in hand.
		T17Battle.Fill(human.attackCircuit.topSlot, 3);
		T17Battle.Fill(human.attackCircuit.bottomSlot, 3);
		human.Energy = 3;
		while (human.hand.actionCards.Count < 8)
			human.Controller.DrawTurnActionCard();
		human.Controller.moveManager.RebuildMoves();

		// The attack: its screen and the pad's cursor in its attack state (with the mouse too), then the end of the
		// hit, where the pad's cursor lays out its grid of tokens again, and play goes on.
		human.Controller.moveManager.ExecuteMove(RBMoveManager.RetrieveValidAttackMove(human.Controller, true));
		RBAttackState attack = Assert.IsType<RBAttackState>(model.StateMachine.currentState);
		RBGamePadCursor pad = battle.scene.controller.cursor.gamePadCursor;
		Assert.IsType<RBGamePadAttackCursorState>(pad.stateMachine.currentState);
		Loop(main, () => attack.StateMachine.currentState is RBAttackAnimationState);
		RunThrough(attack.StateMachine.currentState, "EndState", 0f);
		Assert.Equal("RBPlayState", model.StateMachine.currentState.StateId);
		Assert.Same(human, model.CurrentTurnRobot);
		Assert.Equal(8, human.hand.actionCards.Count);
	}

	/// <summary>
	/// A tournament battle on the map, from RMModel.StartBattle through the Battle scene's load, the versus and
	/// mulligan screens (the offered tokens kept) to the player's first play state.
	/// </summary>
	static RBattleState FirstPlay(Main main)
	{
		main.useTutorial = false;
		main.currentGameMode = GameMode.Tournament;
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));
		// The help-mode lesson was had in an earlier battle.
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenHelpModeMessage, true);
		main.game.CreateNewGridAndUser(CharacterManager.Instance.RetrieveCharacter(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		BattleScene.Register(main.game.gridModel.mapProperties.mapId);

		// The player attacks an AI robot. The map's pre-battle staging is not built: SceneRoute.Load calls
		// Game.LoadScene as RMPreBattleState.CheckBattleType does for a player's battle without auto battle.
		RUser player = main.game.userList[0], enemy = main.game.userList[1];
		MapWorld.CreateMapScene(main.game).model.StartBattle(new List<RUser> { player, enemy });
		RBattleState battle = SceneRoute.Load<RBattleState>(main, GameStateId.Battle);
		BattleConfig config = main.game.battleConfig;
		RBModel model = battle.scene.model;
		RBRobot human = model.p1Robot, ai = model.p2Robot;
		Assert.Equal(new[] { player, enemy }, config.userList);
		Assert.Equal(main.game.gridModel.mapProperties.mapId, config.mapId);
		Assert.Equal(main.game.gridModel.RetrieveHexData(player.Robot.mapHexCoord).properties.type, config.location);
		Assert.Same(main.databaseLoader.transform, MonoSingleton<RBAssetDatabase>.Instance.transform.parent);
		Assert.Equal(new[] { player.Robot, enemy.Robot }, new[] { human.robot, ai.robot });
		Assert.IsType<RBHumanUserController>(human.Controller);
		Assert.IsType<RBAIPlayerController>(ai.Controller);
		Assert.Equal("RBPreSceneState", model.StateMachine.currentState.StateId);

		// The versus panel starts the platform, whose licence check stops the frames: from here on Main's loop is
		// run as Main.Update runs it, and what the panels' ends and the coroutines' waits lead to is called.
		TestWorld.RunUntil(() => EngineLoop.hasQuit);
		Assert.Equal("RBVSState", model.StateMachine.currentState.StateId);
		RBBattleIntroVSUIView versus = ((RBVSState)model.StateMachine.GetState("RBVSState")).battleIntroVSUIView;
		AnimationEnd(versus.GetComponentInChildren<AnimationHandler2>(), "Outro");
		Loop(main, () => model.StateMachine.currentState is RBMulliganState);

		// The player keeps the offered tokens; the AI's are dealt, and the player's first turn starts.
		RBBattleMulliganUIView mulligan = Object.FindObjectOfType<RBBattleMulliganUIView>();
		List<RBActionCard> offered = mulligan.cardButtonList.Select(b => b.actionCard).ToList();
		Assert.Equal(RBGameProperties.FirstTurnFreeCards, offered.Count);
		mulligan.doneButton.onButtonClick();
		Raise(mulligan, "OnClose", human, offered);
		RunThrough(model.StateMachine.currentState, "MoveToNextMulliganCoroutine");
		Assert.Equal("RBStartTurnState", model.StateMachine.currentState.StateId);
		Assert.Same(human, model.CurrentTurnRobot);
		Assert.Equal(offered, human.hand.actionCards.Cards);
		Assert.Equal(RBGameProperties.FirstTurnFreeCards, ai.hand.actionCards.Count);
		// What the turn's start does once the dock is in (its 0.5 s wait).
		human.StartRobotTurn();
		Loop(main, () => model.StateMachine.currentState is RBPlayState);
		Assert.Equal(offered.Count + 1, human.hand.actionCards.Count);
		// The drawn token is new to this save: its message is shown over play, and the player closes it.
		NewCardMessageOverlay message = Object.FindObjectOfType<NewCardMessageOverlay>();
		string drawn = human.hand.actionCards.Cards.Last().cardId;
		Assert.Equal(DatabaseTests.Text("rb_new_card_" + drawn + "_title").ToUpper(), message.titleLabel.text);
		message.closeButton.onButtonClick();
		RunThrough(message, "UpdateOutro");
		Assert.False(message.gameObject.activeSelf);
		Assert.False(RBCardFactory.IsNewCard(drawn));
		return battle;
	}

	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>Main's loop, as Main.Update runs it each frame, until the condition holds.</summary>
	internal static void Loop(Main main, System.Func<bool> condition)
	{
		for (int i = 0; i < 600 && !condition(); i++)
			main.Loop();
		Assert.True(condition(), "the condition was not met within 600 loops");
	}

	/// <summary>The end of an animation clip that AnimationHandler2 reports.</summary>
	internal static void AnimationEnd(AnimationHandler2 handler, string clip)
	{
		Raise(handler, "OnAnimationEnd", clip);
	}

	static void Raise(object target, string eventName, params object[] args)
	{
		((System.Delegate)target.GetType().GetField(eventName, Private).GetValue(target)).DynamicInvoke(args);
	}

	/// <summary>
	/// A coroutine of the game that begins with its wait, run through as the engine would resume it once its waits
	/// have passed (the frames have stopped, so the engine does not).
	/// </summary>
	internal static void RunThrough(object owner, string coroutine, params object[] args)
	{
		MethodInfo method = null;
		for (System.Type type = owner.GetType(); method == null; type = type.BaseType)
			method = type.GetMethod(coroutine, Private | BindingFlags.Public);
		IEnumerator routine = (IEnumerator)method.Invoke(owner, args);
		while (routine.MoveNext())
		{
		}
	}
}

/// <summary>
/// The Battle scene as the build holds it, the battle asset database under Resources, and the battle prefabs of the
/// shared asset database that the scene's views and controller instantiate.
/// </summary>
static class BattleScene
{
	public static void Register(HexMapId map)
	{
		// The panels: RBUIPanelsView's pop-ups (the yes/no one's buttons hold their label on their own object), the
		// attack screen, the HUD, the turn banner, the mulligan and versus panels.
		RAssetDatabase assets = MonoSingleton<RAssetDatabase>.Instance;
		BattlePanelDatabase panels = assets.battlePanelDatabase;
		panels.UIPanels = TestWorld.Prefab<RBUIPanelsView>(0);
		panels.modAnnouncePanel = TestWorld.Prefab<RBBattleModAnnouncePanel>(0);
		panels.damageAnnouncePanel = TestWorld.Prefab<RBBattleModAnnouncePanel>(0);
		panels.mapTutorialPopUpUIViewPrefab = TestWorld.Prefab<MapTutorialPopUpView>(3);
		// The tutorial's context message: its arrow's place and its pivot on each side, and its two buttons.
		MapTutorialPopUpContextMessageBox context = panels.mapTutorialPopUpUIViewPrefab.contextMessageBox;
		int sides = System.Enum.GetValues(typeof(PopUpArrowPosition)).Length;
		context.arrowPositions = Enumerable.Range(0, sides).Select(i => TestWorld.Child(context.gameObject, "Arrow" + i).transform).ToArray();
		context.pivotPositions = Enumerable.Range(0, sides).Select(i => TestWorld.Child(context.gameObject, "Pivot" + i).transform).ToArray();
		context.buttonPositions = Enumerable.Range(0, 2).Select(i =>
		{
			GameObject button = TestWorld.Child(context.gameObject, "Button" + i);
			TestWorld.AddButtonParts(button);
			return button.AddComponent<CustomUI.UIButton>();
		}).ToArray();
		panels.infoPopUpUIViewPrefab = TestWorld.Prefab<RBInfoAndErrorUIView>(1);
		panels.yesNoPopUpUIViewPrefab = TestWorld.Prefab<YesNoPopUpUIView>(1);
		panels.threeOptionPopUpUIViewPrefab = TestWorld.Prefab<ThreeOptionPopUpUIView>(0);
		panels.attackScreen = TestWorld.Prefab<RBAttackScreenView>(1);
		panels.attackScreenUIViewPrefab = TestWorld.Prefab<RBAttackScreenUIView>(1);
		panels.gameHUDView = TestWorld.Prefab<GameHUDView>(2);
		panels.turnOverlayMenuUIView = TestWorld.Prefab<TurnOverlayMenuUIView>(1);
		panels.turnOverlayMenuUIView.gameObject.AddComponent<Animator>();
		panels.turnOverlayMenuUIView.gameObject.AddComponent<AnimationHandler2>();
		panels.newCardMessageOverlayPrefab = TestWorld.Prefab<NewCardMessageOverlay>(2);
		panels.battleMulliganUIView = TestWorld.Prefab<RBBattleMulliganUIView>(1);
		panels.battleMulliganUIView.cardButtonList = new List<MulliganCardButton>();
		for (int i = 0; i < RBGameProperties.FirstTurnFreeCards; i++)
		{
			GameObject button = TestWorld.Child(panels.battleMulliganUIView.gameObject, "Card" + i);
			button.AddComponent<InteractableUIElement>();
			button.AddComponent<UnityEngine.UI.Button>();
			MulliganCardButton card = button.AddComponent<MulliganCardButton>();
			TestWorld.FillView(card, 2);
			panels.battleMulliganUIView.cardButtonList.Add(card);
		}
		panels.battleIntroVSUIViewPrefab = TestWorld.Prefab<RBBattleIntroVSUIView>(2);
		panels.battleIntroVSUIViewPrefab.leftRobot.augmentIconList = panels.battleIntroVSUIViewPrefab.rightRobot.augmentIconList = new AugmentIconUIView[0];
		GameObject animation = TestWorld.Child(panels.battleIntroVSUIViewPrefab.gameObject, "Intro");
		animation.AddComponent<Animator>();
		animation.AddComponent<AnimationHandler2>();
		UIPadButton help = panels.gameHUDView.helpMode.helpModeButton;
		help.button.image = help.GetComponent<UnityEngine.UI.Image>();

		// The battlefield and its robot slots: circuits, pedestal, augments, and the robots' battle and versus prefabs.
		BattleObjectDatabase objects = assets.battleObjectDatabase;
		objects.battlefield = TestWorld.Prefab<RBBattlefieldView>(2);
		objects.battlefield.robots.robotPositionList = new List<Transform> { TestWorld.Child(objects.battlefield.gameObject, "Left").transform, TestWorld.Child(objects.battlefield.gameObject, "Right").transform };
		Collider(objects.battlefield.fleeButtonInteractable);
		Collider(objects.battlefield.tauntButtonInteractable);
		objects.robotSlot = TestWorld.Prefab<RBRobotSlotView>(6);
		RBCircuitView circuits = objects.robotSlot.UI.circuitView;
		circuits.attackCircuit.topSlot = Slot<RBAttackCircuitLayoutSlotView>(circuits.attackCircuit);
		circuits.attackCircuit.bottomSlot = Slot<RBAttackCircuitLayoutSlotView>(circuits.attackCircuit);
		circuits.defenceCircuit.topSlot = Slot<RBDefenceCircuitLayoutSlotView>(circuits.defenceCircuit);
		circuits.defenceCircuit.bottomSlot = Slot<RBDefenceCircuitLayoutSlotView>(circuits.defenceCircuit);
		Outline(objects.robotSlot.pedestal);
		Complete(objects.robotSlot);
		RBRobotAugmentView augment = TestWorld.Prefab<RBRobotAugmentView>(1);
		Collider(augment);
		objects.robotSlot.UI.augmentHolder.augmentViewPrefab = augment.gameObject;
		assets.augmentViewDatabase = assets.gameObject.AddComponent<AugmentViewDatabase>();
		RBRobotView robot = TestWorld.Prefab<RBRobotView>(0);
		// The renderer with its puppet, animator and taunt speech.
		GameObject renderer = TestWorld.Child(robot.gameObject, "Renderer");
		renderer.AddComponent<Puppet2D_GlobalControl>();
		renderer.AddComponent<Animator>();
		renderer.AddComponent<RBRobotAnimator>();
		renderer.AddComponent<RBRobotTauntSpeech>();
		renderer.AddComponent<RBBattleRobotRenderer>();
		CharacterManager characters = MonoSingleton<CharacterManager>.Instance;
		var variants = (Dictionary<string, CharacterProperties>)typeof(CharacterManager).GetField("characterVariantsFullDictionary", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(characters);
		GameObject vs = EngineLoop.CreatePrefab("VsRobot");
		foreach (CharacterProperties character in characters.characters.Concat(variants.Values))
		{
			character.battlePrefab = robot;
			character.vsPrefab = vs;
		}

		// The battlefield's pools, the dock with its token slots and draw button, and the cursors.
		objects.robotHitExplosion = EngineLoop.CreatePrefab("RobotHitExplosion");
		objects.floatNumber = Number<FloatNumber, TMPro.TextMeshPro>();
		objects.floatNumber_UI = Number<FloatNumber, TMPro.TextMeshProUGUI>();
		objects.floatNumber_UI.GetComponent<FloatNumber>().isUI = true;
		objects.scaleNumber = Number<ScaleNumber, TMPro.TextMeshPro>();
		objects.dock = Dock();
		objects.dockLayoutActionCardSlotView = TestWorld.Prefab<DockLayoutSlotView>(0);
		Collider(objects.dockLayoutActionCardSlotView);
		objects.paidNewActionCardButton = TestWorld.Prefab<RBPaidNewActionCardButtonManager>(1);
		objects.cursor = TestWorld.Prefab<RBCursor>(1);
		// The cursor's slot drags what it holds.
		objects.cursor.slotView.gameObject.AddComponent<DragGameObject>();
		objects.gamePadCursor = TestWorld.Prefab<RBGamePadCursorView>(2).gameObject;
		// The robots' speech bubble (its text, its animation), and the effects, blank.
		GameObject speech = objects.battleSpeechBubble = EngineLoop.CreatePrefab("BattleSpeechBubble");
		speech.AddComponent<Animator>();
		speech.AddComponent<AnimationHandler2>();
		TestWorld.FillView(speech.AddComponent<SpeechBubble>(), 1);
		foreach (FieldInfo field in typeof(BattleObjectDatabase).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(objects) == null))
			field.SetValue(objects, EngineLoop.CreatePrefab(field.Name));

		// The battle asset database DatabaseLoader loads from Resources (the arenas, the tokens' views and flash),
		// and the map's battle location.
		GameObject database = EngineLoop.CreatePrefab("RBAssetDatabase");
		RBAssetDatabase battleAssets = database.AddComponent<RBAssetDatabase>();
		battleAssets.battleArenaDatabase = database.AddComponent<BattleArenaDatabase>();
		battleAssets.battleEffectDatabase = database.AddComponent<BattleEffectDatabase>();
		battleAssets.battleEffectDatabase.cardSpriteFlash = EngineLoop.CreatePrefab("CardSpriteFlash").AddComponent<SpriteFlashRenderer>();
		battleAssets.battleEffectDatabase.slotSpriteFlash = EngineLoop.CreatePrefab("SlotSpriteFlash").AddComponent<SpriteFlashRenderer>();
		battleAssets.cardViewDatabase = database.AddComponent<CardViewDatabase>();
		foreach (FieldInfo field in typeof(CardViewDatabase).GetFields().Where(f => typeof(RBCardView).IsAssignableFrom(f.FieldType)))
			field.SetValue(battleAssets.cardViewDatabase, CardView(field.FieldType));
		EngineLoop.RegisterResource("AssetDatabases/RBAssetDatabase", database);
		MapLocationProperties location = ScriptableObject.CreateInstance<MapLocationProperties>();
		location.location_Grass = location.location_Forest = location.location_Mountain = location.location_Sea = location.location_Bridge = TestWorld.Prefab<RBArenaView>(0).gameObject;
		location.attackScreenFX = TestWorld.Prefab<RBAttackScreenFX>(0).gameObject;
		EngineLoop.RegisterResource("BattleLocationProperties/" + map + "LocationProperties", location);

		// The scene with its pad feedback, built inactive and woken at once as a load wakes it; the debug overlay is off.
		EngineLoop.RegisterScene(GameStateId.Battle, () =>
		{
			GameObject go = new GameObject("RBScene");
			go.SetActive(false);
			RBScene scene = go.AddComponent<RBScene>();
			T17Battle.AddPadFeedback(go);
			scene.view = go.AddComponent<RBViewManager>();
			scene.view.debugView = go.AddComponent<RBDebugView>();
			scene.view.debugView.enabled = false;
			scene.view.view = TestWorld.Child(go, "View").AddComponent<RBStandardView>();
			scene.view.view.camerasManager = TestWorld.Child(go, "Cameras").AddComponent<RBCamerasManager>();
			TestWorld.FillView(scene.view.view.camerasManager, 1);
			scene.view.view.camerasManager.battleCamera.gameObject.tag = "MainCamera";
			go.SetActive(true);
		});
	}

	/// <summary>A circuit's slot with its renderer's fuel fill (the layout's slot fields are of the abstract slot type).</summary>
	static T Slot<T>(RBCircuitLayoutView circuit) where T : RBCircuitLayoutSlotView
	{
		T slot = TestWorld.Child(circuit.gameObject, typeof(T).Name).AddComponent<T>();
		TestWorld.FillView(slot, 1);
		TestWorld.FillView(slot.renderer, 1);
		return slot;
	}

	/// <summary>The dock: its energy wheel, the end-turn button and the turn tags.</summary>
	static RBDockView Dock()
	{
		RBDockView dock = TestWorld.Prefab<RBDockView>(2);
		dock.gameObject.AddComponent<Animator>();
		GameObject fill = TestWorld.Child(dock.energyWheel.gameObject, "Fill");
		fill.AddComponent<EnergyWheelEnergyFillRenderer>();
		TestWorld.Child(dock.energyWheel.gameObject, "Energy").AddComponent<TMPro.TextMeshPro>();
		Collider(dock.energyWheel);
		Collider(dock.p1TurnTag);
		Collider(dock.p2TurnTag);
		dock.p1CrownImage.gameObject.AddComponent<SpriteRenderer>();
		dock.p2CrownImage.gameObject.AddComponent<SpriteRenderer>();
		Animators(dock, typeof(EndTurnButtonManager));
		return dock;
	}

	/// <summary>A number the battle pools: its animator and its label.</summary>
	static GameObject Number<T, L>() where T : Component where L : Component
	{
		GameObject number = EngineLoop.CreatePrefab(typeof(T).Name);
		number.AddComponent<Animator>();
		number.AddComponent<T>();
		TestWorld.Child(number, "Label").AddComponent<L>();
		return number;
	}

	/// <summary>A token's view: its front and back, its fuel cell slot, its outline.</summary>
	static RBCardView CardView(System.Type type)
	{
		RBCardView view = (RBCardView)EngineLoop.CreatePrefab(type.Name).AddComponent(type);
		TestWorld.FillView(view, 1);
		view.cardFront.AddComponent<SpriteRenderer>();
		if (view is RBFuelActionCardView)
			Collider(TestWorld.Child(view.gameObject, "FuelCell").AddComponent<ActionCardFuelCellSlotView>());
		Outline(view);
		Complete(view);
		return view;
	}

	/// <summary>
	/// The parts of the circuit views in a prefab that their own objects hold: each slot's stealth animator, each fuel
	/// fill's cells, each circuit value's text, each lock's animation handler, and the animators. The slots' filled
	/// bursts are left out: on Awake a slot with one starts the platform, whose licence check would stop the frames
	/// before the battle begins.
	/// </summary>
	static void Complete(Component prefab)
	{
		foreach (RBCircuitLayoutSlotView slot in prefab.GetComponentsInChildren<RBCircuitLayoutSlotView>(true))
			slot.slotFilledEmitter = null;
		foreach (RBCircuitLayoutSlotViewRenderer slot in prefab.GetComponentsInChildren<RBCircuitLayoutSlotViewRenderer>(true))
			TestWorld.FillView(slot.gameObject.AddComponent<RBCircuitLayourSlotStealthAnimator>(), 1);
		foreach (RBSlotFuelFillRenderer fill in prefab.GetComponentsInChildren<RBSlotFuelFillRenderer>(true))
			fill.spriteRendererList = new SpriteRenderer[0];
		foreach (RBCircuitValueRenderer value in prefab.GetComponentsInChildren<RBCircuitValueRenderer>(true))
			TestWorld.Child(value.gameObject, "Value").AddComponent<TMPro.TextMeshPro>();
		foreach (RBCircuitSlotLockAnimator lockAnimator in prefab.GetComponentsInChildren<RBCircuitSlotLockAnimator>(true))
			lockAnimator.gameObject.AddComponent<AnimationHandler2>();
		Animators(prefab, typeof(RBRobotPedestal), typeof(RBSlotFuelFillRenderer), typeof(RBCircuitValueRenderer), typeof(RBCircuitSlotLockAnimator));
	}

	/// <summary>The animator on each view of these types in the prefab.</summary>
	static void Animators(Component prefab, params System.Type[] types)
	{
		foreach (Component view in prefab.GetComponentsInChildren<Component>(true).Where(c => types.Contains(c.GetType())).ToArray())
			if (view.GetComponent<Animator>() == null)
				view.gameObject.AddComponent<Animator>();
	}

	/// <summary>The outline child of a view the cursor highlights, with a preset for each outline name.</summary>
	static void Outline(Component view)
	{
		GameObject outline = TestWorld.Child(view.gameObject, "Outline");
		outline.AddComponent<SpriteRenderer>();
		OutlinePresetSet presets = ScriptableObject.CreateInstance<OutlinePresetSet>();
		presets.outlines = typeof(OutlinePresetName).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Select(f => new OutlinePresetSetItem { Key = (string)f.GetValue(null), Value = ScriptableObject.CreateInstance<OutlinePreset>() }).ToArray();
		outline.AddComponent<OutlineRenderer>().outlinePresetSet = presets;
	}

	/// <summary>The collider child through which the cursor finds an interactable.</summary>
	static void Collider(Component interactable)
	{
		GameObject collider = TestWorld.Child(interactable.gameObject, "Collider");
		collider.AddComponent<CardGame.CollisionProxy>();
	}
}
