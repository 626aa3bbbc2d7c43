/// <summary>
/// Plays a fueled upgrade card into an empty slot through DoUpgradeMove and then raises OnEnd.
/// Valid needs enough energy, an empty slot and a fueled card, and the chain type follows the
/// card's upgrade type.
/// </summary>
public class RBUpgradeCardMove : RBMove {
	public RBCircuitLayoutSlot slot;
	public RBUpgradeCard upgradeCard;

	public override string DebugInfo {
		get {
			int slotFuelValue = slot.Filled ? slot.FuelValue : 0;
			return ("UPGRADE - SLOT: " + slot.type + " (" + slotFuelValue + "), CARD: " + upgradeCard + " - Weight: " + weight);
		}
	}

	public RBUpgradeCardMove(RBPlayerController _player, RBCircuitLayoutSlot _slot, RBUpgradeCard _upgradeCard, int _energyCost, float _weighting = 1f) : base(_player, _energyCost, _weighting) {
		if (_upgradeCard.cardType == RBCardType.UpgradeAttack) {
			chainMoveType = ChainMoveType.UpgradeAttack;
		} else if (_upgradeCard.cardType == RBCardType.UpgradeDefence) {
			chainMoveType = ChainMoveType.UpgradeDefence;
		} else if (_upgradeCard.cardType == RBCardType.UpgradeEither) {
			chainMoveType = ChainMoveType.UpgradeEither;
		}

		slot = _slot;
		upgradeCard = _upgradeCard;
	}

	protected override bool GetValidState() {
		return (base.GetValidState() && !slot.Filled && upgradeCard.Fueled);
	}

	protected override void CreateInvalidReasons() {
		if (!upgradeCard.Fueled) {
			// Priority 5 sorts ahead of the energy reason at priority 1, so an unfueled card
			// reports that first; a filled slot adds no reason.
			invalidReasons.Add(new RBMoveError(5, "Actions must be fueled before they can be played."));
		}

		if (player.model.Energy < energyCost) {
			invalidReasons.Add(new RBMoveError(1, "Upgrading costs " + energyCost));
		}

		base.CreateInvalidReasons();
	}

	public override void ApplyMove() {
		// For an empty slot, DoUpgradeMove skips the add-and-clamp step and stores the card's own
		// fuel value.
		DoUpgradeMove(slot, upgradeCard);
		DispatchOnEnd();
	}
}
