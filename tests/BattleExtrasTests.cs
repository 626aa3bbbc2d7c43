using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 16's direct tutorial battle and its ending, and job 29's mulligan: through the title and
/// battle states, with the panel prefabs these states instantiate built as components.
/// </summary>
public class BattleExtrasTests
{
	[Fact]
	public void TheTitlesTutorialButtonBuildsFranklinAgainstASentryThatMovesFirstThenLeavesOnlyTheEndTurnAfterAnUpgrade()
	{
		Main main = SceneRoute.StartMain();
		BattleScene.Register(HexMapId.Tutorial);
		main.isMultiplayer = main.isOnline = main.isFriendBattle = true;

		TitleModel(main).stateMachine.ChangeState("RT1PLocalTutorialState");

		BattleConfig config = main.game.battleConfig;
		RUser player = config.userList[0], enemy = config.userList[1];
		Assert.Equal(new[] { CharacterId.Franklin, CharacterId.Sentry }, config.userList.Select(u => u.Robot.Character.robotId));
		Assert.False(player.IsAI);
		Assert.Equal(15, player.Robot.Health);
		Assert.True(enemy.IsAI);
		Assert.Equal(3, enemy.Robot.Health);
		Assert.Equal(new[] { enemy, player }, config.turnOrder);
		Assert.Equal(HexMapId.Tutorial, config.mapId);
		Assert.Equal(GameMode.Tutorial, main.currentGameMode);
		Assert.True(main.useTutorial);
		Assert.False(main.isMultiplayer || main.isOnline || main.isFriendBattle);
		Assert.True(main.currentTournament.tournamentData.IsTutorial);
		Assert.Equal(MenuId.TitleMenu, main.game.TitleMenuState.startFromMenuId);

		// The Battle scene it loads, with its scripted turns; the versus panel starts the platform, whose licence
		// check stops the frames, so Main's loop goes on by hand. The tutorial skips the mulligan.
		TestWorld.RunUntil(() => EngineLoop.hasQuit);
		RBattleState battle = (RBattleState)main.game.StateMachine.currentState;
		RBModel model = battle.scene.model;
		RBRobot human = model.p1Robot, ai = model.p2Robot;
		RBBattleIntroVSUIView versus = ((RBVSState)model.StateMachine.GetState("RBVSState")).battleIntroVSUIView;
		BattleSceneTests.AnimationEnd(versus.GetComponentInChildren<AnimationHandler2>(), "Outro");
		BattleSceneTests.Loop(main, () => model.StateMachine.currentState is RBStartTurnState);

		// The scripted enemy plays first: three draws and an upgrade of its attack, each move after the script's
		// wait (and the upgrade's token carried to its slot), then its turn ends.
		Assert.IsType<RBTutorialPlayerController>(ai.Controller);
		Assert.Same(ai, model.CurrentTurnRobot);
		ai.StartRobotTurn();
		BattleSceneTests.Loop(main, () => model.StateMachine.currentState is RBPlayState);
		object carrier = typeof(RBTutorialPlayerController).GetField("aiMoveExecuter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ai.Controller);
		for (int move = 0; move < 5; move++)
		{
			BattleSceneTests.RunThrough(ai.Controller, "ExecuteNextMoveCR");
			BattleSceneTests.RunThrough(carrier, "UpdateMove");
		}
		Assert.True(ai.attackCircuit.topSlot.Filled);
		Assert.Equal("RBPassDeviceState", model.StateMachine.currentState.StateId);
		BattleSceneTests.RunThrough(model.StateMachine.currentState, "CheckForTurnPenalty");
		BattleSceneTests.RunThrough(model.StateMachine.currentState, "EndTurnAnimation");
		BattleSceneTests.Loop(main, () => model.StateMachine.currentState is RBStartTurnState);
		human.StartRobotTurn();
		BattleSceneTests.Loop(main, () => model.StateMachine.currentState is RBPlayState);

		// The player's first scripted turn, after its wait: the new token's message, closed; the ready message and
		// the two energy messages, read through.
		object tutorial = typeof(RBScene).GetField("tutorial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(battle.scene);
		BattleSceneTests.RunThrough(tutorial, "InitCurrentTurn");
		NewCardMessageOverlay message = UnityEngine.Object.FindObjectsOfType<NewCardMessageOverlay>().Single(m => m.gameObject.activeSelf);
		Assert.Equal(DatabaseTests.Text("rb_new_card_upgradeAttack_title").ToUpper(), message.titleLabel.text);
		message.closeButton.onButtonClick();
		BattleSceneTests.RunThrough(message, "UpdateOutro");
		MapTutorialPopUpView popUp = battle.scene.view.view.uiPanels.tutorialPopUpView;
		popUp.mainMessageBox.button.onButtonClick();
		BattleSceneTests.AnimationEnd(popUp.mainMessageBox.animatorHandler, "Outro");
		MapTutorialPopUpContextMessageBox context = popUp.contextMessageBox;
		for (int page = 0; page < 2; page++)
			context.buttonPositions.Single(b => b.gameObject.activeSelf).onButtonClick();
		BattleSceneTests.AnimationEnd(context.animatorHandler, "Outro");
		Assert.All(human.Controller.moveManager.moves, m => Assert.IsType<RBUpgradeCardMove>(m));

		// The player picks up an attack token and drops it on the attack circuit; the message of the energy it used,
		// read, leaves ending the turn as the only move: another token dropped finds no move.
		RBCardView token = battle.scene.view.view.dock.cards.actionCards.RetrieveHighestFueldCardByType<RBUpgradeAttackCardView>();
		battle.scene.controller.cursor.slotView.FillSlot(token);
		human.Controller.moveManager.ExecuteMove(RBMoveManager.RetrieveValidUpgradeMove(human.Controller, human.attackCircuit.bottomSlot, (RBUpgradeCard)token.Card, true));
		Assert.True(human.attackCircuit.bottomSlot.Filled);
		Assert.Equal(DatabaseTests.Text("rb_tutorial_1_1_energy").Replace("#energy", "1").ToUpper(), context.messageLabel.text);
		context.buttonPositions.Single(b => b.gameObject.activeSelf).onButtonClick();
		BattleSceneTests.AnimationEnd(context.animatorHandler, "Outro");
		Assert.IsType<RBEndTurnMove>(human.Controller.moveManager.moves.Single());
		RBUpgradeCard another = (RBUpgradeCard)human.hand.RetrieveCardByType(RBCardType.UpgradeAttack);
		Assert.Null(RBMoveManager.RetrieveValidUpgradeMove(human.Controller, human.attackCircuit.topSlot, another, false));
	}

	[Fact]
	public void FinishingTheTutorialUnlocksQuickBattleAndQuittingItOpensTheFirstTournament()
	{
		Main main = T17Battle.Start();
		CreateLoadingScreen();
		CreateUnlockedPopUp();
		main.currentGameMode = GameMode.Tutorial;
		main.useTutorial = true;
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(0));
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 15, false), T17Battle.User(CharacterId.Sentry, 3, true));
		model.p1Robot.robot.Health = 4;

