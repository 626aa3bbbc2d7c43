using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// What the map jobs need from the scene and its assets: TestWorld's asset database and character
/// assets, and the map scene's model side joined as RMModel.Init and RMRobot join it, without the
/// views (their prefabs are not written).
/// </summary>
internal static class MapWorld
{
	public static Main Start(int tournamentIndex, int seed = 1)
	{
		Main main = TestWorld.StartBehindLicenceCheck(seed);
		TestWorld.CreateAssetDatabase();
		TestWorld.CreateCharacterManager();
		// As the tournament menu sets them.
		main.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(tournamentIndex));
		main.useTutorial = main.currentTournament.tournamentData.IsTutorial;
		return main;
	}

	public static CharacterProperties Character(string id)
	{
		return CharacterManager.Instance.RetrieveCharacter(id);
	}

	/// <summary>The map scene's model side: RMModel with its grid and one RMRobot per user of the game.</summary>
	public static RMScene CreateMapScene(Game game, params StateRMModel[] states)
	{
		GameObject go = new GameObject("RMScene");
		RMScene scene = go.AddComponent<RMScene>();
		scene.game = game;
		scene.model = new RMModel();
		Set(scene.model, "scene", scene);
		RMGrid grid = (RMGrid)FormatterServices.GetUninitializedObject(typeof(RMGrid));
		Set(grid, "model", game.gridModel);
		Set(grid, "controller", new RMGridController(scene, game.gridModel));
		Set(scene.model, "grid", grid);
		var all = new Dictionary<string, RMRobot>();
		var ai = new List<RMRobot>();
		var human = new List<RMRobot>();
		foreach (RUser user in game.userList)
		{
			RMRobot robot = (RMRobot)FormatterServices.GetUninitializedObject(typeof(RMRobot));
			RMRobotModel model = new RMRobotModel(user, new GameObject(user.Robot.arenaRobotId).transform, grid, user.Robot.mapHexCoord);
			RMRobotController controller = new RMRobotController(scene, grid, user, model);
			controller.ChangeModel(model);
			Set(robot, "model", model);
			Set(robot, "controller", controller);
			controller.init();
			all.Add(user.Robot.arenaRobotId, robot);
			(user.IsAI ? ai : human).Add(robot);
		}
		Set(scene.model, "robotDictionary", all);
		Set(scene.model, "aiRobotList", ai);
		Set(scene.model, "nonAIRobotList", human);
		if (game.turnManager == null)
			game.turnManager = new RMTurnManager(game, 0);
		// The map's own first state opens a view, so the machine starts in an idle one; the states under test
		// are added as RMModel.CreateStateMachine adds them.
		Set(scene.model, "stateMachine", new StateMachineRMModel(scene.model, new MapIdleState()));
		foreach (StateRMModel state in states)
			scene.model.stateMachine.AddState(state);
		return scene;
	}

	static void Set(object target, string property, object value)
	{
		target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	public static IEnumerable<HexData> Hexes(this RMGridModel grid)
	{
		return grid.hexList.Values;
	}
}

/// <summary>Where the map's state machine waits while a test drives one of its states.</summary>
internal class MapIdleState : StateRMModel
{
}

