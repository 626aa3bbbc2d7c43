/*
 * Checks Game.CreateNewGridAndUser on the world from MapWorld.Start. For a tournament's first map,
 * it fills the grid and the user list with the player, built from the robot data stored for the
 * chosen character, and the tournament's enemies. For the tutorial map, it builds a fixed small
 * arena with two Sentry robots on set hexes. The argument to MapWorld.Start selects the case; with
 * 0 the game is in its tutorial.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TournamentStartTests
{
	[Fact]
	public void NewTournamentBuildsTheGridAndUsersFromTheSavedRobot()
	{
		Main main = MapWorld.Start(1);
		// Franklin's saved data: the heart augment owned twice, two augments equipped.
		RobotData saved = new RobotData(new List<string> { AugmentId.Harmony, AugmentId.Harmony, "axe", "heal_1" }, new List<string> { AugmentId.Harmony, "axe" });
		saved.maxHealth = 14;
		saved.maxEquippedAugments = 3;
		saved.tournamentLastKilledBy = string.Empty;
		RobotDataManager.StoreRobotData(CharacterId.Franklin, saved);

		// As RT1PLocalSelectRobotState and RTState.LoadMap do.
		MapProperties map = MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), map, false);

		Game game = main.game;
		Assert.Same(map, game.gridModel.mapProperties);
		Assert.Equal(CharacterId.Franklin, main.currentTournament.selectedRobotId);
		// One user for the player plus one for each enemy the tournament data lists.
		Assert.Equal(1 + main.currentTournament.tournamentData.numEnemies, game.userList.Count);
		RRobot player = game.userList[0].Robot;
		Assert.False(player.isAI);
		Assert.All(game.userList.Skip(1), u => Assert.True(u.IsAI));
		// The count of distinct arena ids equals the user count, so no two users share an arena
		// id.
		Assert.Equal(game.userList.Count, game.userList.Select(u => u.Robot.arenaRobotId).Distinct().Count());

		// The player stands on a valid start hex: light, empty of content, not forest, and every enemy is
		// more than three hexes away.
		HexData start = game.gridModel.RetrieveHexData(player.mapHexCoord);
		Assert.NotNull(start);
		// The start hex needs an energy of at most 3, no content, and a type other than forest;
		// forest is excluded by type, so it is not ruled out by its energy alone.
		Assert.True(start.Energy <= 3 && !start.HasContent && start.properties.type != LocationType.Forest);
		// Axial hex distance, strictly greater than 3, so an enemy exactly three hexes away would
		// fail.
		Assert.All(game.userList.Skip(1), u => Assert.True(HexMath.AxDistance(u.Robot.mapHexCoord.V2, player.mapHexCoord.V2) > 3));

		// The saved data is applied: health, slots, augments, and the heart flag on the first copy only.
		Assert.Equal(14, player.maxHealth);
		// Current health starts at the stored maximum of 14.
		Assert.Equal(14, player.Health);
		Assert.Equal(3, player.maxEquippedAugments);
		List<AugmentModel> owned = player.augmentManager.ownedAugmentList;
		Assert.Equal(new[] { AugmentId.Harmony, AugmentId.Harmony, "axe", "heal_1" }, owned.Select(a => a.augmentData.id));
		Assert.Equal(new[] { true, false, false, false }, owned.Select(a => a.isHeartAugment));
		Assert.Same(owned[0], player.augmentManager.heartAugment);
		// The equipped ids Harmony and axe resolve to the first owned copy of each, so they map to
		// owned[0] and owned[2], not to the second Harmony.
		Assert.Equal(new[] { owned[0], owned[2] }, player.augmentManager.equippedAugmentList);
	}

	[Fact]
	public void TutorialBuildsItsOwnArenaAndRobots()
	{
		Main main = MapWorld.Start(0);
		Assert.True(main.useTutorial);

		// As RPCutScene.LoadTutorial does.
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.TutorialMapProperties);

		Game game = main.game;
		Assert.Equal(HexMapId.Tutorial, game.gridModel.mapProperties.mapId);
		// 45 playable hexes once the fence ring is excluded, with no shop and no content on any of
		// them.
		Assert.Equal(45, game.gridModel.hexList.Values.Count(h => !h.IsFence));
		Assert.Empty(game.gridModel.shopDictionary);
		Assert.DoesNotContain(game.gridModel.hexList.Values, h => h.HasContent && !h.IsFence);
		Assert.Equal(new[] { CharacterId.Franklin, CharacterId.Sentry, CharacterId.Sentry }, game.userList.Select(u => u.Robot.Character.robotId));
		Assert.Equal(new[] { false, true, true }, game.userList.Select(u => u.IsAI));
		Assert.Equal(new[] { 15, 3, 3 }, game.userList.Select(u => u.Robot.Health));
		// Each robot starts on a fixed axial coordinate, and each of these hexes is grass.
		Assert.Equal(new[] { new AxCoord(-6, -1), new AxCoord(1, -6), new AxCoord(6, -6) }, game.userList.Select(u => u.Robot.mapHexCoord));
		Assert.All(game.userList, u => Assert.Equal(LocationType.Grass, game.gridModel.RetrieveHexData(u.Robot.mapHexCoord).properties.type));
	}
}
