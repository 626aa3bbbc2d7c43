using System.Collections.Generic;
using System.Linq;
using Xunit;

public class HazardTreasureNarrativeTests
{
	/// <summary>Stands in for the map's move state, whose Enter drives the robot's view.</summary>
	class RMRobotMoveState : StateRMModel
	{
	}

	static void AssertHazardModelsMatch(RMGridModel grid)
	{
		MapProperties map = grid.mapProperties;
		Assert.Equal(map.HasHazard(HazardId.Ring), grid.ringModel != null);
		Assert.Equal(map.HasHazard(HazardId.Cloud), grid.cloudModel != null);
		Assert.Equal(map.HasHazard(HazardId.Storm), grid.stormModel != null);
		Assert.Equal(map.HasHazard(HazardId.Guards), grid.guardModel != null);
		Assert.Equal(map.HasHazard(HazardId.Earthquake), grid.earthquakeModel != null);
		Assert.Equal(map.HasHazard(HazardId.Current), grid.currentModel != null);
		Assert.Equal(map.HasHazard(HazardId.Meteor), grid.meteorModel != null);
	}

	[Fact]
	public void HazardsFollowTheTournamentsProbabilitiesAndFirstArenaRule()
	{
		Main main = MapWorld.Start(3);
		TournamentData data = main.currentTournament.tournamentData;

		// The first arena of a tournament forces a shape the player has not seen yet (the maze, probability
		// 0.2 here), which rules out the ring and the earthquake; the desert always has its storm. (Hazards
		// count as seen in a new save: their HasSeenHazard keys read true by default.)
		MapProperties map = MapProperties.RetrieveMapPropertiesFromTournament(HexMapId.Desert, data, 0);
		Assert.True(map.isMaze && map.HasHazard(HazardId.Storm));
		Assert.False(map.isIsland || map.HasHazard(HazardId.Ring) || map.HasHazard(HazardId.Earthquake));
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), map);
		main.game.gridModel.InitHazards();
		AssertHazardModelsMatch(main.game.gridModel);
		Assert.NotNull(main.game.gridModel.stormController);

		// Once seen, the maze is no longer forced: the next unseen shape (the island, 0.3) is.
		map.CheckNewFeatures();
		MapProperties next = MapProperties.RetrieveMapPropertiesFromTournament(HexMapId.Jungle, data, 0);
		Assert.True(next.isIsland);
		Assert.False(next.isMaze || next.HasHazard(HazardId.Ring));

		// A tournament whose probabilities are all 0 has no hazard and no special shape.
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));
		MapProperties plain = MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0);
		Assert.Equal(0, plain.NumHazards);
		Assert.False(plain.isMaze || plain.isIsland);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), plain);
		main.game.gridModel.InitHazards();
		AssertHazardModelsMatch(main.game.gridModel);
	}

	[Fact]
	public void TreasureLiesOnAFreeHexAndGoesToTheRobotThatReachesIt()
	{
		Main main = MapWorld.Start(1);
		TournamentData data = main.currentTournament.tournamentData;
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMGridModel grid = main.game.gridModel;

		// Cash treasure only (this tournament has no special boosts), on light hexes with nothing else.
		Assert.Equal(data.numTreasureCash + data.numTreasureBoost, grid.treasureHexList.Count);
		Assert.All(grid.treasureHexList, h =>
		{
			Assert.True(h.Energy <= 1 && !h.IsShop && !h.hasDiversion && !h.HasNarrative);
			Assert.Equal(TreasureData.Type.Cash, h.TreasureType);
		});

		// An AI robot's turn: it walks onto a treasure hex and takes it.
		main.game.turnManager = new RMTurnManager(main.game, 1);
		RMScene scene = MapWorld.CreateMapScene(main.game, new RMTreasureState(), new RMRobotMoveState());
		RMRobotController robot = scene.model.CurrentTurnRobot.controller;
		Assert.True(robot.IsAI);
		int money = robot.model.user.Robot.Money;
		HexData treasure = grid.treasureHexList[0];
		grid.PutRobotOnHex(robot, treasure.hexCoord, false);
		robot.CheckForHex(treasure);

		Assert.False(treasure.HasTreasure);
		int gained = robot.model.user.Robot.Money - money;
		Assert.True(gained >= 50 && gained <= 300 && gained % 50 == 0, "gained " + gained);
		// The treasure is recursive: a new one lies on another free hex, and the robot's move goes on.
		Assert.Equal(data.numTreasureCash + data.numTreasureBoost, grid.treasureHexList.Count);
		Assert.DoesNotContain(treasure, grid.treasureHexList);
		Assert.Equal("RMRobotMoveState", scene.model.stateMachine.currentState.StateId);
	}

	[Fact]
	public void NarrativesShownFitTheArenaAndItsFogOrNight()
	{
		MapWorld.Start(1);
		MapProperties jungle = new MapProperties(HexMapId.Jungle);
		MapProperties ice = new MapProperties(HexMapId.Ice);
		MapProperties fog = new MapProperties(HexMapId.Jungle);
		fog.UpdateHasHazard(HazardId.Fog, true);
		MapProperties night = new MapProperties(HexMapId.Jungle);
		night.UpdateHasHazard(HazardId.Night, true);

		// Child narratives (old_bunker_vault) wait to be unlocked and robot stories are never on the map;
		// river_crossing is a jungle story; signal_tower can turn fog on, so a foggy map never shows it,
		// while night does not hide it (it only turns night off).
		string[] all = { "old_bunker", "repair_drone", "river_crossing", "scrap_heap", "signal_tower" };
		Assert.Equal(all, Shown(jungle));
		Assert.Equal(all.Where(id => id != "river_crossing"), Shown(ice));
		Assert.Equal(all.Where(id => id != "signal_tower"), Shown(fog));
		Assert.Equal(all, Shown(night));
	}

	[Fact]
	public void AStoryUnlockedWhereNoHexNearbyHasItsTerrainStillTakesANearbyHex()
	{
		Main main = MapWorld.Start(1);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMGridModel grid = main.game.gridModel;
		AxCoord parent = grid.Hexes().First(h => !h.IsFence && h.Neighbours.Count() == 6).hexCoord;
		List<HexData> near = grid.RetrieveHexDataListInRadius(parent, 1);
		LocationType absent = System.Enum.GetValues(typeof(LocationType)).Cast<LocationType>().First(t => t != LocationType.None && near.All(h => h.properties.type != t));

		var placing = System.Threading.Tasks.Task.Run(() => grid.AddNarrativeToRandomHex(parent, "old_bunker_vault", 1, absent, true));
		Assert.True(placing.Wait(5000), "placing the story never ends");
		Assert.Contains(grid.RetrieveHexData(placing.Result), near);
		Assert.Equal("old_bunker_vault", grid.RetrieveHexData(placing.Result).narrativeId);
	}

	static IEnumerable<string> Shown(MapProperties map)
	{
		return NarrativeDatabase.RetrieveActiveNarrativeIdListByMapProperties(map).OrderBy(id => id, System.StringComparer.Ordinal);
	}
}
