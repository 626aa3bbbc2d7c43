/*
 * Holding an uber swap card: targets come from the swap interactable list, a hit becomes a swap
 * move on the hovered robot, and hovering previews random outcomes on both robots' matching slots.
 */
using System.Collections.Generic;

public class RBPlayHoldingRBUberSwapCardCursorState : RBPlayHoldingRBUberModCardCursorState
{
    public RBPlayHoldingRBUberSwapCardCursorState()
    {
    }

    public RBUberSwapCardView Card
    {
        get
        {
            return context.heldInteractable as RBUberSwapCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveUberSwapInteractableList(gameView, context.owner, Card.Card);
    }

    /// <summary>
    /// For each slot on the hovered robot, the opponent's slot of the same type is previewed as
    /// well; each side is previewed only if it can be modded, and both pass true as the flag.
    /// </summary>
    protected override void ShowUberModAnimation(RBRobotSlotView robotView, bool show)
    {
        var otherRobot = robotView.model.RetrieveOpponent();
        foreach (var view in robotView.UI.circuitView.slots)
        {
            if (view != null) {
                var slot = view.model;
                var otherRobotSlot = otherRobot.RetrieveCircuitSlot(slot.type);
                if (slot.CanBeModded) { slot.ShowRandomOutcome(show, true); }
                if (otherRobotSlot.CanBeModded) { otherRobotSlot.ShowRandomOutcome(show, true); }
            }
        }
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var robot = GetRobotFromHit(hit);
        // The hit robot is passed as found, even when there is none.
        return RBMoveManager.RetrieveValidUberSwapMove(context.owner, robot, Card.Card, checkEnergy);
    }
}
