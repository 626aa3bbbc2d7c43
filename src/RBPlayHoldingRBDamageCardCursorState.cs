/*
 * Handles dragging a damage card. Targets come from the damage interactable list, and each hit is
 * turned into a damage move against the robot under the cursor. A hovered robot with a valid move
 * gets a HoveringSelectable pedestal outline, and an opposing robot also shows a damage-token
 * preview. When the inherited error check finds nothing, GetMoveErrorFromHit tests circuit slot,
 * boost slot, robot and hovered card in that order and returns the first message found.
 */
using CardGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBDamageCardCursorState : RBPlayHoldingRBActionCardCursorState
{
    public RBPlayHoldingRBDamageCardCursorState()
    {
    }

    /// <summary>
    /// Hides the inherited Card; it casts with as, so it is null when the held item is another view
    /// type.
    /// </summary>
    public RBDamageCardView Card
    {
        get
        {
            return context.heldInteractable as RBDamageCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveDamageInteractableList(gameView, context.owner, Card.Card);
    }
    
    /// <summary>
    /// Only an opposing robot shows the damage-token animation; the owner's robot and hits without
    /// a robot change nothing.
    /// </summary>
    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        
        var robotView = GetRobotSlotViewFromHit(hit);
        if (robotView != null && robotView.model != context.owner.model)
        {
            robotView.UI.healthRenderer.ShowDamageTokenAnimation(show);
        }
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var robot = GetRobotFromHit(hit);
        
        // The robot is passed on even when the hit holds none; RetrieveValidDamageMove decides the
        // result.
        return RBMoveManager.RetrieveValidDamageMove(context.owner, robot, Card.Card, checkEnergy);
    }

    /// <summary>
    /// Outlines the pedestal of every hit robot with a valid move, not just the first, then runs
    /// the inherited pass.
    /// </summary>
    protected override void ApplyHitEnterOutlines(List<RaycastResult> hitList)
    {
        for (int i = 0; i < hitList.Count; i++)
        {
            var hit = hitList[i];
            var move = GetValidMoveFromHit(hit, true);
            if (move != null)
            {
                var robotView = GetRobotSlotViewFromHit(hit);
                robotView.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.HoveringSelectable);
            }
        }
        base.ApplyHitEnterOutlines(hitList);
    }

    /// <summary>
    /// Each helper writes an empty string when it has no objection, which lets the chain move on to
    /// the next target kind; any circuit or boost slot always yields the drop-slot message.
    /// </summary>
    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        var baseError = base.GetMoveErrorFromHit(_hit);
        if (baseError == string.Empty)
        {
            var errorMessage = string.Empty;

            var circuitSlot = GetCircuitSlotViewFromHit(_hit);
            if (circuitSlot != null) { GetMoveErrorFromSlotView(circuitSlot, out errorMessage); }
            if (errorMessage != string.Empty) { return errorMessage; }

            var boosterSlot = GetBoostSlotViewFromHit(_hit);
            if (boosterSlot != null) { GetMoveErrorFromBoostSlotView(boosterSlot, out errorMessage); }
            if (errorMessage != string.Empty) { return errorMessage; }

            var robotSlot = GetRobotSlotViewFromHit(_hit);
            if (robotSlot != null) { GetMoveErrorFromRobotSlotView(robotSlot, out errorMessage); }
            if (errorMessage != string.Empty) { return errorMessage; }

            var actionCard = GetActionCardFromHit(_hit);
            if (actionCard != null) { GetMoveErrorFromCard(actionCard, out errorMessage); }
            if (errorMessage != string.Empty) { return errorMessage; }

        }
        else
        {
            return baseError;
        }

        return string.Empty;
    }
    
    private void GetMoveErrorFromSlotView(RBCircuitLayoutSlotView slotView, out string errorMessage)
    {
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_damagetoken_drop_slot");
    }

    private void GetMoveErrorFromBoostSlotView(RBBoostSlotView boostSlotView, out string errorMessage)
    {
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_damagetoken_drop_slot");
    }

    /// <summary>
    /// Damage may not be dropped on the owner's own robot.
    /// </summary>
    private void GetMoveErrorFromRobotSlotView(RBRobotSlotView robotSlotView, out string errorMessage)
    {
        errorMessage = string.Empty;

        if (robotSlotView.model == context.owner.model)
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_damagetoken_own_robot");
        }
    }

    /// <summary>
    /// Hovering any card that is not a damage card reports the same-colour combo message.
    /// </summary>
    private void GetMoveErrorFromCard(RBCard card, out string errorMessage)
    {
        errorMessage = string.Empty;

        if (!card.IsDamageCard())
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_with_same_colour");
        }
    }
}
