/*
 * Cursor state while a lock card is held. Targets come from the lock slot list, and a hit is valid
 * when RBMoveManager returns a lock move for the circuit slot under it. Hovering a filled slot
 * that is not a boost slot shows the lock preview, flagged by whether the slot is on the owner's
 * robot.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBLockCardCursorState : RBPlayHoldingRBNoFuelModCardCursorState
{
    public RBPlayHoldingRBLockCardCursorState()
    {

    }

    public RBLockCardView Card
    {
        get { return context.heldInteractable as RBLockCardView; }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveLockSlotList(gameView, context.owner, Card.Card);
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        RBCircuitLayoutSlot circuitLayoutSlot = GetCircuitSlotFromHit(hit);

        return RBMoveManager.RetrieveValidLockMove(context.owner, circuitLayoutSlot, Card.Card, checkEnergy);
    }

    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        // The base class messages come first: empty slot, boost slot and non-mod card. Only when
        // none of them applies does the circuit slot get the lock-specific check.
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

        // Asks the slot model whether the owner's robot may lock it. When it may not, the
        // already-locked message is used.
        if (!slotView.model.CanBeLocked(context.owner.model))
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_lock_locked_slot");
        }
    }

    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        RBCircuitLayoutSlotView cslv = GetCircuitSlotViewFromHit(hit);

        if (cslv != null &&
            cslv.model.Filled &&
            !cslv.IsTypeOf<RBBoostSlotView>())
        {
            cslv.model.ShowLockOutcome(show, cslv.robotSlotView.model == context.owner.model);
        }
    }
}
