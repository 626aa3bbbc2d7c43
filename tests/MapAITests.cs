using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MapAITests
{
	/// <summary>
	/// A tournament-1 arena with the player's Franklin and two AI robots of known personalities: Kittyy
	/// (aggressive, exploratory, not cautious) and Monty (cautious, defensive), placed as CreateRobotList
	/// places enemies.
	/// </summary>
	static RMScene CreateArena(out RMRobot franklin, out RMRobot kittyy, out RMRobot monty)
	{
		Main main = MapWorld.Start(1, seed: 3);
		Game game = main.game;
		game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		game.userList.RemoveRange(1, game.userList.Count - 1);
		foreach (string id in new[] { CharacterId.Kittyy, CharacterId.Monty })
		{
			AxCoord coord = game.RetrieveValidPosition(game.gridModel.hexList.Values.ToList(), game.CheckIsValidPosition_FuncEnemy);
			game.userList.Add(RUser.CreateUser("ENEMY", id, MapWorld.Character(id), 15, coord, 4, 0, true));
		}
		RMScene scene = MapWorld.CreateMapScene(game);
		franklin = scene.model.robotDictionary[CharacterId.Franklin];
		kittyy = scene.model.robotDictionary[CharacterId.Kittyy];
		monty = scene.model.robotDictionary[CharacterId.Monty];
		return scene;
	}

	static void MoveTo(RMScene scene, RMRobot robot, HexData hex)
	{
		scene.model.grid.model.PutRobotOnHex(robot.controller, hex.hexCoord, false);
	}

	static HexData FreeNeighbour(RMRobot robot)
	{
		return robot.model.RetrieveHexData().EmptyNeighbours.First(h => robot.controller.CanWalkOnHex(h) && !h.HasContent);
	}

	[Fact]
	public void EnemyRobotWeighsShopTreasureEnemyAndFleeMovesByItsRules()
	{
		RMRobot franklin, kittyy, monty;
		RMScene scene = CreateArena(out franklin, out kittyy, out monty);
		RMGridModel grid = scene.model.grid.model;
		var ai = new RMEnemyRobotMoveWeightCalculator(scene, grid);

		List<AIMapMove> moves = ai.RetrieveAIMoveList(kittyy.controller);
		Assert.Equal(moves.OrderByDescending(m => m.weight).Select(m => m.weight), moves.Select(m => m.weight));
		Assert.All(moves, m => Assert.True(m.weight > 0));
		// Enemies: both other robots, each approached on its walkable free neighbour of best terrain.
		List<AIMapMove> enemies = moves.Where(m => m.type == AIMapMoveType.Enemy).ToList();
		Assert.Equal(new[] { franklin, monty }.OrderBy(r => r.model.user.Robot.arenaRobotId), enemies.Select(m => m.targetRobot).OrderBy(r => r.model.user.Robot.arenaRobotId));
		foreach (AIMapMove m in enemies)
		{
			List<HexData> around = m.targetRobot.model.RetrieveHexData().EmptyNeighbours.Where(kittyy.controller.CanWalkOnHex).ToList();
			Assert.Contains(grid.RetrieveHexData(m.targetCoord), around);
			Assert.Equal(around.Max(h => h.TerrainGain), grid.RetrieveHexData(m.targetCoord).TerrainGain);
		}
		// Treasure: every cash treasure, never a boost one.
		Assert.Equal(grid.treasureHexList.Select(h => h.hexCoord).OrderBy(c => c.q).ThenBy(c => c.r), moves.Where(m => m.type == AIMapMoveType.Treasure).Select(m => m.targetCoord).OrderBy(c => c.q).ThenBy(c => c.r));
		HexData boost = grid.treasureHexList[0];
		boost.AddTreasureData(new TreasureData(TreasureData.Type.Boost, false, boost));
		Assert.DoesNotContain(ai.RetrieveAIMoveList(kittyy.controller), m => m.type == AIMapMoveType.Treasure && m.targetCoord == boost.hexCoord);
		// Shop: not worth it at full health, worth it when hurt and with money to spend.
		HexData shop = grid.shopDictionary.Values.Single().hexData;
		Assert.DoesNotContain(moves, m => m.type == AIMapMoveType.Shop);
		kittyy.model.user.Robot.Health = 5;
		kittyy.model.user.Robot.Money = 1000;
		Assert.Equal(shop.hexCoord, Assert.Single(ai.RetrieveAIMoveList(kittyy.controller), m => m.type == AIMapMoveType.Shop).targetCoord);
		// Flee: only from a hunter closer than four hexes, towards hexes the robot can reach this turn; no
		// hazard here, so no safety move.
		franklin.model.user.Robot.SetArchEnemy(kittyy.model.user.Robot);
		Assert.True(HexMath.AxDistance(franklin.model.hexCoord.V2, kittyy.model.hexCoord.V2) > 3);
		Assert.DoesNotContain(ai.RetrieveAIMoveList(kittyy.controller), m => m.type == AIMapMoveType.Flee);
		MoveTo(scene, franklin, FreeNeighbour(kittyy));
		moves = ai.RetrieveAIMoveList(kittyy.controller);
		List<HexData> reachable = kittyy.controller.RetrieveCanMoveToHexList();
		Assert.Contains(moves, m => m.type == AIMapMoveType.Flee);
		Assert.All(moves.Where(m => m.type == AIMapMoveType.Flee), m => Assert.Contains(grid.RetrieveHexData(m.targetCoord), reachable));
		Assert.DoesNotContain(moves, m => m.type == AIMapMoveType.Safety);
	}

	[Fact]
	public void PersonalitiesAndSentriesWeighTheSameEnemyDifferently()
	{
		RMRobot franklin, kittyy, monty;
		RMScene scene = CreateArena(out franklin, out kittyy, out monty);
		RMGridModel grid = scene.model.grid.model;
		var ai = new RMEnemyRobotMoveWeightCalculator(scene, grid);
		// Both AI robots in turn on the same hex, two steps from the player.
		HexData spot = kittyy.model.RetrieveHexData();
		MoveTo(scene, franklin, FreeNeighbour(kittyy));
		MoveTo(scene, franklin, franklin.model.RetrieveHexData().EmptyNeighbours.First(h => HexMath.AxDistance(h.hexCoord.V2, spot.hexCoord.V2) == 2 && franklin.controller.CanWalkOnHex(h)));

		float kittyyWeight = ai.RetrieveAIMoveList(kittyy.controller).Single(m => m.targetRobot == franklin).weight;
		MoveTo(scene, kittyy, monty.model.RetrieveHexData().EmptyNeighbours.First(h => kittyy.controller.CanWalkOnHex(h)));
		MoveTo(scene, monty, spot);
		float montyWeight = ai.RetrieveAIMoveList(monty.controller).Single(m => m.targetRobot == franklin).weight;
		// The bold explorer wants the fight more than the cautious one.
		Assert.True(kittyyWeight > montyWeight, kittyyWeight + " <= " + montyWeight);

		// A sentry's calculator goes only for the player, and neither flees nor seeks diversions.
		var sentry = new RMSentryRobotMoveWeightCalculator(scene, grid);
		franklin.model.user.Robot.SetArchEnemy(monty.model.user.Robot);
		List<AIMapMove> sentryMoves = sentry.RetrieveAIMoveList(monty.controller);
		Assert.Same(franklin, Assert.Single(sentryMoves, m => m.type == AIMapMoveType.Enemy).targetRobot);
		Assert.DoesNotContain(sentryMoves, m => m.type == AIMapMoveType.Flee || m.type == AIMapMoveType.Diversion);
	}
}
