/*
 * Cursor state while a swap card is held. Targets come from the swap slot list, and a hit is valid
 * when RBMoveManager returns a swap move for the circuit slot under it. The preview pairs the
 * hovered slot with the opponent's slot in the same attack and top position, and shows the fuel
 * change each would get. Errors add one check to those of the base class: the owner's own slot in
 * that position must be filled.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBSwapCardCursorState : RBPlayHoldingRBNoFuelModCardCursorState
{
    public RBPlayHoldingRBSwapCardCursorState()
    {

    }

    public RBSwapCardView Card
    {
        get { return context.heldInteractable as RBSwapCardView; }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveSwapSlotList(gameView, context.owner, Card.Card);
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        RBCircuitLayoutSlot circuitLayoutSlot = GetCircuitSlotFromHit(hit);
        return RBMoveManager.RetrieveValidSwapMove(context.owner, circuitLayoutSlot, Card.Card, checkEnergy);
    }

    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        RBCircuitLayoutSlotView cslv = GetCircuitSlotViewFromHit(hit);

        if (cslv != null && cslv.model.Filled)
        {
            // Finds the robot opposing the hovered slot's owner, so hovering either side pairs the
            // slot with its counterpart on the other robot.
            RBRobotSlotView robotSlotView = gameView.battlefield.RetrieveRobotSlotViewByRobotModel(cslv.model.RobotOwner.RetrieveOpponent());
            RBCircuitLayoutSlotView circuitSlotView = robotSlotView.UI.circuitView.RetrieveSlotView(cslv.isAttack, cslv.isTop);

            if (circuitSlotView.model.Filled)
            {
                // When either slot must stay hidden by stealth, both slots show random outcomes
                // instead of real numbers.
                if (cslv.model.HasToShowStealth || circuitSlotView.model.HasToShowStealth)
                {
                    cslv.model.ShowRandomOutcome(show,true);
                    circuitSlotView.model.ShowRandomOutcome(show,true);
                }
                else
                {
                    // Each slot previews the difference to the fuel it would receive. Example: if
                    // the hovered slot holds 3 and the opposite slot holds 5, the hovered slot
                    // previews +2 and the opposite slot previews -2.
                    int fuelValueA = circuitSlotView.model.FuelValue - cslv.model.FuelValue;
                    int fuelValueB = cslv.model.FuelValue - circuitSlotView.model.FuelValue;

                    cslv.model.UpdateOutcomeValue(fuelValueA, show);
                    circuitSlotView.model.UpdateOutcomeValue(fuelValueB, show);
                }
            }
        }
    }

    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        // The base class messages take precedence. Only after they pass is the owner's matching
        // slot checked.
        string errorMessage = base.GetMoveErrorFromHit(_hit);

        if (errorMessage == string.Empty)
        {

            string localErrorMessage = string.Empty;

            RBCircuitLayoutSlotView circuitSlotView = GetCircuitSlotViewFromHit(_hit);
            if (circuitSlotView != null)
            {
                GetMoveErrorFromSlotView(circuitSlotView, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }
        }
        else
        {
            return errorMessage;
        }

        return string.Empty;
    }

    void GetMoveErrorFromSlotView(RBCircuitLayoutSlotView slotView, out string errorMessage)
    {
        errorMessage = string.Empty;

        // Looks up the owner's slot at the same attack and top position as the hovered slot. When
        // the owner's robot is hovered, this is the hovered slot itself. The swap is refused while
        // that slot is empty.
        RBRobotSlotView robotSlotView = gameView.battlefield.RetrieveRobotSlotViewByRobotModel(context.owner.model);
        RBCircuitLayoutSlotView circuitSlotView = robotSlotView.UI.circuitView.RetrieveSlotView(slotView.isAttack, slotView.isTop);

        if (!circuitSlotView.model.Filled)
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_swap_own_slot_empty");
        }
    }
}
