/*
 * Move weighting for the sentry robot. It gathers enemy, treasure and shop moves, but no
 * diversion, safety or flee moves, and returns them sorted heaviest first. Only non-AI robots are
 * pursued; each is scored 60% on proximity and 40% on its health not being low.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RMSentryRobotMoveWeightCalculator : RMRobotMoveWeightCalculator
{
	// Personality stuff
	protected const float AISeekTreasureModifier = 0.5f;

	public RMSentryRobotMoveWeightCalculator(RMScene scene, RMGridModel grid) : base(scene, grid){}

	public override List<AIMapMove> RetrieveAIMoveList(RMRobotController robotController)
	{
		base.RetrieveAIMoveList(robotController);

		// Setup weather
		hasMapFog = scene.model.grid.model.mapProperties.HasHazard("Fog");
		hasMapNight = scene.model.grid.model.mapProperties.HasHazard("Night");

		// Retrieve all targets (enemies, treasure, shops)
		var aiMapMoveList = new List<AIMapMove>();
		aiMapMoveList.AddRange(RetrieveEnemyMoveList(robotController));
		aiMapMoveList.AddRange(RetrieveTreasureMoveList(robotController));
		aiMapMoveList.AddRange(RetrieveShopMoveList(robotController));

		// Order by Weight
		return aiMapMoveList.OrderByDescending(move => move.weight).ToList();
	}

	protected override float CalculateSeekEnemyMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, RMRobot targetRobot)
	{
		// Sentry isn't interested in attacking another AI
		if (targetRobot.controller.IsAI)
			return 0;

		// Retrieve Sentry
		var sentry = scene.model.RetrieveRobotByArenaRobotId(CharacterId.Kernel);

		// Cost needed to walk along empty hexes until you reach the enemy
		double cost = 999;
		var selfHealth = robotController.model.user.Robot.Health;
		var targetHealth = targetRobot.model.user.Robot.Health;

		// The path search returns an empty list when no adjacent hex can be reached, and the enemy
		// then scores 0; otherwise the last hex becomes the target, though RetrieveEnemyMoveList
		// may replace it with the best walkable neighbour.
		List<HexData> returnList = grid.RetrieveNearestAdjacentHexCanWalkTo(robotController, robotController.RetrieveRobotHexCostByMapAndHazard, startHexData.hexCoord, targetRobot.model.hexCoord, out cost);
		if(returnList.Count == 0)
		{
			return 0;
		}
		else
		{
			// Forces the AI Robot to move towards the Enemy precisely
			aiMove.targetCoord = returnList.Last().hexCoord;
		}

		// Manhattan Distance
		float cost2 = HexMath.AxDistance(startHexData.hexCoord.V2, targetRobot.model.hexCoord.V2) * HexCostHeuristic;

		float enemyProximity = NormalisedTargetProximity(aiMove, robotController, cost2);
		float isEnemyHealthNotLow = FuzzyMath.NOT(RobotMapFuzzyFunctions.Health.GetIsWithin((int)targetHealth, "veryLow", "low"));

		var seekEnemy = MathX.WeightedAverage(new List<Vector2>
		{
			new Vector2(enemyProximity, 0.6f),
			new Vector2(isEnemyHealthNotLow, 0.4f)
		});

		if (printDebug)
		{
			Debug.Log($"----------------{robotController.model.user.Robot.Character.robotId.ToUpper()}----------------");
			Debug.Log($"SEEK ENEMY: {targetRobot.model.user.Robot.Character.robotId}");
			Debug.Log($"isEnemyHealthNotLow: {isEnemyHealthNotLow}");
			Debug.Log($"seekEnemy: {seekEnemy}");
			Debug.Log($"--------------------------------");
		}

		return seekEnemy;
	}
}
