/*
 * Cursor state while a cash card is held, with robots as its targets. A hit is valid when
 * RBMoveManager returns a cash move for the robot under it, and each valid robot gets a
 * HoveringSelectable outline on its pedestal. Once the base check passes, error messages refuse
 * every circuit slot and boost slot, an enemy robot, and any card that is not a cash card.
 */
using CardGame;
using CardGameDef;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBCashCardCursorState : RBPlayHoldingRBActionCardCursorState
{
    public RBPlayHoldingRBCashCardCursorState()
    {

    }

    /// <summary>
    /// Typed as RBCashCardView. Card.Card is the card model that is passed to the helper and to the
    /// move manager.
    /// </summary>
    public RBCashCardView Card
    {
        get { return context.heldInteractable as RBCashCardView; }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveCashInteractableList(gameView, context.owner, Card.Card);
    }

    /// <summary>
    /// The target is the robot under the hit, not a slot. checkEnergy is passed through unchanged.
    /// </summary>
    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        RBRobot robot = GetRobotFromHit(hit);

        return RBMoveManager.RetrieveValidCashMove(context.owner, robot, Card.Card, checkEnergy);
    }

    protected override void ApplyHitEnterOutlines(List<RaycastResult> hitList)
    {
        // Every hit is tried. For each hit that yields a valid move, the pedestal of the robot
        // slot under it is outlined.
        for (int i = 0; i < hitList.Count; i++)
        {
            RaycastResult hit = hitList[i];

            RBMove move = GetValidMoveFromHit(hit, true);
            if (move != null)
            {
                RBRobotSlotView robotSlot = GetRobotSlotViewFromHit(hit);
                robotSlot.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.HoveringSelectable);
            }
        }

        base.ApplyHitEnterOutlines(hitList);
    }

    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        // Checks run in this order: base, circuit slot, boost slot, robot, card. The first
        // non-empty message wins. Since any circuit slot produces a message, a hit on a circuit
        // slot never reaches the robot check.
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

            RBBoostSlotView boostSlot = GetBoostSlotViewFromHit(_hit);
            if (boostSlot != null)
            {
                GetMoveErrorFromBoostSlotView(boostSlot, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }

            RBRobotSlotView robotSlot = GetRobotSlotViewFromHit(_hit);
            if (robotSlot != null)
            {
                GetMoveErrorFromRobotSlotView(robotSlot, out localErrorMessage);
            }

            if (localErrorMessage != string.Empty)
            {
                return localErrorMessage;
            }

            RBActionCard card = GetActionCardFromHit(_hit);
            if (card != null)
            {
                GetMoveErrorFromCard(card, out localErrorMessage);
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
        // Sets the message for every slot it is given. Cash can never be dropped on a circuit
        // slot.
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_cash_drop_slot");
    }

    void GetMoveErrorFromBoostSlotView(RBBoostSlotView boostSlotView, out string errorMessage)
    {
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_cash_drop_slot");
    }

    void GetMoveErrorFromRobotSlotView(RBRobotSlotView robotSlotView, out string errorMessage)
    {
        errorMessage = string.Empty;
        // Only the owner's own robot is accepted. The robot slot's model is compared against the
        // owner's model.
        if (robotSlotView.model != context.owner.model)
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_cash_enemy_robot");
        }
    }

    void GetMoveErrorFromCard(RBCard card, out string errorMessage)
    {
        errorMessage = string.Empty;

        // Combining with a card is refused unless the hit card is also a cash card.
        if (!card.IsCashCard())
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_with_same_colour");
        }
    }
}
