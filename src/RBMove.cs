/*
 * Base for every move a player can make. It holds the acting player, energy cost, AI weight and
 * chain data, and defines the validate and execute steps that subclasses fill in. Validate sets
 * valid and, only on failure, gathers reasons sorted by priority. Execute takes the energy,
 * applies the move, logs it and raises OnExecute, and subclasses signal completion through
 * DispatchOnEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class RBMove {
	public RBPlayerController player;
	public bool valid;
	public List<RBMoveError> invalidReasons;
	public int energyCost;
	public float weight;
	public int chainPosition;
	public ChainMoveType chainMoveType;
	public event Action<RBMove> OnExecute;
	public event Action OnEnd;
	public abstract string DebugInfo { get; }

	public RBMove(RBPlayerController _player, int _energyCost, float _weighting = 1f) {
		player = _player;
		energyCost = _energyCost;
		weight = _weighting;
		invalidReasons = new List<RBMoveError>();
	}

	public bool IsValidForChain() {
		return (chainMoveType != ChainMoveType.Invalid && chainMoveType != ChainMoveType.InvalidAndIgnore);
	}

	/// <summary>
	/// Reasons are cleared after the state is read, so a move that turns valid drops stale reasons.
	/// </summary>
	public virtual void Validate() {
		valid = GetValidState();
		invalidReasons.Clear();
		if (!valid) {
			CreateInvalidReasons();
			SortInvalidReasons();
		}
	}

	protected virtual bool GetValidState() {
		return (player.model.Energy >= energyCost);
	}

	protected virtual void CreateInvalidReasons() { }

	public void SortInvalidReasons() {
		invalidReasons = invalidReasons.OrderByDescending(reason => reason.priority).ToList();
	}

	public void DispatchOnEnd() {
		if (OnEnd != null) {
			OnEnd();
		}
	}

	public virtual void Execute() {
		ApplyCost();
		ApplyMove();
		Print();

		if (OnExecute != null) {
			OnExecute(this);
		}
	}

	public virtual void ApplyCost() {
		player.model.Energy -= energyCost;
	}

	public virtual void ApplyMove() { }

	public void Print() {
		string aiString = player.IsAI ? "AI" : "USER";

		Debug.Log("(" + aiString + ") EXECUTE MOVE: " + DebugInfo + " // WEIGHT: " + weight + " - EXECUTE COST: " + energyCost + ", ENERGY AFTER = " + player.model.Energy);
	}

	protected void DoUpgradeMove(RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard) {
		int fuelValue = upgradeCard.FuelValue;

		// A locked slot is unlocked before being filled.
		if (slot.isLocked) {
			slot.Lock(false, true);
		}

		// Fuel adds onto a filled slot and is clamped to 0..5: card 3 on slot 4 gives 7, stored as
		// 5. An empty slot takes the card's value unclamped.
		if (slot.Filled) {
			fuelValue += slot.FuelValue;
			fuelValue = Mathf.Clamp(fuelValue, 0, 5);
		}

		// The slot ends up holding an UpgradeEither card whatever the played card type.
		slot.FillWith(new RBUpgradeEitherCard(new RBFuelCard(fuelValue)));
		upgradeCard.IsInteractable = false;
		player.model.hand.actionCards.RemoveCard(upgradeCard);
		player.model.robot.augmentManager.ActivateFreeUpgrade(slot);

		// Tracks the lowest card fuel value used so far on the player's model.
		if (upgradeCard.FuelValue < player.model.lowestFuelAttackTokenUsed) {
			player.model.lowestFuelAttackTokenUsed = upgradeCard.FuelValue;
		}

		RBRobot opponent = player.model.RetrieveOpponent();
		RBSlotManager.UpdateVisibility(player.model, opponent);

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, upgradeCard.cardType.ToString());
	}
}
