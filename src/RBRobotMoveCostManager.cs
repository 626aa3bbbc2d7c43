/*
 * Works out one robot's energy cost for each card play, for attacks and for combos by reading the
 * augments equipped on robot.robot.augmentManager. Each cost starts from a fixed base, subtracts
 * one per matching discount augment, and may add for harmony or short-circuit augments. Most
 * results are then floored at zero with Mathf.Clamp. RetrieveMoveCostByCard maps a card to one of
 * these values by testing its kind in a fixed order. Costs are recomputed on every read and
 * nothing is cached, so they follow equip changes immediately.
 */
using UnityEngine;

public class RBRobotMoveCostManager
{
	/// <summary>
	/// The robot whose augments are read; every cost reaches them through
	/// robot.robot.augmentManager, so this must be set before any cost is read.
	/// </summary>
	public RBRobot robot;

	public RBRobotMoveCostManager(RBRobot robot) {
		this.robot = robot;
	}

	public int DrawActionCardEnergyCost {
		get { return 1; }
	}

	/// <summary>
	/// Starts from the shared hack/glitch base and subtracts one if FreeHack is equipped. Example:
	/// base 1 with FreeHack gives 0; with AttackHarmony as well, the base is 2 and the result is 1.
	/// </summary>
	public int PlayHackCardEnergyCost {
		get {
			int cost = this.PlayHackOrGlitchModCardEnergyCost;
			
			var hackPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeHack);
			if (hackPlug != null) {
				cost = cost - 1;
			}
			// Mathf.Clamp(cost, 0, cost) only raises a negative cost to zero; a non-negative cost
			// is returned unchanged.
			return Mathf.Clamp(cost, 0, cost);
		}
	}

	/// <summary>
	/// Same pattern as the hack cost, discounted by FreeGlitch instead.
	/// </summary>
	public int PlayGlitchCardEnergyCost {
		get {
			int cost = this.PlayHackOrGlitchModCardEnergyCost;
			
			var glitchPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeGlitch);
			if (glitchPlug != null) {
				cost = cost - 1;
			}
			return Mathf.Clamp(cost, 0, cost);
		}
	}

	/// <summary>
	/// Same pattern from the swap/lock base, discounted by FreeSwap; the lock cost below uses
	/// FreeLock.
	/// </summary>
	public int PlaySwapCardEnergyCost {
		get {
			int cost = this.PlaySwapOrLockModCardEnergyCost;
			
			var swapPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeSwap);
			if (swapPlug != null) {
				cost = cost - 1;
			}
			return Mathf.Clamp(cost, 0, cost);
		}
	}

	public int PlayLockCardEnergyCost {
		get {
			int cost = this.PlaySwapOrLockModCardEnergyCost;
			
			var lockPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeLock);
			if (lockPlug != null) {
				cost = cost - 1;
			}
			return Mathf.Clamp(cost, 0, cost);
		}
	}

	/// <summary>
	/// Base of 1 for swap and lock plays, plus one when DefenceHarmony is equipped, giving 2 with
	/// it.
	/// </summary>
	int PlaySwapOrLockModCardEnergyCost {
		get {
			var hasAttackShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.AttackShortCircuit);
			var hasDefenceShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.DefenceShortCircuit);
			var hasDefenceHarmony = robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.DefenceHarmony);

			int cost = 1;
			if (hasAttackShortCircuit || hasDefenceShortCircuit) {
				int attackShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.AttackShortCircuit);
				int defenceShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.DefenceShortCircuit);
				cost = cost + (0 * (attackShortCircuit + defenceShortCircuit));
			}
			if (hasDefenceHarmony) {
				cost = cost + 1;
			}
			return cost;
		}
	}

	/// <summary>
	/// Base for hack and glitch plays, built like the swap/lock base but with AttackHarmony adding
	/// the extra one.
	/// </summary>
	int PlayHackOrGlitchModCardEnergyCost {
		get {
			var hasAttackShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.AttackShortCircuit);
			var hasDefenceShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.DefenceShortCircuit);
			var hasAttackHarmony = robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.AttackHarmony);

			int cost = 1;
			if (hasAttackShortCircuit || hasDefenceShortCircuit) {
				int attackShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.AttackShortCircuit);
				int defenceShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.DefenceShortCircuit);
				cost = cost + (0 * (attackShortCircuit + defenceShortCircuit));
			}
			if (hasAttackHarmony) {
				cost = cost + 1;
			}
			return cost;
		}
	}

	/// <summary>
	/// A flat 2, or 0 with ReducedUberMod equipped; the other three uber costs follow the same
	/// rule.
	/// </summary>
	public int PlayUberHackCardEnergyCost {
		get {
			var uberReducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUberMod);
			if (uberReducedPlug != null) {
				return 0;
			}
			return 2;
		}
	}

	public int PlayUberGlitchCardEnergyCost {
		get {
			var uberReducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUberMod);
			if (uberReducedPlug != null) {
				return 0;
			}
			return 2;
		}
	}

	public int PlayUberSwapCardEnergyCost {
		get {
			var uberReducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUberMod);
			if (uberReducedPlug != null) {
				return 0;
			}
			return 2;
		}
	}

	public int PlayUberLockCardEnergyCost {
		get {
			var uberReducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUberMod);
			if (uberReducedPlug != null) {
				return 0;
			}
			return 2;
		}
	}

	/// <summary>
	/// Chooses the attack or defence upgrade cost from the side of the slot.
	/// </summary>
	public int RetrievePlayUpgradeCardEnergyCost(RBCircuitLayoutSlot slot) {
		if (slot.IsAttack) {
			return RetrievePlayUpgradeAttackCardEnergyCost();
		}
		return RetrievePlayUpgradeDefenceCardEnergyCost();
	}

	/// <summary>
	/// Takes the cheaper side: attack 2 and defence 0 give 0.
	/// </summary>
	public int RetrievePlayUpgradeEitherCardEnergyCost() {
		int attackCost = RetrievePlayUpgradeAttackCardEnergyCost();
		int defenceCost = RetrievePlayUpgradeDefenceCardEnergyCost();
		return Mathf.Min(attackCost, defenceCost);
	}

	/// <summary>
	/// Shows one number when both sides match, otherwise defence first: defence 0 and attack 2 give
	/// "0/2".
	/// </summary>
	public string RetrievePlayUpgradeEitherCardEnergyCostString() {
		int attackCost = RetrievePlayUpgradeAttackCardEnergyCost();
		int defenceCost = RetrievePlayUpgradeDefenceCardEnergyCost();
		if (attackCost == defenceCost) {
			return defenceCost.ToString();
		}
		return defenceCost + "/" + attackCost;
	}

	/// <summary>
	/// Base 1, minus one each for ReducedUpgrade and ReducedAttackUpgrade, plus one per equipped
	/// AttackShortCircuit-category augment, then floored at zero. Example: both discounts and two
	/// short circuits give 1-1-1+2 = 1.
	/// </summary>
	public int RetrievePlayUpgradeAttackCardEnergyCost() {
		int cost = 1;
		var reducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUpgrade);
		if (reducedPlug != null) {
			cost = cost - 1;
		}
		reducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedAttackUpgrade);
		if (reducedPlug != null) {
			cost = cost - 1;
		}
		var hasAttackShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.AttackShortCircuit);
		if (hasAttackShortCircuit) {
			int attackShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.AttackShortCircuit);
			cost = cost + attackShortCircuit;
		}
		return Mathf.Clamp(cost, 0, cost);
	}

	/// <summary>
	/// Defence counterpart using ReducedDefenceUpgrade and the DefenceShortCircuit count. The floor
	/// is applied only at the end, so discounts can offset short circuits before it.
	/// </summary>
	public int RetrievePlayUpgradeDefenceCardEnergyCost() {
		int cost = 1;
		var reducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUpgrade);
		if (reducedPlug != null) {
			cost = cost - 1;
		}
		reducedPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedDefenceUpgrade);
		if (reducedPlug != null) {
			cost = cost - 1;
		}
		var hasDefenceShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.DefenceShortCircuit);
		if (hasDefenceShortCircuit) {
			int defenceShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.DefenceShortCircuit);
			cost = cost + defenceShortCircuit;
		}
		return Mathf.Clamp(cost, 0, cost);
	}

	/// <summary>
	/// FreeBoost makes boosts cost 0; otherwise they cost 1.
	/// </summary>
	public int PlayBoostCardEnergyCost {
		get {
			var hasFreeBoost = robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.FreeBoost);
			if (hasFreeBoost) {
				return 0;
			}
			return 1;
		}
	}

	/// <summary>
	/// Costs 1, or 0 with FreeCash equipped.
	/// </summary>
	public int PlayCashCardEnergyCost {
		get {
			int cost = 1;
			var cashPlug = robot.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeCash);
			if (cashPlug != null) {
				cost = cost - 1;
			}
			return Mathf.Clamp(cost, 0, cost);
		}
	}

	public int PlayEnergyCardEnergyCost {
		get { return 0; }
	}

	public int PlayDamageCardEnergyCost {
		get { return 2; }
	}

	/// <summary>
	/// Base attack cost is 3. HasHarmonyEquipped is true when any of Harmony, AttackHarmony or
	/// DefenceHarmony is equipped.
	/// </summary>
	public int AttackEnergyCost {
		get {
			var hasAttackShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.AttackShortCircuit);
			var hasDefenceShortCircuit = robot.robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.DefenceShortCircuit);
			var hasHarmony = robot.robot.augmentManager.HasHarmonyEquipped(robot);

			int cost = 3;
			if (hasAttackShortCircuit || hasDefenceShortCircuit) {
				int attackShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.AttackShortCircuit);
				int defenceShortCircuit = robot.robot.augmentManager.AugmentCountByCategory(AugmentCategory.DefenceShortCircuit);
				cost = cost + (0 * (attackShortCircuit + defenceShortCircuit));
			}
			if (hasHarmony) {
				int harmonyCount = 0;
				if (robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.AttackHarmony)) {
					harmonyCount += 1;
				}
				if (robot.robot.augmentManager.HasEquippedAugmentById(AugmentId.DefenceHarmony)) {
					harmonyCount += 1;
				}
				cost = cost + (0 * harmonyCount);
			}
			return Mathf.Clamp(cost, 0, cost);
		}
	}

	public int ComboEnergyCost {
		get { return 1; }
	}

	/// <summary>
	/// Tests card kinds in a fixed order and returns on the first match, so a card reporting more
	/// than one kind gets the earlier cost. An unmatched card costs 0, and upgrade-either cards use
	/// the cheaper of the two upgrade costs.
	/// </summary>
	public int RetrieveMoveCostByCard(RBCard card) {
		if (card.IsUpgradeAttackCard()) {
			return RetrievePlayUpgradeAttackCardEnergyCost();
		}
		if (card.IsUpgradeDefenceCard()) {
			return RetrievePlayUpgradeDefenceCardEnergyCost();
		}
		if (card.IsUpgradeEitherCard()) {
			return RetrievePlayUpgradeEitherCardEnergyCost();
		}
		if (card.IsHackCard()) {
			return PlayHackCardEnergyCost;
		}
		if (card.IsGlitchCard()) {
			return PlayGlitchCardEnergyCost;
		}
		if (card.IsSwapCard()) {
			return PlaySwapCardEnergyCost;
		}
		if (card.IsLockCard()) {
			return PlayLockCardEnergyCost;
		}
		if (card.IsUberHackCard()) {
			return PlayUberHackCardEnergyCost;
		}
		if (card.IsUberGlitchCard()) {
			return PlayUberGlitchCardEnergyCost;
		}
		if (card.IsUberSwapCard()) {
			return PlayUberSwapCardEnergyCost;
		}
		if (card.IsUberLockCard()) {
			return PlayUberLockCardEnergyCost;
		}
		if (card.IsEnergyCard()) {
			return PlayEnergyCardEnergyCost;
		}
		if (card.IsDamageCard()) {
			return PlayDamageCardEnergyCost;
		}
		if (card.IsCashCard()) {
			return PlayCashCardEnergyCost;
		}
		if (card.IsBoostCard()) {
			return PlayBoostCardEnergyCost;
		}
		return 0;
	}
}
