/*
 * Scores candidate map moves for an AI robot so that a subclass can rank them. RetrieveAIMoveList
 * must run first on each turn: it refreshes the fog and night flags and builds a fresh
 * AIMoveState, and the visibility checks and the safe and flee lists read both. Each
 * Retrieve…MoveList method turns one kind of target (treasure, diversion hex, safe hex, flee hex,
 * shop or enemy) into AIMapMove entries and keeps only those with a weight above zero. Weights
 * come from fuzzy memberships, combined by weighted averages and by personality modifiers clamped
 * to 0-1; the diversion, enemy, safety and flee weights return zero here and are left for
 * subclasses to override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class RMRobotMoveWeightCalculator
{

	/// <summary>
	/// When true, the treasure, shop and subclass weight methods log their intermediate fuzzy
	/// values.
	/// </summary>
	protected bool printDebug = false;

	/// <summary>
	/// Turns a straight hex distance into an estimated move cost; for example, 3 hexes gives a cost
	/// of 6 before normalisation.
	/// </summary>
	protected const float HexCostHeuristic = 2f;

	// Personality stuff
	// NON AI VS AI
	protected const float LastRobotAliveSeekDiversionModifier = 0.35f;
	protected const float LastRobotAliveSeekEnemyModifier = 1.5f;

	// AI VS AI
	protected const float AIVSAISeekEnemyModifier = 0.965f;
	protected const float AIVSAIArchEnemyModifier = 1.2f;

	// AI VS HUMAN
	protected const float AIVSHumanArchEnemyModifier = 1.6f;

	// AI STUFF
	protected const float AISeekTreasureModifier = 0.85f;
	protected const float AISeekSafetyModifier = 1.7f;
	protected const float AISeekDiversionModifier = 1.1f;
	protected const float AISeekShopModifier = 1f;
	protected const float AISeekFleeModifier = 1.1f;

	/// <summary>
	/// Flee moves are only built when the hunter is strictly closer than this; a hunter 3 hexes
	/// away qualifies, one 4 hexes away does not.
	/// </summary>
	protected const int MaxDistanceToFleeFromHunter = 4;

	// Reference to our Scene
	protected RMScene scene;
	protected RMGridModel grid;

	/// <summary>
	/// Set in RetrieveAIMoveList; when either is true, CanSeeShopOrTreasure and
	/// RetrieveEnemyMoveList limit visibility to a radius.
	/// </summary>
	protected bool hasMapFog;
	protected bool hasMapNight;

	/// <summary>
	/// Rebuilt on every RetrieveAIMoveList call; its CanMoveToList supplies the candidate hexes for
	/// safety and flee moves.
	/// </summary>
	protected AIMoveState aiMoveState;

	public RMRobotMoveWeightCalculator(RMScene scene, RMGridModel grid)
	{
		this.scene = scene;
		this.grid = grid;
	}

	/// <summary>
	/// The base version only resets the per-turn state and returns an empty list; overrides call it
	/// first and then gather and sort their own moves.
	/// </summary>
	public virtual List<AIMapMove> RetrieveAIMoveList(RMRobotController robotController)
	{
		// Setup weather
		hasMapFog = scene.model.grid.model.mapProperties.HasHazard("Fog");
		hasMapNight = scene.model.grid.model.mapProperties.HasHazard("Night");

		aiMoveState = new AIMoveState(robotController);

		return new List<AIMapMove>();
	}

	protected List<AIMapMove> RetrieveTreasureMoveList(RMRobotController robotController)
	{
		var aiMapMoveList = new List<AIMapMove>();

		// Retrieve our Cur Hex
		var startHexData = grid.RetrieveHexData(robotController.model.hexCoord);

		foreach (var treasureHexData in grid.treasureHexList)
		{
			// Treasure hidden by fog or night is skipped before any weight is computed.
			if (CanSeeShopOrTreasure(robotController, treasureHexData.hexCoord) == false)
				continue;

			var aiMapMove = new AIMapMove();
			aiMapMove.targetCoord = treasureHexData.hexCoord;
			// The weight is computed on the move itself, because NormalisedTargetProximity may set
			// augmentIdToUse to Teleport on it.
			aiMapMove.weight = CalculateSeekTreasureMoveWeight(aiMapMove, robotController, startHexData, treasureHexData);
			aiMapMove.type = AIMapMoveType.Treasure;

			// Zero-weight moves are dropped; Boost treasure, for example, always scores 0.
			if (aiMapMove.weight > 0)
			{
				aiMapMoveList.Add(aiMapMove);
			}
		}

		return aiMapMoveList;
	}

	protected List<AIMapMove> RetrieveDiversionHexMoveList(RMRobotController robotController)
	{
		var aiMapMoveList = new List<AIMapMove>();

		// Retrieve our Cur Hex
		var startHexData = grid.RetrieveHexData(robotController.model.hexCoord);

		// Diversion hexes get no visibility filter; with the base weight of 0, this list stays
		// empty unless a subclass overrides the weight.
		foreach (var diversionHexData in grid.diversionHexList)
		{
			var aiMapMove = new AIMapMove();
			aiMapMove.targetCoord = diversionHexData.hexCoord;
			aiMapMove.weight = CalculateSeekDiversionMoveWeight(aiMapMove, robotController, startHexData, diversionHexData);
			aiMapMove.type = AIMapMoveType.Diversion;

			if (aiMapMove.weight > 0)
			{
				aiMapMoveList.Add(aiMapMove);
			}
		}

		return aiMapMoveList;
	}

	protected List<AIMapMove> RetrieveSafeHexMoveList(RMRobotController robotController)
	{
		var aiMapMoveList = new List<AIMapMove>();

		// Retrieve our Cur Hex
		var startHexData = grid.RetrieveHexData(robotController.model.hexCoord);

		// Candidate hexes are scored only when the current hex is unsafe; standing on a safe hex
		// yields an empty list.
		if (IsHexSafe(robotController, startHexData) == false)
		{
			// Retrieve Nearest Safe Hex
			foreach (var hexData in aiMoveState.CanMoveToList)
			{
				var aiMapMove = new AIMapMove();
				aiMapMove.targetCoord = hexData.hexCoord;
				aiMapMove.weight = CalculateSeekSafety(robotController, startHexData, hexData);
				aiMapMove.type = AIMapMoveType.Safety;

				if (aiMapMove.weight > 0)
				{
					aiMapMoveList.Add(aiMapMove);
				}
			}
		}

		return aiMapMoveList;
	}

	protected List<AIMapMove> RetrieveFleeHexMoveList(RMRobotController robotController)
	{
		var aiMapMoveList = new List<AIMapMove>();

		// Retrieve our Cur Hex
		var startHexData = grid.RetrieveHexData(robotController.model.hexCoord);

		// Retrieve Hunter
		var hunter = scene.model.RetrieveRobotByArenaRobotId(robotController.model.user.Robot.hunterId);
		// With no hunter, or a dead one, there is nothing to flee from.
		if (hunter == null || hunter.model.user.Robot.isDead)
			return aiMapMoveList;

		// Ignore if too far from hunter
		var targetDistance = HexMath.AxDistance(robotController.model.hexCoord.V2, hunter.model.hexCoord.V2);
		if (targetDistance >= MaxDistanceToFleeFromHunter)
			return aiMapMoveList;

		// Retrieve nearest Safe Target Hex
		foreach (var hexData in aiMoveState.CanMoveToList)
		{
			var aiMapMove = new AIMapMove();
			aiMapMove.targetCoord = hexData.hexCoord;
			aiMapMove.weight = CalculateSeekFleeMoveWeight(robotController, hunter, startHexData, hexData);
			aiMapMove.type = AIMapMoveType.Flee;

			if (aiMapMove.weight > 0)
			{
				aiMapMoveList.Add(aiMapMove);
			}
		}

		return aiMapMoveList;
	}


	protected List<AIMapMove> RetrieveShopMoveList(RMRobotController robotController)
	{
		var aiMapMoveList = new List<AIMapMove>();

		// Retrieve our Cur Hex
		var startHexData = grid.RetrieveHexData(robotController.model.hexCoord);

		// Only the value of each dictionary entry is used; the shop's hex comes from its hexData.
		foreach (var shopData in grid.shopDictionary)
		{
			if (CanSeeShopOrTreasure(robotController, shopData.Value.hexData.hexCoord) == false)
				continue;

			var aiMapMove = new AIMapMove();
			aiMapMove.targetCoord = shopData.Value.hexData.hexCoord;
			aiMapMove.weight = CalculateSeekShopMoveWeight(aiMapMove, robotController, startHexData, shopData.Value.hexData);
			aiMapMove.type = AIMapMoveType.Shop;

			if (aiMapMove.weight > 0)
			{
				aiMapMoveList.Add(aiMapMove);
			}
		}

		return aiMapMoveList;
	}

	protected List<AIMapMove> RetrieveEnemyMoveList(RMRobotController robotController)
	{ 
		// Radar reveals enemies at any distance under fog or night, and anti-cloaking lets
		// stealthed enemies be targeted.
		var hasRadar = robotController.model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Radar);
		var hasAntiCloaking = robotController.model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.AntiCloaking);

		var aiMapMoveList = new List<AIMapMove>();

		// Retrieve our Cur Hex
		var startHexData = grid.RetrieveHexData(robotController.model.hexCoord);

		foreach (var rmRobot in scene.model.robotDictionary)
		{
			var rmTargetRobot = rmRobot.Value;
			// Skips the robot doing the choosing by comparing controllers.
			if (rmTargetRobot.controller == robotController)
				continue;
			if (rmTargetRobot.model.user.Robot.isDead)
				continue;
			
			bool isStealthVisible = true;
			// If stealth, is invisible (unless we have Anti Cloaking)
			bool isRobotStealth = rmTargetRobot.controller.hasStealth == false || hasAntiCloaking;

			// With weather
			if (hasMapFog || hasMapNight)
			{
				// The sight radius is 3 plus the fog-of-war and/or torch radius; with a fog radius
				// of 2 it is 5, and a target at distance 5 counts as in sight (<=), unlike the
				// strict < used for shops and treasure.
				int isTargetNearRadius = 3;
				if (hasMapFog)
				{
					isTargetNearRadius += robotController.model.RetrieveFogOfWarRadius(false);
				}
				if (hasMapNight)
				{
					isTargetNearRadius += robotController.model.RetrieveTorchRadius(false);
				}
				var targetDistance = HexMath.AxDistance(robotController.model.hexCoord.V2, rmTargetRobot.model.hexCoord.V2);
				var isInSight = targetDistance <= isTargetNearRadius;

				isStealthVisible = isInSight || hasRadar;
			}

			if (isStealthVisible == true && isRobotStealth == true)
			{
				var aiMapMove = new AIMapMove();
				// The weight is computed before targetCoord is set, so a subclass may set
				// targetCoord there; the neighbour loop below still replaces it whenever a
				// walkable empty neighbour exists.
				aiMapMove.weight = CalculateSeekEnemyMoveWeight(aiMapMove, robotController, startHexData, rmTargetRobot);
				aiMapMove.type = AIMapMoveType.Enemy;
				aiMapMove.targetRobot = rmTargetRobot;

				var targetHexData = rmTargetRobot.model.RetrieveHexData();

				var emptyNeighbours = targetHexData.EmptyNeighbours;

				var hasTarget = false;

				// Starting at -1 lets the first walkable neighbour win even with a TerrainGain of
				// 0; after that, only a strictly higher gain replaces it, so ties keep the earlier
				// hex.
				var storeTerrainGain = -1;

				foreach (var hexData in emptyNeighbours)
				{
					var canMove = robotController.CanWalkOnHex(hexData);

					if (canMove)
					{
						if (hexData.TerrainGain > storeTerrainGain)
						{
							aiMapMove.targetCoord = hexData.hexCoord;
							
							storeTerrainGain = hexData.TerrainGain;
						}
						hasTarget = true;
					}
				}
				// An enemy with no walkable empty neighbour gets weight 0 and is dropped below.
				if (hasTarget == false)
				{
					aiMapMove.weight = 0;
				}

				if (aiMapMove.weight > 0)
				{
					aiMapMoveList.Add(aiMapMove);
				}
			}
		}

		return aiMapMoveList;
	}

	/// <summary>
	/// Blends proximity (50%), not being wealthy (25%) and how few robots stand within 2 hexes of
	/// the treasure (25%). Example: 3 hexes gives a cost of 6; with InitialEnergy 10 the normalised
	/// distance is 0.12, so the proximity is 0.88 before modifiers.
	/// </summary>
	protected float CalculateSeekTreasureMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, HexData treasureHexData)
	{
		// Cases
		// Treasure is normally far away - ignore it
		if (treasureHexData.TreasureType == TreasureData.Type.Boost)
			return 0;

		float selfHealth = robotController.model.user.Robot.Health;
		float selfMoney = robotController.model.user.Robot.Money;
		// Estimated cost of reaching the treasure
		var cost = HexMath.AxDistance(startHexData.hexCoord.V2, treasureHexData.hexCoord.V2) * HexCostHeuristic;

		float treasureProximity = NormalisedTargetProximity(aiMove, robotController, cost);
		// FuzzyMath.NOT of the robot's money membership in high-or-veryHigh.
		float isWealthLow = FuzzyMath.NOT(RobotMapFuzzyFunctions.Wealth.GetIsWithin((int)selfMoney, "high", "veryHigh"));
		float isSelfHealthNotLow = RobotMapFuzzyFunctions.Health.GetIsWithin((int)selfHealth, "high", "veryHigh");
		var searchRadius = 2;
		var nearbyRobotCount = grid.RetrieveRobotListInRadius(treasureHexData.hexCoord, searchRadius).Count;
		var isTreasureSafe = RobotMapFuzzyFunctions.HexSafety.GetMembership(nearbyRobotCount, "low");

		// robot.personality.LikesRiddles
		treasureProximity = ApplyModifier(treasureProximity, robotController.model.user.Robot.robotPersonalityData.exploratory);
		isSelfHealthNotLow = ApplyModifier(isSelfHealthNotLow, robotController.model.user.Robot.robotPersonalityData.NotCautious);

		// Wealth (medium - 25%)
		// Proximity (medium - 50%)
		// HexSafety (medium - 25%)
		var seekTreasure = MathX.WeightedAverage(new List<Vector2>
		{
			new Vector2(treasureProximity, 0.5f),
			new Vector2(isWealthLow, 0.25f),
			new Vector2(isTreasureSafe, 0.25f)
		});

		// Personality Modifiers
		seekTreasure = ApplyModifier(seekTreasure, robotController.model.user.Robot.robotPersonalityData.greedy);

		// Modify based upon importance (AI wants to collect Treasure)
		seekTreasure = ApplyModifier(seekTreasure, AISeekTreasureModifier);

		if (printDebug)
		{
			Debug.Log($"----------------{robotController.model.user.Robot.Character.robotId.ToUpper()}----------------");
			Debug.Log($"SEEK TREASURE");
			Debug.Log($"treasureProximity: {treasureProximity}");
			Debug.Log($"isWealthLow: {isWealthLow}");
			Debug.Log($"isTreasureSafe: {isTreasureSafe}");
			Debug.Log($"seekTreasure: {seekTreasure}");
			Debug.Log($"-------------------------------");
		}

		return seekTreasure;
	}

	protected virtual float CalculateSeekDiversionMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, HexData diversionHexData)
	{
		return 0;
	}

	/// <summary>
	/// Shop weight is 70% benefit, 15% proximity and 15% safety; benefit is FuzzyMath.AND of the
	/// robot not being very poor and the fraction of health lost.
	/// </summary>
	protected float CalculateSeekShopMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, HexData targetHexData)
	{
		float selfHealth = robotController.model.user.Robot.Health;
		float selfMoney = robotController.model.user.Robot.Money;
		// Estimated cost of reaching the shop
		var cost = HexMath.AxDistance(startHexData.hexCoord.V2, targetHexData.hexCoord.V2) * HexCostHeuristic;

		float shopProximity = NormalisedTargetProximity(aiMove, robotController, cost);
		// Despite its name, this holds NOT of the veryLow wealth membership.
		float isWealthLow = FuzzyMath.NOT(RobotMapFuzzyFunctions.Wealth.GetMembership((int)selfMoney, "veryLow"));
		float isSelfHealthHigh = RobotMapFuzzyFunctions.Health.GetIsWithin((int)selfHealth, "high", "veryHigh");
		// The float casts avoid integer division; health 30 of a maximum of 100 gives 0.7, and
		// full health gives 0.
		var selfHealthLosePercent = 1 - ((float)robotController.model.user.Robot.Health / (float)robotController.model.user.Robot.maxHealth);
		float shopBenefit = FuzzyMath.AND(isWealthLow, selfHealthLosePercent);

		// Shops with a benefit under 0.05 return 0 before the nearby-robot lookup.
		if(shopBenefit < 0.05f)
		{
			if (printDebug)
			{
				Debug.Log($"----------------{robotController.model.user.Robot.Character.robotId.ToUpper()}----------------");
				Debug.Log($"SEEK SHOP - ABORTING");
				Debug.Log($"shopBenefit: {shopBenefit}");
			}

			return 0;
		}
		
		var searchRadius = 2;
		var nearbyRobotCount = grid.RetrieveRobotListInRadius(targetHexData.hexCoord, searchRadius).Count;
		var isShopSafe = RobotMapFuzzyFunctions.HexSafety.GetMembership(nearbyRobotCount, "low");

		// robot.personality.LikesRiddles
		shopProximity = ApplyModifier(shopProximity, robotController.model.user.Robot.robotPersonalityData.exploratory);
		isSelfHealthHigh = ApplyModifier(isSelfHealthHigh, robotController.model.user.Robot.robotPersonalityData.NotCautious);
		isWealthLow = ApplyModifier(isWealthLow, robotController.model.user.Robot.robotPersonalityData.NotGreedy);

		// Proximity (15%)
		// Benefit (70%)
		// HexSafety (15%)
		var seekShop = MathX.WeightedAverage(new List<Vector2>
		{
			new Vector2(shopProximity, 0.15f),
			new Vector2(shopBenefit, 0.7f),
			new Vector2(isShopSafe, 0.15f)
		});

		// Modify based upon importance
		seekShop = ApplyModifier(seekShop, 1);

		if (printDebug)
		{
			Debug.Log($"----------------{robotController.model.user.Robot.Character.robotId.ToUpper()}----------------");
			Debug.Log($"SEEK SHOP");
			Debug.Log($"shopProximity: {shopProximity}");
			Debug.Log($"shopBenefit: {shopBenefit}");
			Debug.Log($"isShopSafe: {isShopSafe}");
			Debug.Log($"seekShop: {seekShop}");
			Debug.Log($"-------------------------------");
		}

		return seekShop;
	}

	protected virtual float CalculateSeekEnemyMoveWeight(AIMapMove aiMove, RMRobotController robotController, HexData startHexData, RMRobot targetRobot)
	{
		return 0;
	}

	protected virtual float CalculateSeekSafety(RMRobotController robotController, HexData startHexData, HexData targetHexData)
	{
		return 0;
	}

	protected virtual float CalculateSeekFleeMoveWeight(RMRobotController robotController, RMRobot hunter, HexData startHexData, HexData targetHexData)
	{
		return 0;
	}

	protected float ApplyModifier(float value, float modifier)
	{
		// Multiplies and then clamps; 0.8 × 1.5 = 1.2 becomes 1.
		return Mathf.Clamp01(value * modifier);
	}

	/// <summary>
	/// Proximity is 1 minus the normalised distance. Below 0.25, if the robot can teleport, the
	/// proximity is forced to 1 and the passed move is tagged to use the Teleport augment. For
	/// example, a normalised distance of 0.8 gives 0.2 and triggers this.
	/// </summary>
	protected float NormalisedTargetProximity(AIMapMove aiMove, RMRobotController robotController, double cost)
	{
		float targetProximity = 1f - NormalizedDistance(robotController, (float)cost);
		if (targetProximity < 0.25f && robotController.CanTeleport == true)
		{
			// Force Teleport if is isn't enough
			targetProximity = 1;
			aiMove.augmentIdToUse = AugmentId.Teleport;
		}

		return targetProximity;
	}

	// Convert to 0-1
	protected float NormalizedDistance(RMRobotController robotController, double cost)
	{
		// Cost is measured in multiples of the robot's initial energy and then divided by 5; cost
		// 20 with energy 10 gives 2/5 = 0.4, and any cost of five times the energy or more gives
		// 1.
		float normalisedValue = (float)cost / robotController.model.InitialEnergy;
		float normalisedValue2 = Mathf.Clamp01(normalisedValue / 5);

		return normalisedValue2;
	}

	/// <summary>
	/// Without fog or night everything is visible. Otherwise a target must be strictly inside 3
	/// plus the fog and/or torch radius, unless a Beacon augment is equipped.
	/// </summary>
	protected bool CanSeeShopOrTreasure(RMRobotController robotController, AxCoord hexCoord)
	{
		bool isTreasureVisible = true;
		bool hasBeacon = robotController.model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Beacon);

		if ((hasMapFog || hasMapNight))
		{
			int isTargetNearRadius = 3;
			if (hasMapFog)
			{
				isTargetNearRadius += robotController.model.RetrieveFogOfWarRadius(false);
			}
			if (hasMapNight)
			{
				isTargetNearRadius += robotController.model.RetrieveTorchRadius(false);
			}
			var targetDistance = HexMath.AxDistance(robotController.model.hexCoord.V2, hexCoord.V2);
			var isClose = targetDistance < isTargetNearRadius;

			isTreasureVisible = isClose || hasBeacon;
		}

		return isTreasureVisible;
	}

	protected bool IsHexSafe(RMRobotController robotController, HexData hexData)
	{
		// A gas mask or lightning conductor counts only when it is both equipped and returned as
		// charged (non-null).
		bool canSurviveAcid = robotController.model.user.Robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.GasMask) && robotController.model.user.Robot.augmentManager.RetrieveAugmentIsChargedByCategory(AugmentCategory.GasMask) != null;
		bool canSurviveStorm = robotController.model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.LightningConductor) && robotController.model.user.Robot.augmentManager.RetrieveAugmentIsChargedByID(AugmentId.LightningConductor) != null;

		// A hex is unsafe if it contracts within 1 turn, lies in a guard radius without stealth,
		// is under acid the robot can't withstand, or is under a storm without a charged
		// conductor.
		if (hexData.inDanger && hexData.turnsRemainingTillContraction <= 1)
		{
			return false;
		}
		if (hexData.inGuardRadius && !robotController.hasStealth)
		{
			return false;
		}
		if (hexData.underAcidCloud && !canSurviveAcid && robotController.CanBeDamagedByAcid)
		{
			return false;
		}
		if (hexData.underStorm && !canSurviveStorm)
		{
			return false;
		}

		return true;
	}

	protected float RetrieveRandomFloat(float v1, float v2)
	{
		var randomClass = new System.Random();
		// Bounds are scaled by 100 and truncated, and Next excludes the upper bound, so (0.2, 0.5)
		// yields 0.20 to 0.49 in 0.01 steps; Next throws if the scaled minimum exceeds the
		// maximum.
		var randomValue = randomClass.Next((int)(v1 * 100), (int)(v2 * 100));
		return randomValue / 100f;
	}

}
