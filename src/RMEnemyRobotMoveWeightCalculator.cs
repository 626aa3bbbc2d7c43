/*
 * Scores candidate moves for an AI-controlled robot. RetrieveAIMoveList gathers enemy, treasure,
 * diversion, shop, safe-hex and flee candidates through base-class helpers and returns them
 * heaviest weight first. The overrides here supply the weights for the diversion, enemy, safety
 * and flee categories. Each weight blends several factors with MathX.WeightedAverage, then scales
 * the result with ApplyModifier using the robot's personality traits and tuning constants from the
 * base class. printDebug gates a log dump of every factor.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RMEnemyRobotMoveWeightCalculator : RMRobotMoveWeightCalculator {
	public RMEnemyRobotMoveWeightCalculator(RMScene scene, RMGridModel grid) : base(scene, grid) {

	}
	
	public override List<AIMapMove> RetrieveAIMoveList(RMRobotController robotController) {
		base.RetrieveAIMoveList(robotController);
		var aiMoveList = new List<AIMapMove>();
		aiMoveList.AddRange(RetrieveEnemyMoveList(robotController));
		aiMoveList.AddRange(RetrieveTreasureMoveList(robotController));
		aiMoveList.AddRange(RetrieveDiversionHexMoveList(robotController));
		aiMoveList.AddRange(RetrieveShopMoveList(robotController));
		aiMoveList.AddRange(RetrieveSafeHexMoveList(robotController));
		aiMoveList.AddRange(RetrieveFleeHexMoveList(robotController));
		// OrderByDescending is a stable sort, so moves with equal weight keep the order the
		// categories were added in, enemies first.
		return aiMoveList.OrderByDescending(move => move.weight).ToList();
	}

	protected override float CalculateSeekDiversionMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, HexData diversionHexData) {
		var robotHealth = robotController.model.user.Robot.Health;
		var robotMoney = robotController.model.user.Robot.Money;
		// Distance is doubled before normalisation, as in the enemy weight, so proximity drops off
		// twice as fast per hex.
		var distanceToDiversionHex = HexMath.AxDistance(startHexData.hexCoord.V2, diversionHexData.hexCoord.V2) * 2f;
		var diversionProximity = NormalisedTargetProximity(aiMove, robotController, distanceToDiversionHex);
		// Counts the robots within two hexes of the diversion and takes its fuzzy "low"
		// membership, so a crowded target scores as less safe.
		var hexNeighbourListLength = grid.RetrieveRobotListInRadius(diversionHexData.hexCoord, 2).Count;
		var isDiversionSafe = RobotMapFuzzyFunctions.HexSafety.GetMembership(hexNeighbourListLength, "low");
		var diversionValue = RetrieveRandomFloat(0.5f, 1.0f);
		diversionProximity = ApplyModifier(diversionProximity, robotController.model.user.Robot.robotPersonalityData.exploratory);
		// The weights sum to 1, so proximity 0.5, safety 1 and value 0.75 give 0.1 + 0.2 + 0.45 =
		// 0.75. The random value in 0.5–1.0 carries most of the weight.
		var seekDiversion = MathX.WeightedAverage(new List<Vector2> {
			new Vector2(diversionProximity, 0.2f),
			new Vector2(isDiversionSafe, 0.2f),
			new Vector2(diversionValue, 0.6f),
		});

		if (scene.model.NumAIAliveRobots == 1) {
			// Multiplied directly rather than through ApplyModifier, unlike the other adjustments.
			seekDiversion *= LastRobotAliveSeekDiversionModifier;
		}
		
		// The exploratory trait is applied a second time here, on top of its earlier effect on
		// proximity.
		seekDiversion = ApplyModifier(seekDiversion, robotController.model.user.Robot.robotPersonalityData.exploratory);
		seekDiversion = ApplyModifier(seekDiversion, 1.1f);
		
		if (printDebug) {
			Debug.Log("----------------" + robotController.model.user.Robot.Character.robotId.ToUpper() + "----------------");
			Debug.Log("SEEK DIVERSION");
			Debug.Log("diversionProximity: " + diversionProximity);
			Debug.Log("isDiversionSafe: " + isDiversionSafe);
			Debug.Log("diversionValue: " + diversionValue);
			Debug.Log("seekDiversion: " + seekDiversion);
			Debug.Log("-------------------------------");
		}
		
		return seekDiversion;
	}

	protected override float CalculateSeekEnemyMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, RMRobot targetRobot) {
		var robotHealth = robotController.model.user.Robot.Health;
		var targetRobotHealth = targetRobot.model.user.Robot.Health;
		var distanceToEnemy = HexMath.AxDistance(startHexData.hexCoord.V2, targetRobot.model.hexCoord.V2) * 2f;
		var enemyProximity = NormalisedTargetProximity(aiMove, robotController, distanceToEnemy);
		var isHealthNotLow = RobotMapFuzzyFunctions.Health.GetIsWithin(robotHealth, "high", "veryHigh");
		var isEnemyHealthLow = RobotMapFuzzyFunctions.Health.GetIsWithin(targetRobotHealth, "veryLow", "low");
		// Own health over the target's, capped at 1: 4 against 8 gives 0.5, and 10 against 5 gives
		// 1.
		var healthDifferential = Mathf.Clamp01((float)robotHealth / targetRobotHealth);
		// Against a human, the weak-enemy pull is removed at health 3 or below and halved at 4–6.
		if (!targetRobot.controller.IsAI) {
			if (targetRobotHealth <= 3) {
				isEnemyHealthLow = 0f;
				healthDifferential = 0f;
			}
			else if (targetRobotHealth <= 6) {
				isEnemyHealthLow /= 2;
				healthDifferential /= 2;
			}
		}
		enemyProximity = ApplyModifier(enemyProximity, robotController.model.user.Robot.robotPersonalityData.exploratory);
		isHealthNotLow = ApplyModifier(isHealthNotLow, robotController.model.user.Robot.robotPersonalityData.NotCautious);
		isEnemyHealthLow = ApplyModifier(isEnemyHealthLow, robotController.model.user.Robot.robotPersonalityData.aggressive);
		isEnemyHealthLow = ApplyModifier(isEnemyHealthLow, robotController.model.user.Robot.robotPersonalityData.NotDefensive);
		// The weights sum to 1, with proximity and the health ratio counting most.
		var seekEnemy = MathX.WeightedAverage(new List<Vector2> {
			new Vector2(enemyProximity, 0.3f),
			new Vector2(healthDifferential, 0.3f),
			new Vector2(isHealthNotLow, 0.2f),
			new Vector2(isEnemyHealthLow, 0.2f),
		});

		var archEnemyModifier = 1f;
		if (robotController.model.IsRobotArchEnemy(targetRobot)) {
			if (targetRobot.controller.IsAI) {
				archEnemyModifier = AIVSAIArchEnemyModifier;
			}
			else {
				archEnemyModifier = AIVSHumanArchEnemyModifier;
			}
		}
		seekEnemy = ApplyModifier(seekEnemy, archEnemyModifier);

		if (scene.model.NumAIAliveRobots == 1) {
			seekEnemy = ApplyModifier(seekEnemy, LastRobotAliveSeekEnemyModifier);
		}

		// The chase modifier from the tournament data applies whenever either side is not AI.
		if (robotController.IsAI && targetRobot.controller.IsAI) {
			seekEnemy = ApplyModifier(seekEnemy, AIVSAISeekEnemyModifier);
		}
		else {
			seekEnemy = ApplyModifier(seekEnemy, PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.aiChaseHumanModifier);
		}

		if (printDebug) {
			Debug.Log("----------------" + robotController.model.user.Robot.Character.robotId.ToUpper() + "----------------");
			Debug.Log("SEEK ENEMY: " + targetRobot.model.user.Robot.Character.robotId);
			Debug.Log("enemyProximity: " + enemyProximity);
			Debug.Log("isHealthNotLow: " + isHealthNotLow);
			Debug.Log("isEnemyHealthLow: " + isEnemyHealthLow);
			Debug.Log("healthDifferential: " + healthDifferential);
			Debug.Log("seekEnemy: " + seekEnemy);
			Debug.Log("--------------------------------");
		}
		
		return seekEnemy;
	}

	protected override float CalculateSeekSafety(RMRobotController robotController, HexData startHexData, HexData targetHexData) {
		var distanceToHex = HexMath.AxDistance(targetHexData.hexCoord.V2, startHexData.hexCoord.V2);
		// Rises by a third per hex and saturates at 3: distance 1 gives 0.33. Unlike the other
		// weights, this distance is not doubled.
		var isFar = Mathf.Clamp01(distanceToHex / 3f);
		// Binary, so a hex is either fully safe or not at all.
		var isSafe = IsHexSafe(robotController, targetHexData) ? 1f : 0f;
		isFar = ApplyModifier(isFar, robotController.model.user.Robot.robotPersonalityData.exploratory);
		isSafe = ApplyModifier(isSafe, robotController.model.user.Robot.robotPersonalityData.NotCautious);
		var seekSafety = MathX.WeightedAverage(new List<Vector2> {
			new Vector2(isFar, 0.15f),
			new Vector2(isSafe, AISeekTreasureModifier),
		});
		seekSafety = ApplyModifier(seekSafety, AISeekSafetyModifier);
		if (printDebug) {
			Debug.Log("----------------" + robotController.model.user.Robot.Character.robotId.ToUpper() + "----------------");
			Debug.Log("SEEK SAFETY");
			Debug.Log("isFar: " + isFar);
			Debug.Log("isSafe: " + isSafe);
			Debug.Log("seekSafety: " + seekSafety);
			Debug.Log("-------------------------------");
		}
		return seekSafety;
	}

	protected override float CalculateSeekFleeMoveWeight(RMRobotController robotController, RMRobot hunter, HexData startHexData, HexData targetHexData) {
		double cost = 999;
		// The cost is the hunter's path cost to reach next to the target hex, priced by its map
		// costs without hazards; only this cost feeds the weight.
		var hexPath = grid.RetrieveNearestAdjacentHexCanWalkTo(hunter.controller, hunter.controller.RetrieveRobotHexCostByMap, hunter.model.hexCoord, targetHexData.hexCoord, out cost);
		var isHunterFar = NormalizedDistance(robotController, cost);
		var isSafe = IsHexSafe(robotController, targetHexData) ? 1f : 0f;
		// Distance from the hunter dominates at 0.75, with the safety flag at 0.25, and the blend
		// is then boosted by 1.1.
		var seekFlee = MathX.WeightedAverage(new List<Vector2> {
			new Vector2(isHunterFar, 0.75f),
			new Vector2(isSafe, 0.25f),
		});
		seekFlee = ApplyModifier(seekFlee, 1.1f);
		if (printDebug) {
			Debug.Log("----------------" + robotController.model.user.Robot.Character.robotId.ToUpper() + "----------------");
			Debug.Log("SEEK FLEE");
			Debug.Log("isHunterFar: " + isHunterFar);
			Debug.Log("isSafe: " + isSafe);
			Debug.Log("seekFlee: " + seekFlee);
			Debug.Log("-------------------------------");
		}
		return seekFlee;
	}
}