public class MapTests
{
	[Theory]
	[InlineData("plain")]
	[InlineData("island")]
	[InlineData("ring")]
	public void GeneratedGridFollowsTheMapProperties(string shape)
	{
		Main main = MapWorld.Start(3, seed: 7);
		TournamentData data = main.currentTournament.tournamentData;
		MapProperties map = new MapProperties(HexMapId.Jungle);
		if (shape == "island")
			map.ForceIslandShape();
		if (shape == "ring")
			map.ForceRingHazard();

		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), map);

		RMGridModel grid = main.game.gridModel;
		List<HexData> land = grid.Hexes().Where(h => !h.IsFence).ToList();
		List<HexData> fence = grid.Hexes().Where(h => h.IsFence).ToList();
		Assert.True(land.Count >= (shape == "island" ? Mathf.FloorToInt(data.gridSize * .6f) : data.gridSize));
		Assert.Equal(shape == "island", land.Any(h => h.properties.type == LocationType.Bridge));
		if (shape == "ring")
		{
			// The ring shrinks the arena, so it has no fence.
			Assert.Empty(fence);
		}
		else
		{
			// The fence rings the land: every land hex has its six neighbours, and no fence touches another
			// fence only.
			Assert.All(land, h => Assert.Equal(6, h.Neighbours.Count()));
			Assert.All(fence, h => Assert.Contains(h.Neighbours, n => !n.IsFence));
		}
		foreach (HexData hex in grid.Hexes())
			Assert.Same(hex, grid.RetrieveHexData(hex.hexCoord));
		Assert.Equal(1 + data.numEnemies, main.game.userList.Count);
	}

	[Fact]
	public void ShopsOnTheMapAreStockedFromTheTournamentsAndTheRobotsPools()
	{
		Main main = MapWorld.Start(1);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		RMGridModel grid = main.game.gridModel;
		List<string> franklinPool = AugmentDatabase.RetrieveRobotTournamentPoolAugmentIdList(CharacterId.Franklin);

		ShopData shop = Assert.Single(grid.shopDictionary.Values);
		Assert.Equal(LocationType.Shop, shop.hexData.properties.type);
		// Three augments of the tournament's pool and one of the player's robot's pool, all different.
		Assert.Equal(4, shop.augmentIdList.Distinct().Count());
		Assert.Contains(shop.augmentIdList.Last(), franklinPool);
	}

	[Fact]
	public void PathFindTakesTheCheapestWalkableRouteAndNoneToACutOffHex()
	{
		// The tutorial arena is a fixed layout of grass, so its routes are known.
		Main main = MapWorld.Start(0);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.TutorialMapProperties);
		RMGridModel grid = main.game.gridModel;
		RMScene scene = MapWorld.CreateMapScene(main.game);
		RMRobotController franklin = scene.model.nonAIRobotList[0].controller;

		// Hex math on this grid: a ring of radius 1 is the six neighbours, all at distance 1.
		AxCoord from = new AxCoord(-8, 0), to = new AxCoord(-4, -4);
		Assert.Equal(4, HexMath.AxDistance(from.V2, to.V2));
		List<AxCoord> ring = HexMath.AxRing(new AxCoord(-6, -2).V2, 1);
		Assert.Equal(6, ring.Distinct().Count());
		Assert.All(ring, c => Assert.Equal(1, HexMath.AxDistance(c.V2, new AxCoord(-6, -2).V2)));
		Assert.Equal(ring.OrderBy(c => c.q).ThenBy(c => c.r), grid.retrieveNeighbours(new AxCoord(-6, -2)).OrderBy(c => c.q).ThenBy(c => c.r));
		// A point off a hex's centre, inside it, falls on that hex.
		foreach (HexData hex in grid.Hexes())
			Assert.Equal(hex.hexCoord, grid.worldToHex(grid.HexToWorld(hex.hexCoord) + new Vector3(0.4f, 0f, 0.3f)));

		double cost;
		List<HexData> path = PathFind.PathFind.FindPathHexDataCanWalkTo(grid.RetrieveHexData(from), grid.RetrieveHexData(to), franklin, out cost);
		Assert.Equal(4, path.Count);
		Assert.Equal(4, cost);
		Assert.Same(grid.RetrieveHexData(to), path.Last());
		for (int i = 0; i < path.Count; i++)
			Assert.Equal(1, HexMath.AxDistance((i == 0 ? from : path[i - 1].hexCoord).V2, path[i].hexCoord.V2));

		// A wall on the straight route, and Franklin standing on the way round it (-6,-1), make the walk go
		// through the far side of the strip: two steps longer.
		grid.RetrieveHexData(new AxCoord(-6, -2)).changeHexProperties(RAssetDatabase.Instance.hexPropertiesDatabase.wallHexProperties);
		path = PathFind.PathFind.FindPathHexDataCanWalkTo(grid.RetrieveHexData(from), grid.RetrieveHexData(to), franklin, out cost);
		Assert.Equal(6, cost);
		Assert.DoesNotContain(path, h => h.HasRobot);
		Assert.DoesNotContain(path, h => h.Energy >= 10);

		// Walls on the start's last land neighbours cut it off.
		grid.RetrieveHexData(new AxCoord(-7, 0)).changeHexProperties(RAssetDatabase.Instance.hexPropertiesDatabase.wallHexProperties);
		grid.RetrieveHexData(new AxCoord(-7, -1)).changeHexProperties(RAssetDatabase.Instance.hexPropertiesDatabase.wallHexProperties);
		path = PathFind.PathFind.FindPathHexDataCanWalkTo(grid.RetrieveHexData(from), grid.RetrieveHexData(to), franklin, out cost);
		Assert.Empty(path);
		Assert.True(double.IsPositiveInfinity(cost));
	}

	[Fact]
	public void TurnsGoRoundTheUsersSkippingTheDead()
	{
		Main main = MapWorld.Start(1);
		main.game.CreateNewGridAndUser(MapWorld.Character(CharacterId.Franklin), MapProperties.RetrieveMapPropertiesFromTournament(main.currentTournament, 0));
		List<RUser> users = main.game.userList;
		RMTurnManager turns = new RMTurnManager(main.game, 0);
		Assert.Same(users[0], turns.CurrentUser);

		users[1].Robot.isDead = true;
		turns.UpdateTurn();
		Assert.Same(users[2], turns.CurrentUser);
		Assert.Same(users[1], turns.PrevTurnUser);
		turns.UpdateTurn();
		Assert.Same(users[3], turns.CurrentUser);
		Assert.True(turns.IsLastTurn);
		turns.UpdateTurn();
		Assert.Same(users[0], turns.CurrentUser);

		// A temporary turn (a robot fleeing a battle) is undone afterwards.
		Assert.True(turns.SetTemporaryTurn(users[2]));
		Assert.Same(users[2], turns.CurrentUser);
		turns.EndTemporaryTurn();
		Assert.Same(users[0], turns.CurrentUser);
	}
}
