using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 4, 12 and 16: the decks RBModel builds for each robot, and drawing from them.</summary>
public class DeckTests
{
	static List<RBCardType> Sorted(IEnumerable<RBCardType> cards)
	{
		return cards.OrderBy(c => c).ToList();
	}

	[Theory]
	[InlineData(Main.DifficultyLevel.Normal, 3)]
	[InlineData(Main.DifficultyLevel.Hard, 3)]
	[InlineData(Main.DifficultyLevel.Normal, 9)]
	public void TournamentBattleDecksFollowDifficultyAndBattleIndex(Main.DifficultyLevel difficulty, int battleIndex)
	{
		Main main = T17Battle.StartTournament(1);
		GameSaveManager.StoreIntValue(GameSaveDataId.difficultyLevel, (int)difficulty);
		main.currentBattleIndex = battleIndex;
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Sentry, 6, true));
		RBRobot user = model.p1Robot, ai = model.p2Robot;

		List<RBCardType> userDeck, aiDeck, aiFuel;
		if (battleIndex >= RBPoolDeckDatabase.cardDeckList.Count)
		{
			// Past the battle lists: the full deck, and the tournament's simple deck for its AI.
			userDeck = RBPoolDeckDatabase.startGameDeckCardList_All;
			aiDeck = RBPoolDeckDatabase.startGameDeckCardList_AI_Simple;
			aiFuel = RBPoolDeckDatabase.DefaultFuelCardList;
		}
		else if (difficulty == Main.DifficultyLevel.Hard)
		{
			userDeck = aiDeck = RBPoolDeckDatabase.cardDeckList[battleIndex * 2];
			aiFuel = RBPoolDeckDatabase.AIFuelCardList_L2;
		}
		else
		{
			userDeck = aiDeck = RBPoolDeckDatabase.cardDeckList[battleIndex];
			aiFuel = RBPoolDeckDatabase.DefaultFuelCardList;
		}
		Assert.Equal(Sorted(userDeck), Sorted(user.actionDeck.actionCardDrawDeck.cardPool));
		Assert.Equal(Sorted(aiDeck), Sorted(ai.actionDeck.actionCardDrawDeck.cardPool));
		Assert.Equal(Sorted(aiFuel), Sorted(ai.actionDeck.fuelCardDrawDeck.cardPool));
		Assert.Equal(Sorted(RBPoolDeckDatabase.DefaultFuelCardList), Sorted(user.actionDeck.fuelCardDrawDeck.cardPool));
		Assert.IsType<RBHumanUserController>(user.Controller);
		Assert.IsType<RBAIPlayerController>(ai.Controller);
		Assert.Same(user, model.turnManager.currentRound.CurrentTurnOwner);
	}

	[Fact]
	public void QuickBattleDecksDropCashAndTakeTheAIFuelFromTheQuickBattle()
	{
		Main main = T17Battle.Start();
		QuickBattleData data = QuickBattleDatabase.RetrieveQuickBattleDataByIndex(2);
		T17Battle.SetQuickBattle(main, data);
		main.currentBattleIndex = 9;
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, data.userRobotHealth, false), T17Battle.User(data.aiRobotId, data.aiRobotHealth, true));

		Assert.Equal(Sorted(RBPoolDeckDatabase.startGameDeckCardList_All.Where(c => c != RBCardType.Cash)), Sorted(model.p1Robot.actionDeck.actionCardDrawDeck.cardPool));
		Assert.Equal(Sorted(RBPoolDeckDatabase.startGameDeckCardList_AI_All), Sorted(model.p2Robot.actionDeck.actionCardDrawDeck.cardPool));
		// Quick battle 3's AI draws its fuel from level 4.
		Assert.Equal(Sorted(RBPoolDeckDatabase.AIFuelCardList_L4), Sorted(model.p2Robot.actionDeck.fuelCardDrawDeck.cardPool));
	}

	[Fact]
	public void TutorialBattleLetsTheScriptedEnemyMoveFirstWithTheFirstDeck()
	{
		Main main = T17Battle.Start();
		main.currentGameMode = GameMode.Tutorial;
		main.useTutorial = true;
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(0));
		main.currentBattleIndex = 0;
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 15, false), T17Battle.User(CharacterId.Sentry, 3, true));

		Assert.IsType<RBTutorialPlayerController>(model.p2Robot.Controller);
		Assert.Same(model.p2Robot, model.turnManager.currentRound.CurrentTurnOwner);
		Assert.Equal(Sorted(RBPoolDeckDatabase.startGameDeckCardList_Hack), Sorted(model.p1Robot.actionDeck.actionCardDrawDeck.cardPool));
		// The AI cannot attack before battle 3, so the player gets the easy fuel cells 3 to 5.
		Assert.Equal(Sorted(RBPoolDeckDatabase.UserFuelCardList_Easy), Sorted(model.p1Robot.actionDeck.fuelCardDrawDeck.cardPool));
	}

	[Fact]
	public void DrawsEmptyThePoolBeforeRefillingItAndFuelEveryFuelCard()
	{
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 0;
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Sentry, 6, true));
		RBActionDeck deck = model.p1Robot.actionDeck;
		List<RBCardType> pool = deck.actionCardDrawDeck.cardPool;

		List<RBActionCard> drawn = new List<RBActionCard>();
		for (int i = 0; i < pool.Count; i++)
			drawn.Add(deck.Draw());
		Assert.Equal(Sorted(pool), Sorted(drawn.Select(c => c.cardType)));
		Assert.Empty(deck.actionCardDrawDeck.cards);
		foreach (RBActionCard card in drawn)
		{
			Assert.True(card.IsFuelActionCard());
			Assert.Contains(card.FuelValue, new[] { 3, 4, 5 });
		}

		deck.Draw();
		Assert.Equal(pool.Count - 1, deck.actionCardDrawDeck.cards.Count);

		// Until the help message is seen, a turn's draw is always an upgrade card.
		for (int i = 0; i < 20; i++)
			Assert.True(deck.DrawForTurnStart().IsUpgradeCard());

		// A hack drawn first goes back into the pile, and the upgrade kept leaves it.
		RBCardType upgrade = pool.First(t => t != RBCardType.Hack);
		for (int i = 0; i < 10; i++)
		{
			deck.actionCardDrawDeck.cards = new List<RBCardType> { RBCardType.Hack, upgrade };
			Assert.Equal(upgrade, deck.DrawForTurnStart().cardType);
			Assert.Equal(RBCardType.Hack, Assert.Single(deck.actionCardDrawDeck.cards));
		}
	}
}

