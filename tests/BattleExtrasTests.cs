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
	public void TheTitlesTutorialButtonBuildsFranklinAgainstASentryThatMovesFirst()
	{
		Main main = T17Battle.Start();
		CreateLoadingScreen();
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

		// The battle it loads: the scripted enemy plays first.
		RBModel model = T17Battle.CreateModel(main);
		Assert.IsType<RBTutorialPlayerController>(model.p2Robot.Controller);
		Assert.Same(model.p2Robot, model.turnManager.currentRound.CurrentTurnOwner);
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
