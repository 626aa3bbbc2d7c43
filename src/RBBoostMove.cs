/*
 * A move that places an action card from the player's hand into a boost slot. Validity comes from
 * the base move check, and the only extra invalid reason is too little energy. Applying it fills
 * the slot, then removes the card from the hand, triggers an equipped free-boost augment, sends an
 * analytics event and signals the end of the move. A fuel boost card is merged with the slot's
 * current fuel. Any other card is slotted as it is.
 */
using UnityEngine;

public class RBBoostMove : RBMove
{
    public RBBoostSlot slot;
    public RBActionCard boostCard;

    public RBBoostMove(RBPlayerController player, RBBoostSlot slot, RBActionCard boostCard, int energyCost, float weighting = 1f)
        : base(player, energyCost, weighting)
    {
        chainMoveType = ChainMoveType.Boost;
        this.slot = slot;
        this.boostCard = boostCard;
    }

    public override string DebugInfo
    {
        get
        {
            int slotFuelValue = 0;
            int cardFuelValue = 0;

            if (slot.Filled)
            {
                slotFuelValue = slot.FuelValue;
            }

            if (boostCard.IsFueled())
            {
                cardFuelValue = boostCard.GetFuelValue();
            }

            return "BOOST - SLOT: " + slot.Name + " ("+ slotFuelValue + "), CARD: " + boostCard + ") - Weight: " + weight;
        }
    }

    protected override bool GetValidState()
    {
        return base.GetValidState();
    }

    protected override void CreateInvalidReasons()
    {
        if (player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(3, "Boosting costs " + energyCost));
        }

        base.CreateInvalidReasons();
    }

    public override void ApplyMove() 
	{ 
        // A fuel boost card does not sit in the slot itself. Its value is added to whatever fuel
        // the slot already holds, and a new standard boost card carrying the sum replaces the slot
        // contents.
        if(boostCard.IsFuelActionCard())
        {
            RBFuelBoostCard fuelBoostCard = (RBFuelBoostCard)boostCard;
            int fuelValue = fuelBoostCard.FuelValue;

            if (slot.Filled)
            {
                fuelValue += slot.FuelValue;
                // The merged value is capped to 0..5. For example, a card of fuel 3 on a slot
                // holding 4 gives 7, which is stored as 5. An empty slot skips the clamp and takes
                // the card's value unchanged.
                fuelValue = Mathf.Clamp(fuelValue, 0, 5);
            }

            slot.FillWith(new RBStandardBoostCard(new RBFuelCard(fuelValue)));
        }
        else
        { 
			slot.FillWith(boostCard);
        }

		// In both branches the played card is disabled and taken out of the hand, even when a new
		// standard card is what ended up in the slot.
		boostCard.IsInteractable = false;

        player.model.hand.actionCards.RemoveCard(boostCard);

		if(player.model.robot.augmentManager.HasEquippedAugmentById(AugmentId.FreeBoost))
		{
			AugmentModel augmentModel = player.model.robot.augmentManager.RetrieveEquippedAugment(AugmentId.FreeBoost);
			augmentModel.Activate();
		}

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, boostCard.cardType.ToString());

		DispatchOnEnd(); 
    }
}
