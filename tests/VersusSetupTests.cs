/*
 * Covers quick battle set-up, local versus, moves sent over the network, and ranked stars.
 * TitleState builds a bare title model so that a title state's private loader can be invoked by
 * reflection without building its menus. CreateLoadingScreen supplies the prefab that
 * Game.LoadScene instantiates. The battle tests take Main, users and models from T17Battle; the
 * network test round-trips each move kind through serialisation and then plays one; the rank test
 * drives RankManager and reads the stars it stores in the save.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12 to 15: quick battle and versus set-up, moves over the network, and ranked stars.</summary>
public class VersusSetupTests
{
	/// <summary>A title state on the title scene's model; its menus are views the test does not build.</summary>
	static T TitleState<T>(Main main) where T : StateRTModel, new()
	{
		// The state reaches the running game through the scene, so the scene is given main.game.
		RTScene scene = new GameObject("TitleMenu").AddComponent<RTScene>();
		scene.game = main.game;
		RTModel model = new RTModel();
		typeof(RTModel).GetProperty("scene").SetValue(model, scene);
		T state = new T();
		// The machine starts on an empty state; AddState only registers the state, so nothing is
		// entered.
		new StateMachineRTModel(model, new RTEmptyState()).AddState(state);
		return state;
	}

	/// <summary>The loading screen prefab Game.LoadScene instantiates, as the battle panel database holds it.</summary>
	static void CreateLoadingScreen()
	{
		// Only the parts the loading view reads are built, and several of its fields share one
		// component or object.
		GameObject prefab = EngineLoop.CreatePrefab("LoadingMenu");
		RLoadingUIView view = prefab.AddComponent<RLoadingUIView>();
		view.canvasGroup = prefab.AddComponent<CanvasGroup>();
		view.loadingTitle = prefab.AddComponent<TextMeshProUGUI>();
		GameObject skip = new GameObject("Skip");
		skip.transform.SetParent(prefab.transform);
		view.skipButton = skip.AddComponent<CustomUI.UIButton>();
		skip.AddComponent<TextMeshProUGUI>();
		skip.AddComponent<UiTextButton>();
		GameObject info = new GameObject("CardInfo");
		info.transform.SetParent(prefab.transform);
		view.cardInfo = info.AddComponent<RLoadingUI_CardInfo>();
		// A single text component serves as the card's title, message and hint.
		view.cardInfo.cardTitle = view.cardInfo.cardMessage = view.cardInfo.hintLabel = info.AddComponent<TextMeshProUGUI>();
		RBInfoUICardView card = view.cardInfo.cardView = info.AddComponent<RBInfoUICardView>();
		card.cardImage = info.AddComponent<Image>();
		// One child object stands for the multiplier tag, fuel slot and energy parts.
		card.multiplierTag = card.fuelSlot = card.energy = new GameObject("Parts");
		card.multiplierTag.transform.SetParent(prefab.transform);
		card.multiplierLabel = card.energyLabel = view.loadingTitle;
		// An empty array, so there are no fuel cells to fill.
		card.fuelCellList = new GameObject[0];
		MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView = view;
	}

	[Fact]
	public void QuickBattleLoadingBuildsTheBattleConfig()
	{
		Main main = T17Battle.Start();
		CreateLoadingScreen();
		// Quick battle 2, which the assertions below tie to the Jungle map and to tournament index
		// 1.
		QuickBattleData data = QuickBattleDatabase.RetrieveQuickBattleDataByIndex(2);
		main.currentGameMode = GameMode.QuickBattle;
		main.currentQuickBattleData = data;
		RT1PLocalSelectQuickBattleRobotState state = TitleState<RT1PLocalSelectQuickBattleRobotState>(main);
		state.quickBattleData = data;

		// The private loader runs with the player's chosen robot, filling main.game.battleConfig.
		typeof(RT1PLocalSelectQuickBattleRobotState).GetMethod("LoadQuickBattle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(state, new object[] { CharacterId.Franklin });

		BattleConfig config = main.game.battleConfig;
		RUser user = config.userList[0], ai = config.userList[1];
		// Two users, and the player takes the first turn.
		Assert.Equal(new[] { user, ai }, config.turnOrder);
		Assert.False(user.IsAI);
		Assert.Equal(CharacterId.Franklin, user.Robot.Character.robotId);
		Assert.Equal(data.userRobotHealth, user.Robot.Health);
		Assert.True(ai.IsAI);
		Assert.Equal(data.aiRobotId, ai.Robot.Character.robotId);
		Assert.Equal(data.aiRobotHealth, ai.Robot.Health);
		Assert.Equal(HexMapId.Jungle, config.mapId);
		Assert.Equal(data.numAugments, user.Robot.augmentManager.NumEquippedAugments);
		// The player equips exactly the quick battle's number of augments, the AI at most that
		// many.
		Assert.True(ai.Robot.augmentManager.NumEquippedAugments <= data.numAugments);
		Assert.Equal(1, main.currentTournament.tournamentData.index);
		// The title state is told to reopen on the quick battle menu once the battle is over.
		Assert.Equal(MenuId.QuickBattleSelectMenu, ((RTitleMenuState)main.game.StateMachine.GetState("RTitleMenuState")).startFromMenuId);

		// The battle it loads: the quick battle's AI at its level and health.
		RBModel model = T17Battle.CreateModel(main);
		// The battle built from this config gives the second robot an AI controller with the quick
		// battle's health.
		Assert.IsType<RBAIPlayerController>(model.p2Robot.Controller);
		Assert.Equal(data.aiRobotHealth, model.p2Robot.robot.Health);
	}

	[Fact]
	public void LocalVersusBuildsTwoHumansWhoPassOneDevice()
	{
		Main main = T17Battle.StartTournament(1);
		main.isMultiplayer = true;
		main.isOnline = false;
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 20, false), T17Battle.User(CharacterId.Bobo, 20, false));

		// In offline multiplayer both robots get human controllers, on input indexes P1 and P2.
		Assert.IsType<RBHumanUserController>(model.p1Robot.Controller);
		Assert.IsType<RBHumanUserController>(model.p2Robot.Controller);
		Assert.Equal(InputIndex.P1, model.p1Robot.inputController.GetInputIndex());
		Assert.Equal(InputIndex.P2, model.p2Robot.inputController.GetInputIndex());
		Assert.True(model.p1Robot.isDockTimed && model.p2Robot.isDockTimed);
		// Keyboard and mouse: one device for both players.
		Assert.True(model.HasToPassDevice);
		// Passing the device is needed only when the game is both multiplayer and offline: going
		// online, or leaving multiplayer, turns it off.
		main.isOnline = true;
		Assert.False(model.HasToPassDevice);
		main.isMultiplayer = false;
		Assert.False(model.HasToPassDevice);
	}

	[Fact]
	public void MovesCrossTheNetworkAndComeBackAsTheSameMoves()
	{
		Main main = T17Battle.StartTournament(1);
		main.currentBattleIndex = 3;
		RBModel model = T17Battle.CreateBattle(main, T17Battle.User(CharacterId.Franklin, 10, false), T17Battle.User(CharacterId.Bobo, 10, false));
		RBRobot enemy = model.p2Robot;
		// Fills the enemy's attack bottom slot to 3, giving the hack a target.
		T17Battle.Fill(enemy.attackCircuit.bottomSlot, 3);
		RBActionCard upgrade = T17Battle.Card(RBCardType.UpgradeDefence, 4), hack = T17Battle.Card(RBCardType.Hack, 2);
		RBActionCard energy = new RBEnergyCard(2), first = new RBDamageCard(1), second = new RBDamageCard(1);
		RBPlayerController player = T17Battle.Play(model, 3, upgrade, hack, energy, first, second);
		RBRobot robot = player.model;

		// Sends a move through every step a network message takes: to a network move, to bytes,
		// back to a network move, then resolved to live objects through the player.
		RBMove Cross(RBMove move)
		{
			byte[] bytes = RBNetworkMove.SerializeRBNetworkMove(RBNetworkMove.ParseMoveToNetworkMove(move));
			return RBNetworkMove.ParseNetworkMoveToMove(player, (RBNetworkMove)RBNetworkMove.DeserializeRBNetworkMove(bytes));
		}

		RBUpgradeCardMove upgradeMove = (RBUpgradeCardMove)Cross(RBMoveManager.RetrieveValidUpgradeMove(player, robot.defenceCircuit.bottomSlot, (RBUpgradeCard)upgrade, true));
		Assert.Same(robot.defenceCircuit.bottomSlot, upgradeMove.slot);
		Assert.Same(upgrade, upgradeMove.upgradeCard);
		// The upgrade costs 1 energy, which the energy check after ExecuteMove confirms.
		Assert.Equal(1, upgradeMove.energyCost);

		RBInitiateHackMove hackMove = (RBInitiateHackMove)Cross(RBMoveManager.RetrieveValidHackMove(player, enemy.attackCircuit.bottomSlot, (RBHackCard)hack, true));
		Assert.Same(enemy.attackCircuit.bottomSlot, hackMove.targetSlot);
		Assert.Same(hack, hackMove.hackCard);

		RBInitiateEnergyMove energyMove = (RBInitiateEnergyMove)Cross(RBMoveManager.RetrieveValidEnergyMove(player, robot, (RBEnergyCard)energy, true));
		Assert.Same(energy, energyMove.energyCard);
		Assert.Same(robot, energyMove.targetRobot);

		// Two equal cards in a combo come back as the two cards, not one card twice.
		RBComboMove combo = (RBComboMove)Cross(player.moveManager.validMoves.OfType<RBComboMove>().First());
		Assert.NotSame(combo.fromCard, combo.toCard);
		// Ordering puts first ahead of second, so the check holds whichever card came back as the
		// from card.
		Assert.Equal(new RBActionCard[] { first, second }, new[] { combo.fromCard, combo.toCard }.OrderBy(c => c == first ? 0 : 1));

		Assert.IsType<RBEndTurnMove>(Cross(new RBEndTurnMove(player)));
		// A three-byte buffer of zeros is not a valid move and deserialises to null.
		Assert.Null(RBNetworkMove.DeserializeRBNetworkMove(new byte[3]));

		// The crossed move plays as the original would.
		player.moveManager.ExecuteMove(upgradeMove);
		// The upgrade card of value 4 brings the slot to 4, and its cost of 1 lowers the robot's
		// energy to 2.
		Assert.Equal(4, robot.defenceCircuit.bottomSlot.FuelValue);
		Assert.Equal(2, robot.Energy);
	}

	[Fact]
	public void WinsInARowEarnMoreStarsLossesTakeOneAndRankThirtyGivesTheBronzeCrown()
	{
		T17Battle.Start();
		RankManager rank = PersistentMonoSingleton<RankManager>.Instance;
		int StoredStars() => GameSaveManager.RetrieveIntValue(GameSaveDataId.stars);

		// The stars for a win grow with the winning streak and stop at 3: four wins give 1, 2, 3
		// and 3, for 9 stars in all.
		rank.AddWin();
		rank.AddWin();
		rank.AddWin();
		rank.AddWin();
		Assert.Equal(1 + 2 + 3 + 3, StoredStars());
		Assert.Equal(9, rank.TotalStars);
		Assert.Equal(4, rank.WinsInARow);
		// Rank comes from the stored stars through NumStarsToRank.
		Assert.Equal(RankManager.NumStarsToRank(9), rank.Rank);

		// A loss removes one star (9 becomes 8) and resets the streak to 0.
		rank.AddLoss();
		Assert.Equal(8, StoredStars());
		Assert.Equal(0, rank.WinsInARow);
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, 0);
		GameSaveManager.StoreIntValue(GameSaveDataId.totalStars, 0);
		// At 0 stars a loss leaves the stars at 0, and the rank is 1.
		rank.AddLoss();
		Assert.Equal(0, StoredStars());
		Assert.Equal(1, rank.Rank);

		// One star short of rank 30: the next win reaches it and gains the bronze crown.
		GameSaveManager.StoreIntValue(GameSaveDataId.stars, RankManager.RankToNumStars(30) - 1);
		Assert.Equal(29, rank.Rank);
		rank.AddWin();
		Assert.Equal(30, rank.Rank);
		// Reaching rank 30 stores Bronze both as the crown held and as the newly unlocked crown.
		Assert.Equal((int)RankCrownType.Bronze, GameSaveManager.RetrieveIntValue(GameSaveDataId.crown));
		Assert.Equal((int)RankCrownType.Bronze, GameSaveManager.RetrieveIntValue(GameSaveDataId.newUnlockedCrown));
		Assert.Equal((int)RankCrownType.Bronze, rank.CurrentCrownTypeNo);

		// A loss lowers the stars but never takes the crown away.
		rank.AddLoss();
		Assert.Equal(29, rank.Rank);
		Assert.Equal((int)RankCrownType.Bronze, rank.CurrentCrownTypeNo);
	}
}