/// <summary>What the battle scene holds for its model, built as the program builds it.</summary>
static class T17Battle
{
	public static Main Start(int seed = 1)
	{
		Main main = TestWorld.StartBehindLicenceCheck(seed);
		// The title states set the mode.
		main.useTutorial = false;
		TestWorld.CreateCharacterManager();
		TestWorld.CreateAssetDatabase();
		GameObject feedback = new GameObject("BattlePadFeedback");
		feedback.SetActive(false);
		AddPadFeedback(feedback);
		feedback.SetActive(true);
		return main;
	}

	/// <summary>The battle scene's rumble and pad-colour settings for charged circuits, on an inactive object.</summary>
	public static void AddPadFeedback(GameObject go)
	{
		BattleVibrationDatabase vibration = go.AddComponent<BattleVibrationDatabase>();
		vibration.attackCharged = new PadVibrationSettings { LeftVibrationSettings = new PadIndividualVibrationSettings() };
		vibration.defenceCharged = new PadVibrationSettings { LeftVibrationSettings = new PadIndividualVibrationSettings() };
		BattlePadColourDatabase colour = go.AddComponent<BattlePadColourDatabase>();
		colour.attackCharged = new PadColourOverTime { Colours = new Gradient(), Duration = 1f };
		colour.defenceCharged = new PadColourOverTime { Colours = new Gradient(), Duration = 1f };
	}

	public static Main StartTournament(int tournamentIndex)
	{
		Main main = Start();
		main.currentGameMode = GameMode.Tournament;
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(tournamentIndex));
		return main;
	}

	public static void SetQuickBattle(Main main, QuickBattleData data)
	{
		main.currentGameMode = GameMode.QuickBattle;
		main.currentQuickBattleData = data;
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));
	}

	public static RUser User(string robotId, int health, bool isAI)
	{
		CharacterProperties character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotId);
		return RUser.CreateUser(isAI ? "Enemy" : "Player", robotId, character, health, AxCoord.zero, 0, 0, isAI);
	}

	/// <summary>The battle config RMModel.StartBattle gives, then the model RBScene.Init builds on it.</summary>
	public static RBModel CreateBattle(Main main, RUser first, RUser second)
	{
		BattleConfig config = new BattleConfig();
		config.userList.Add(first);
		config.userList.Add(second);
		config.turnOrder.Add(first);
		config.turnOrder.Add(second);
		config.mapId = HexMapId.Jungle;
		config.location = LocationType.Forest;
		main.game.battleConfig = config;
		return CreateModel(main);
	}

	/// <summary>RBScene.Init's model part. The robot views set each robot's viewTransform.</summary>
	public static RBModel CreateModel(Main main)
	{
		RBScene scene = new GameObject("Battle").AddComponent<RBScene>();
		scene.game = main.game;
		scene.model = new RBModel();
		scene.model.Init(scene);
		foreach (RBRobot robot in scene.model.playerManager.Players)
			robot.viewTransform = new GameObject(robot.Name).transform;
		return scene.model;
	}

	/// <summary>
	/// The next turn as RBStartTurnState starts it and RBPlayState plays it, without their view work:
	/// the turn started, the robot's turn energy, the play state current and the moves rebuilt. The
	/// hand is dealt and the energy set as the turn's draws and moves would leave them.
	/// </summary>
	public static RBPlayerController Play(RBModel model, int energy, params RBActionCard[] hand)
	{
		model.turnManager.currentRound.StartNewTurn();
		RBRobot robot = model.CurrentTurnRobot;
		RBSlotManager.UpdateVisibility(robot, (RBRobot)model.turnManager.currentRound.NextTurnOwner);
		robot.StartRobotTurn();
		typeof(StateMachine<RBModel>).GetProperty("currentState").SetValue(model.StateMachine, model.StateMachine.GetState("RBPlayState"));
		foreach (RBActionCard card in hand)
			robot.Controller.AddActionCardToHand(card, 0);
		robot.Energy = energy;
		robot.Controller.moveManager.RebuildMoves();
		return robot.Controller;
	}

	public static RBActionCard Card(RBCardType type, int fuel = 0)
	{
		return RBCardFactory.RetrieveCardByCardTypeAndFuel(type, fuel);
	}

	public static void Fill(RBCircuitLayoutSlot slot, int fuel)
	{
		slot.FillWith(new RBUpgradeEitherCard(new RBFuelCard(fuel)));
	}
}
