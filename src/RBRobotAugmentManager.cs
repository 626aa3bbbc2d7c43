/*
 * Keeps one robot's augments in three lists (owned, equipped and newly acquired) plus a reference
 * to its heart augment. Equip, Unequip and the remove methods keep the equipped list a subset of
 * the owned list. Augments enter through AddAugmentToOwned or OwnAndEquipAugment, which must add
 * to owned before equipping because Equip rejects unowned models. Most queries scan
 * equippedAugmentList, matching by model reference, by augmentData.id or by augmentData.category,
 * and return the first match, a filtered copy, a count or a sum. Category helpers also call
 * Activate or UseUp on each equipped match, and CheckForHarmony reads the opponent's manager to
 * decide which harmony augment applies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RBRobotAugmentManager
{
	public int newAugmentSlots;
	/// <summary>
	/// Holds augments added with isNew true; IsAugmentNew checks membership by reference, and
	/// nothing here removes entries from it.
	/// </summary>
	public List<AugmentModel> newAugmentList;

	/// <summary>
	/// Set by AddAugmentToOwned to the most recently added augment flagged isHeartAugment; stays
	/// null until then and is not cleared by the remove methods.
	/// </summary>
	public AugmentModel heartAugment;

	/// <summary>
	/// All lists start empty, so before any augment is added the queries return empty lists, zero,
	/// false or null rather than throwing.
	/// </summary>
	public RBRobotAugmentManager() {
		newAugmentSlots = 0;
		newAugmentList = new List<AugmentModel>();
		ownedAugmentList = new List<AugmentModel>();
		equippedAugmentList = new List<AugmentModel>();
	}

	public List<AugmentModel> ownedAugmentList { get; private set; }
	public List<AugmentModel> equippedAugmentList { get; private set; }

	/// <summary>
	/// Looks the data up by id in AugmentDatabase and wraps it in a fresh model, so each call
	/// yields a distinct model even for an id that is already owned.
	/// </summary>
	public void OwnAndEquipAugment(string augmentId) {
		AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(augmentId);
		AugmentModel augmentModel = new AugmentModel(augmentData);
		OwnAndEquipAugment(augmentModel);
	}

	/// <summary>
	/// Ownership must come first: Equip logs an error and does nothing for a model not in
	/// ownedAugmentList. Models added this way are not marked new.
	/// </summary>
	public void OwnAndEquipAugment(AugmentModel augment) {
		AddAugmentToOwned(augment, false);
		Equip(augment);
	}

	/// <summary>
	/// Appends without a duplicate check; a heart augment replaces any earlier heartAugment
	/// reference.
	/// </summary>
	public void AddAugmentToOwned(AugmentModel augment, bool isNew) {
		ownedAugmentList.Add(augment);
		if (isNew) {
			newAugmentList.Add(augment);
		}
		if (augment.isHeartAugment) {
			heartAugment = augment;
		}
	}

	/// <summary>
	/// Membership is by reference, so a second model with the same id is treated separately.
	/// Returns a new list in owned order.
	/// </summary>
	public List<AugmentModel> RetrieveUnequippedAugmentList() {
		List<AugmentModel> unequippedAugments = new List<AugmentModel>();
		foreach (var augment in ownedAugmentList) {
			if (!equippedAugmentList.Contains(augment)) {
				unequippedAugments.Add(augment);
			}
		}
		return unequippedAugments;
	}

	/// <summary>
	/// Filters out every equipped model flagged isHeartAugment, not only the one held in
	/// heartAugment.
	/// </summary>
	public List<AugmentModel> RetrieveEquippedAugmentListExcludingHeartAugment() {
		List<AugmentModel> equippedAugments = new List<AugmentModel>();
		foreach (var augment in equippedAugmentList) {
			if (!augment.isHeartAugment) {
				equippedAugments.Add(augment);
			}
		}
		return equippedAugments;
	}

	public List<AugmentModel> RetrieveOwnedAugmentListExcludingHeartAugment() {
		List<AugmentModel> ownedAugments = new List<AugmentModel>();
		foreach (var augment in ownedAugmentList) {
			if (!augment.isHeartAugment) {
				ownedAugments.Add(augment);
			}
		}
		return ownedAugments;
	}

	/// <summary>
	/// Returns the first equipped model whose id matches, or null; unlike RetrieveOwnedAugmentById
	/// it does not skip heart augments.
	/// </summary>
	public AugmentModel RetrieveEquippedAugment(string augmentId) {
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.id == augmentId) {
				return augment;
			}
		}
		return null;
	}

	/// <summary>
	/// Heart augments are skipped, so asking for the heart's id returns null even when it is owned.
	/// </summary>
	public AugmentModel RetrieveOwnedAugmentById(string augmentId) {
		foreach (var augment in ownedAugmentList) {
			if (augment.augmentData.id == augmentId && !augment.isHeartAugment) {
				return augment;
			}
		}
		return null;
	}

	public bool HasEquippedAugment(AugmentModel augmentModel) {
		return equippedAugmentList.Contains(augmentModel);
	}

	/// <summary>
	/// Matches any owned model with the id, including heart augments.
	/// </summary>
	public bool IsAugmentOwned(string augmentId) {
		return ownedAugmentList.Any(a => a.augmentData.id == augmentId);
	}

	public bool IsAugmentOwnedInCategory(string category) {
		return ownedAugmentList.Select(a => a.augmentData.category).Contains(category);
	}

	public bool HasEquippedAugmentById(string augmentId) {
		return equippedAugmentList.Any(a => a.augmentData.id == augmentId);
	}

	/// <summary>
	/// Only an equipped model that both matches the id and reports IsCharged qualifies; returns
	/// null when none does.
	/// </summary>
	public AugmentModel RetrieveAugmentIsChargedByID(string augmentId) {
		return equippedAugmentList.FirstOrDefault(a => a.augmentData.id == augmentId && a.IsCharged);
	}

	public bool HasEquippedAugmentByCategory(string category) {
		return equippedAugmentList.Select(a => a.augmentData.category).Contains(category);
	}

	/// <summary>
	/// There is no check for an existing entry, so equipping the same model twice leaves two
	/// entries, and Unequip removes one per call.
	/// </summary>
	public void Equip(AugmentModel augmentModel) {
		if (!ownedAugmentList.Contains(augmentModel)) {
			Debug.LogError("Attempting to equip augment that robot does not own: " + augmentModel.augmentData.id);
			return;
		}
		equippedAugmentList.Add(augmentModel);
	}

	/// <summary>
	/// Equip runs before Unequip; if unequippedAugment is not owned it is logged and skipped while
	/// equippedAugment is still removed.
	/// </summary>
	public void Swap(AugmentModel unequippedAugment, AugmentModel equippedAugment) {
		Equip(unequippedAugment);
		Unequip(equippedAugment);
	}

	public void Unequip(AugmentModel augmentModel) {
		if (!ownedAugmentList.Contains(augmentModel)) {
			Debug.LogError("Attempting to unequip augment that robot does not own: " + augmentModel.augmentData.id);
			return;
		}
		// Removing inside the foreach works only because the loop breaks right after; continuing
		// to iterate a modified list would make the enumerator throw.
		foreach (var equippedAugment in equippedAugmentList) {
			if (equippedAugment == augmentModel) {
				equippedAugmentList.Remove(equippedAugment);
				break;
			}
		}
	}

	public AugmentModel RetrieveEquippedAugmentByCategory(string category) {
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category) {
				return augment;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns all equipped matches in equipped order, whereas RetrieveEquippedAugmentByCategory
	/// returns only the first.
	/// </summary>
	public List<AugmentModel> RetrieveEquippedAugmentListByCategory(string category) {
		List<AugmentModel> augments = new List<AugmentModel>();
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category) {
				augments.Add(augment);
			}
		}
		return augments;
	}

	public AugmentModel RetrieveAugmentInUseByCategory(string category) {
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category && augment.InUse) {
				return augment;
			}
		}
		return null;
	}

	public AugmentModel RetrieveAugmentIsChargedByCategory(string category) {
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category && augment.IsCharged) {
				return augment;
			}
		}
		return null;
	}

	/// <summary>
	/// Example: two equipped augments in the category with values 2 and 3 give 5; with none, the
	/// early return gives 0, the same as the loop would.
	/// </summary>
	public int AugmentTotalValueByCategory(string category) {
		if (!HasEquippedAugmentByCategory(category)) {
			return 0;
		}
		int value = 0;
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category) {
				value = value + augment.augmentData.value;
			}
		}
		return value;
	}

	public int AugmentCountByCategory(string category) {
		if (!HasEquippedAugmentByCategory(category)) {
			return 0;
		}
		int count = 0;
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category) {
				count = count + 1;
			}
		}
		return count;
	}

	/// <summary>
	/// Calls Activate on every equipped augment of the category, in equipped order;
	/// UseUpAugmentsByCategory does the same with UseUp.
	/// </summary>
	public void ActivateAugmentsByCategory(string category) {
		if (!HasEquippedAugmentByCategory(category)) {
			return;
		}
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category) {
				augment.Activate();
			}
		}
	}

	public void UseUpAugmentsByCategory(string category) {
		if (!HasEquippedAugmentByCategory(category)) {
			return;
		}
		foreach (var augment in equippedAugmentList) {
			if (augment.augmentData.category == category) {
				augment.UseUp();
			}
		}
	}

	/// <summary>
	/// Picks uniformly among owned non-heart augments; the int overload of Random.Range excludes
	/// its upper bound, so index runs from 0 to Count-1. With no such augment the range is (0,0),
	/// index is 0 and the indexer throws, so callers need at least one.
	/// </summary>
	public AugmentModel RemoveRandomOwnedAugment() {
		var ownedAugmentListExcludingHeartAugment = RetrieveOwnedAugmentListExcludingHeartAugment();
		int index = UnityEngine.Random.Range(0, ownedAugmentListExcludingHeartAugment.Count);
		var removedAugment = ownedAugmentListExcludingHeartAugment[index];
		// Unequip must run before removal from owned, because Unequip refuses models that are no
		// longer owned and would leave this one equipped.
		if (HasEquippedAugment(removedAugment)) {
			Unequip(removedAugment);
		}
		ownedAugmentList.Remove(removedAugment);
		return removedAugment;
	}

	/// <summary>
	/// heartAugment and newAugmentList are left unchanged.
	/// </summary>
	public void RemoveAllOwnedAugments() {
		ownedAugmentList.Clear();
		equippedAugmentList.Clear();
	}

	/// <summary>
	/// An opponent with Disharmony equipped blocks every harmony. Otherwise Harmony takes
	/// precedence, then AttackHarmony for an attack circuit, then DefenceHarmony for a defence
	/// circuit; null if none applies.
	/// </summary>
	public AugmentModel CheckForHarmony(RBCircuitLayout circuit) {
		var opponent = circuit.robot.RetrieveOpponent();
		if (opponent != null && opponent.robot.augmentManager.HasEquippedAugmentById(AugmentId.Disharmony)) {
			return null;
		}
		if (HasEquippedAugmentById(AugmentId.Harmony)) {
			return RetrieveEquippedAugment(AugmentId.Harmony);
		}
		if (HasEquippedAugmentById(AugmentId.AttackHarmony) && circuit.IsAttack) {
			return RetrieveEquippedAugment(AugmentId.AttackHarmony);
		}
		if (HasEquippedAugmentById(AugmentId.DefenceHarmony) && circuit.IsDefence) {
			return RetrieveEquippedAugment(AugmentId.DefenceHarmony);
		}
		return null;
	}

	public bool HasHarmonyEquipped(RBRobot robot) {
		bool hasAttackHarmony = HasEquippedAugmentById(AugmentId.AttackHarmony);
		bool hasDefenceHarmony = HasEquippedAugmentById(AugmentId.DefenceHarmony);
		bool hasHarmony = HasEquippedAugmentById(AugmentId.Harmony);
		return hasAttackHarmony || hasDefenceHarmony || hasHarmony;
	}

	/// <summary>
	/// Activates the side-specific reduced upgrade for the slot if it is equipped; ReducedUpgrade
	/// is activated only as a fallback, so at most one augment is activated per call.
	/// </summary>
	public void ActivateFreeUpgrade(RBCircuitLayoutSlot slot) {
		string freeUpgradeAugmentId = AugmentId.ReducedAttackUpgrade;
		if (slot.IsAttack) {
			freeUpgradeAugmentId = AugmentId.ReducedAttackUpgrade;
		} else {
			freeUpgradeAugmentId = AugmentId.ReducedDefenceUpgrade;
		}
		if (HasEquippedAugmentById(freeUpgradeAugmentId)) {
			var augmentModel = RetrieveEquippedAugment(freeUpgradeAugmentId);
			augmentModel.Activate();
		} else if (HasEquippedAugmentById(AugmentId.ReducedUpgrade)) {
			var augmentModel = RetrieveEquippedAugment(AugmentId.ReducedUpgrade);
			augmentModel.Activate();
		}
	}

	public bool IsAugmentNew(AugmentModel augment) {
		return newAugmentList.Contains(augment);
	}

	public int NumOwnedAugments { get { return ownedAugmentList.Count; } }
	public int NumOwnedAugmentsExcludingHeartAugment { get { return ownedAugmentList.Count - 1; } }
	public int NumEquippedAugments { get { return equippedAugmentList.Count; } }

	/// <summary>
	/// Counts equipped non-heart augments whose data type is Battle; NumEquippedMapAugments below
	/// does the same for Map.
	/// </summary>
	public int NumEquippedBattleAugments {
		get {
			int equippedBattleAugments = 0;
			foreach (var augment in equippedAugmentList) {
				if (augment.augmentData.type == AugmentData.Type.Battle && !augment.isHeartAugment) {
					equippedBattleAugments += 1;
				}
			}
			return equippedBattleAugments;
		}
	}

	public int NumEquippedMapAugments {
		get {
			int equippedMapAugments = 0;
			foreach (var augment in equippedAugmentList) {
				if (augment.augmentData.type == AugmentData.Type.Map && !augment.isHeartAugment) {
					equippedMapAugments += 1;
				}
			}
			return equippedMapAugments;
		}
	}
}
