/*
 * Handles dragging an energy card onto the owner's robot or an energy wheel. Targets come from the
 * energy interactable list, and each hit is turned into an energy move for the robot or wheel
 * robot under the cursor. A hovered robot slot with a valid move gets a HoveringSelectable
 * pedestal outline. When the inherited error check finds nothing, GetMoveErrorFromHit tests
 * circuit slot, boost slot, robot and hovered card in that order and returns the first message,
 * mirroring the damage-card state with the robot rule reversed.
 */
using CardGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBPlayHoldingRBEnergyCardCursorState : RBPlayHoldingRBActionCardCursorState
{
    public RBPlayHoldingRBEnergyCardCursorState()
    {
    }

    /// <summary>
    /// Hides the inherited Card; it casts with as, so it is null when the held item is not an
    /// RBEnergyCardView.
    /// </summary>
    public RBEnergyCardView Card
    {
        get
        {
            return context.heldInteractable as RBEnergyCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveEnergyInteractableList(gameView, context.owner, Card.Card);
    }
    
    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        var robot = GetRobotFromHit(hit);
        var wheelRobot = GetEnergyWheelRobotFromHit(hit);
        var robotView = GetRobotSlotViewFromHit(hit);
        if (robotView != null && robotView.model != context.owner.model)
        {
        }
    }

    /// <summary>
    /// A robot hit takes priority over an energy-wheel hit; with neither, no move is returned.
    /// </summary>
    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var robot = GetRobotFromHit(hit);
        var wheelRobot = GetEnergyWheelRobotFromHit(hit);
        if (robot != null)
        {
            return RBMoveManager.RetrieveValidEnergyMove(context.owner, robot, Card.Card, checkEnergy);
        } else if (wheelRobot != null)
        {
            return RBMoveManager.RetrieveValidEnergyMove(context.owner, wheelRobot, Card.Card, checkEnergy);
        }
        return null;
    }

    /// <summary>
    /// Outlines every hit whose move is valid and that has a robot slot view; valid hits without
    /// one get no outline.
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
                if (robotView != null) { robotView.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.HoveringSelectable); }
            }
        }
        base.ApplyHitEnterOutlines(hitList);
    }

    /// <summary>
    /// Each helper leaves an empty string when it has no objection; any circuit or boost slot
    /// always yields the energy drop-slot message.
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
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_energytoken_drop_slot");
    }

    private void GetMoveErrorFromBoostSlotView(RBBoostSlotView boostSlotView, out string errorMessage)
    {
        errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_energytoken_drop_slot");
    }

    /// <summary>
    /// Energy may only go on the owner's robot, the reverse of the damage-card rule.
    /// </summary>
    private void GetMoveErrorFromRobotSlotView(RBRobotSlotView robotSlotView, out string errorMessage)
    {
        errorMessage = string.Empty;

        if (robotSlotView.model != context.owner.model)
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_energytoken_enemy_robot");
        }
    }

    /// <summary>
    /// Hovering any card that is not an energy card reports the same-colour combo message.
    /// </summary>
    private void GetMoveErrorFromCard(RBCard card, out string errorMessage)
    {
        errorMessage = string.Empty;

        if (!card.IsEnergyCard())
        {
            errorMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_combo_with_same_colour");
        }
    }
}
