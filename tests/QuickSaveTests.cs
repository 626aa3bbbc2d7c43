/*
 * Checks that saved game state survives a round trip through the save managers. Describe flattens
 * users and hexes into pipe-joined strings before saving and again after loading, so any field the
 * save loses shows up as a mismatch. The battle test writes a BattleGameStateData, reloads the
 * save and expects it back field by field until it is deleted.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class QuickSaveTests
{
	/// <summary>
	/// One string per user. Each owned augment is marked * when it is the heart augment and + when
	/// it is equipped, so both flags are compared.
	/// </summary>
	static string Describe(RUser u)
	{
		RRobot r = u.Robot;
		return string.Join("|", u.Name, r.arenaRobotId, r.Character.robotId, r.isAI, r.mapHexCoord.q, r.mapHexCoord.r, r.Health, r.maxHealth, r.Money,
			r.archEnemyId, r.hunterId, r.maxEquippedAugments, r.currentMapEnergy, r.isDead,
			string.Join(",", r.augmentManager.ownedAugmentList.Select(a => a.augmentData.id + (a.isHeartAugment ? "*" : "") + (r.augmentManager.equippedAugmentList.Contains(a) ? "+" : ""))));
	}

	static string Describe(HexData h)
	{
		// Shop hexes add their stock and sold-out list; a hex without a treasure or shop writes -
		// in that place.
		return string.Join("|", h.hexCoord.q, h.hexCoord.r, h.properties.type, h.hasFog, h.hasDiversion, h.HasTreasure ? h.TreasureType.ToString() : "-",
			h.narrativeId, h.IsShop ? h.shopData.id + ":" + string.Join(",", h.shopData.augmentIdList) + ":" + string.Join(",", h.shopData.soldOutAgumentList) : "-");
	}

	/// <summary>The hexes a beacon shows once night has fallen on every hex.</summary>
	static List<string> Beacons(RMGridModel grid)
	{
		// Stays null if the grid raises no beacon event. The coordinates are sorted so the result
		// does not depend on hex order, and the night set here stays on the hexes.
		List<string> shown = null;
		foreach (HexData hex in grid.hexList.Values)
			hex.SetHasNight(true);
		grid.OnShowBeaconHexCoordList += coords => shown = coords.Select(c => c.q + "," + c.r).OrderBy(c => c).ToList();
		grid.DispatchOnShowBeaconHexList();
		return shown;
	}

	[Fact]
	public void QuickSavedMapRebuildsTheSameUsersGridTurnAndHazards()
	{
		Main main = MapWorld.Start(3);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(HexMapId.Desert, main.currentTournament.tournamentData, 0));
		Game game = main.game;
		game.gridModel.InitHazards();
		game.gridModel.stormModel.SetReady(true);
		main.currentTournament.SetArenaIndex(1);
		main.currentTournament.specialBoostIdList.Add("boost_test");
		// The map in progress: the third robot's turn, the player hurt and richer, one enemy dead, a
		// treasure taken and an item sold.
		game.turnManager = new RMTurnManager(game, 2);
		game.userList[0].Robot.Health -= 3;
		game.userList[0].Robot.Money = 250;
		game.userList[1].Robot.Health = 0;
		game.userList[1].Robot.isDead = true;
		game.gridModel.RemoveTreasureFromHex(game.gridModel.treasureHexList[0], game.userList[0].Robot);
		ShopData shop = game.gridModel.shopDictionary.Values.First();
		shop.soldOutAgumentList.Add("heal_1");
		List<string> users = game.userList.Select(Describe).ToList();
		// Sorted, because the rebuilt hexList may enumerate in another order.
		List<string> hexes = game.gridModel.hexList.Values.Select(Describe).OrderBy(s => s).ToList();
		List<string> beacons = Beacons(game.gridModel);
		AxCoord storm = game.gridModel.stormModel.currentHexCoord;

		// As RMPauseState.QuickSave does; the game goes back to the title, whose tournament menu starts over,
		// and the save is read again.
		MapGameStateDataManager.DeleteGameStateData();
		BattleGameStateDataManager.DeleteGameStateData();
		MapGameStateDataManager.SaveStateData(game.RetrieveMapGameStateData());
		TestWorld.LoadSave();
		// The reset and a different tournament index clear what is in memory, so the values
		// asserted below can come only from the save.
		game.Reset();
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));

		// As RTTitleMenuState and RTQuickLoadState do.
		game.mapGameStateData = MapGameStateDataManager.LoadMapGameStateData();
		Assert.NotNull(game.mapGameStateData);
		main.currentTournament = RMTournamentModel.InstantiateTournamentFromStateData(game.mapGameStateData.tournamentStateData);
		game.CreateGridAndUserFromSavedGameState();

		// Index 3 and arena 1 come from the save, not from tournament 1 set before loading.
		Assert.Equal(3, main.currentTournament.tournamentData.index);
		Assert.Equal(1, main.currentTournament.currentArenaIndex);
		Assert.Contains("boost_test", main.currentTournament.specialBoostIdList);
		Assert.Equal(users, game.userList.Select(Describe));
		Assert.Equal(hexes, game.gridModel.hexList.Values.Select(Describe).OrderBy(s => s));
		// The treasure list must agree with the hexes that still hold a treasure after the one
		// taken before saving.
		Assert.Equal(game.gridModel.hexList.Values.Count(h => h.HasTreasure), game.gridModel.treasureHexList.Count);
		// A beacon at night still shows the treasures, shops and stories.
		Assert.Equal(beacons, Beacons(game.gridModel));
		Assert.Equal(2, game.turnManager.currentTurnIndex);
		Assert.Same(game.userList[2], game.turnManager.CurrentUser);
		Assert.Equal(HexMapId.Desert, game.gridModel.mapProperties.mapId);
		Assert.False(game.isNewArena);

		// A saved battle brings its hazards back as they were.
		game.gridModel.InitHazards();
		game.gridModel.UpdateHazardsByMapGameStateData(game.mapGameStateData);
		Assert.Equal(storm, game.gridModel.stormModel.currentHexCoord);
		Assert.True(game.gridModel.stormModel.isReady);
	}

	[Fact]
	public void BattleStateIsKeptUntilDeleted()
	{
		MapWorld.Start(1);
		// No battle is saved when the world starts, so loading returns null.
		Assert.Null(BattleGameStateDataManager.LoadBattleGameStateData());
		BattleGameStateData battle = new BattleGameStateData
		{
			battleStateData = new BattleStateData { mapId = HexMapId.Ice.ToString(), locationType = LocationType.Forest.ToString(), currentRoundIndex = 3, currentTurnIndex = 1 },
			robotStateDataList = new List<BattleRobotStateData>
			{
				new BattleRobotStateData
				{
					arenaRobotId = CharacterId.Franklin, energy = 4, money = 120,
					cardList = new List<BattleCardStateData> { new BattleCardStateData { cardType = "Attack", cardFuel = 2 } },
					attackTopSlot = new BattleSlotStateData { cardType = "Attack", isFilled = true, slotFuel = 2 }
				}
			}
		};
		BattleGameStateDataManager.SaveBattleGameStateData(battle);
		// Reloading the save makes the values below come from storage, not from the object just
		// saved.
		TestWorld.LoadSave();

		BattleGameStateData loaded = BattleGameStateDataManager.LoadBattleGameStateData();
		Assert.Equal("Ice", loaded.battleStateData.mapId);
		Assert.Equal("Forest", loaded.battleStateData.locationType);
		Assert.Equal(3, loaded.battleStateData.currentRoundIndex);
		Assert.Equal(1, loaded.battleStateData.currentTurnIndex);
		BattleRobotStateData robot = Assert.Single(loaded.robotStateDataList);
		Assert.Equal(new object[] { CharacterId.Franklin, 4, 120, "Attack", 2, true }, new object[] { robot.arenaRobotId, robot.energy, robot.money, robot.cardList[0].cardType, robot.attackTopSlot.slotFuel, robot.attackTopSlot.isFilled });

		// Deleting the battle state makes loading return null again.
		BattleGameStateDataManager.DeleteGameStateData();
		Assert.Null(BattleGameStateDataManager.LoadBattleGameStateData());
	}
}