		// The first of the two tutorial battles: the next one is loaded with both robots reset.
		model.StateMachine.ChangeState("RBTutorialModeResultsState");
		Assert.Equal(1, main.currentTournament.battleIndex);
		Assert.Equal(15, model.p1Robot.robot.Health);
		Assert.False(GameSaveManager.RetrieveBoolValue(GameSaveDataId.isQuickBattleModeUnlocked));

		// After the second: quick battle is unlocked, once, with its pop-up.
		model.StateMachine.ChangeState("RBTutorialModeResultsState");
		Assert.Equal("RBTutorialCheckUnlockState", model.StateMachine.currentState.StateId);
		Assert.True(GameSaveManager.RetrieveBoolValue(GameSaveDataId.isQuickBattleModeUnlocked));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<UnlockedUIView>());

		// Quitting to the title from the tutorial opens tournament 1, and never lowers the index.
		NetworkManager network = new GameObject("NetworkManager").AddComponent<NetworkManager>();
		typeof(Main).GetProperty("networkManager").SetValue(main, network);
		object play = model.StateMachine.GetState("RBPlayState");
		Action quit = () => typeof(RBPlayState).GetMethod("OnYesButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(play, null);
		quit();
		Assert.Equal(1, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 3);
		quit();
		Assert.Equal(3, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 0);
		quit();
		Assert.Equal(0, GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex));
	}

	[Fact]
	public void MulliganDealsOpeningTokensWithoutUnseenCardsAndReplacesTheMarkedOnes()
	{
		// Battle 1 of tournament 1: six upgrades and three hacks; on a new save the hack is unseen.
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 0;
		CreateMulliganPanel();
		// The AI attacked on the map, so it is first and its tokens are dealt at once.
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Sentry, 6, true), T17Battle.User(CharacterId.Franklin, 10, false));
		RBRobot ai = model.p1Robot, human = model.p2Robot;
		model.StateMachine.ChangeState("RBMulliganState");

		List<RBActionCard> aiHand = ai.hand.actionCards.Cards.ToList();
		Assert.Equal(RBGameProperties.FirstTurnFreeCards, aiHand.Count);
		Assert.DoesNotContain(aiHand, c => RBCardFactory.IsNewCard(c.cardId));
		// The unseen hacks drawn on the way go back into the pile; the tokens dealt leave it.
		List<RBCardType> pile = ai.actionDeck.actionCardDrawDeck.cardPool.ToList();
		aiHand.ForEach(c => pile.Remove(c.cardType));
		Assert.Equal(pile.OrderBy(t => t), ai.actionDeck.actionCardDrawDeck.cards.OrderBy(t => t));

		// The player chooses on the panel: the first token is marked and replaced.
		RBBattleMulliganUIView panel = UnityEngine.Object.FindObjectOfType<RBBattleMulliganUIView>();
		List<RBActionCard> offered = panel.cardButtonList.Select(b => b.actionCard).ToList();
		Assert.Equal(RBGameProperties.FirstTurnFreeCards, offered.Count);
		Assert.DoesNotContain(offered, c => RBCardFactory.IsNewCard(c.cardId));
		Invoke(panel.cardButtonList[0], "OnMulliganCardButtonClick");
		Invoke(panel, "OnCloseButtonClick");
		TestWorld.RunUntil(() => human.hand.actionCards.Count == offered.Count, 600);

		List<RBActionCard> hand = human.hand.actionCards.Cards.ToList();
		Assert.NotSame(offered[0], hand[0]);
		Assert.False(RBCardFactory.IsNewCard(hand[0].cardId));
		Assert.Equal(offered.Skip(1), hand.Skip(1));
		TestWorld.RunUntil(() => model.StateMachine.currentState.StateId == "RBStartTurnState", 120);
	}

	static void Invoke(object target, string method)
	{
		target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
	}

	/// <summary>The title scene's model and its states (RTModel.Init without its first state, whose views are not built).</summary>
	static RTModel TitleModel(Main main)
	{
		RTScene scene = new GameObject("RTScene").AddComponent<RTScene>();
		scene.game = main.game;
		scene.model = new RTModel();
		typeof(RTModel).GetProperty("scene").SetValue(scene.model, scene);
		typeof(RTModel).GetMethod("CreateStateMachine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene.model, null);
		return scene.model;
	}

	/// <summary>The loading screen prefab Game.LoadScene instantiates, as the battle panel database holds it.</summary>
	internal static void CreateLoadingScreen()
	{
		GameObject prefab = EngineLoop.CreatePrefab("LoadingMenu");
		prefab.AddComponent<RectTransform>();
		prefab.AddComponent<Canvas>();
		RLoadingUIView view = prefab.AddComponent<RLoadingUIView>();
		view.canvasGroup = prefab.AddComponent<CanvasGroup>();
		TestWorld.FillView(view, 3);
		MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView = view;
	}

	static void CreateUnlockedPopUp()
	{
		GameObject prefab = EngineLoop.CreatePrefab("UnlockedUIView");
		UnlockedUIView view = prefab.AddComponent<UnlockedUIView>();
		TestWorld.FillView(view, 2);
		RAssetDatabase assets = MonoSingleton<RAssetDatabase>.Instance;
		assets.panelDatabase = assets.gameObject.AddComponent<RPanelDatabase>();
		assets.panelDatabase.unlockedUIView = view;
	}

	/// <summary>The mulligan panel: three card buttons and the done button.</summary>
	static void CreateMulliganPanel()
	{
		GameObject prefab = EngineLoop.CreatePrefab("BattleMulligan");
		RBBattleMulliganUIView view = prefab.AddComponent<RBBattleMulliganUIView>();
		view.cardButtonList = new List<MulliganCardButton>();
		for (int i = 0; i < RBGameProperties.FirstTurnFreeCards; i++)
		{
			GameObject button = TestWorld.Child(prefab, "Card" + i);
			button.AddComponent<InteractableUIElement>();
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			MulliganCardButton card = button.AddComponent<MulliganCardButton>();
			TestWorld.FillView(card, 2);
			view.cardButtonList.Add(card);
		}
		TestWorld.FillView(view, 3);
		MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.battleMulliganUIView = view;
	}


}
