/*
 * Cursor state while a hack card is held. Targets come from the hack slot list, and a hit is valid
 * when RBMoveManager returns a hack move for the circuit slot under it. Hovering a filled slot
 * that is not a boost slot previews the change in fuel value.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBHackCardCursorState : RBPlayHoldingRBFuelModCardCursorState
{
    public RBPlayHoldingRBHackCardCursorState()
    {

    }

    public RBHackCardView Card
    {
        get { return context.heldInteractable as RBHackCardView; }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveHackSlotList(gameView, context.owner, Card.Card);
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        RBCircuitLayoutSlot circuitLayoutSlot = GetCircuitSlotFromHit(hit);
        return RBMoveManager.RetrieveValidHackMove(context.owner, circuitLayoutSlot, Card.Card, checkEnergy);
    }

    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        RBCircuitLayoutSlotView cslv = GetCircuitSlotViewFromHit(hit);

        if (cslv != null &&
            cslv.model.Filled &&
            !cslv.IsTypeOf<RBBoostSlotView>())
        {
            int fuelValue = Card.model.GetFuelValue();
            // The sign depends on whose slot it is. Example: a card with fuel value 2 previews +2
            // on the owner's robot and -2 on the opponent's robot.
            if (cslv.robotSlotView.robot.model != context.owner.model)
            {
                fuelValue *= -1;
            }
            cslv.model.UpdateOutcomeValue(fuelValue, show);
        }
    }
}
