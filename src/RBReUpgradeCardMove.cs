/// <summary>
/// Upgrades a slot that is already filled, adding the card's fuel to it through DoUpgradeMove and
/// then raising OnEnd. Valid needs enough energy, a filled slot and a fueled card, but only the
/// energy shortfall yields a reason.
/// </summary>
public class RBReUpgradeCardMove : RBMove {
	public RBCircuitLayoutSlot slot;
	public RBUpgradeCard upgradeCard;
	public override string DebugInfo {
		get {
			int slotFuelValue = slot.Filled ? slot.FuelValue : 0;
			return ("RE-UPGRADE - SLOT: " + slot.type + " (" + slotFuelValue + "), CARD: " + upgradeCard + " - weight: " + weight);
		}
	}

	public RBReUpgradeCardMove(RBPlayerController _player, RBCircuitLayoutSlot _slot, RBUpgradeCard _upgradeCard, int _energyCost, float _weighting = 1f) : base(_player, _energyCost, _weighting) {
		// Card types outside the three upgrade types leave chainMoveType at its default.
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
		return (base.GetValidState() && slot.Filled && upgradeCard.Fueled);
	}

	protected override void CreateInvalidReasons() {
		if (player.model.Energy < energyCost) {
			invalidReasons.Add(new RBMoveError(1, "Re-upgrading costs " + energyCost));
		}

		base.CreateInvalidReasons();
	}

	public override void ApplyMove() {
		DoUpgradeMove(slot, upgradeCard);
		// OnEnd lets the move manager notify listeners and rebuild the move list.
		DispatchOnEnd();
	}
}
