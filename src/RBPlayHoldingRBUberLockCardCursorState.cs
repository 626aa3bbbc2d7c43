/*
 * Holding an uber lock card: targets come from the lock interactable list, a hit becomes a lock
 * move on the hovered robot, and hovering previews the lock outcome on each moddable slot.
 */
using System.Collections.Generic;

public class RBPlayHoldingRBUberLockCardCursorState : RBPlayHoldingRBUberModCardCursorState
{
    public RBPlayHoldingRBUberLockCardCursorState()
    {
    }

    public RBUberLockCardView Card
    {
        get
        {
            return context.heldInteractable as RBUberLockCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveUberLockInteractableList(gameView, context.owner, Card.Card);
    }

    protected override void ShowUberModAnimation(RBRobotSlotView robotView, bool show)
    {
        foreach (var view in robotView.UI.circuitView.slots)
        {
            // Unlike glitch and hack, boost slots are not excluded; the flag tells each slot
            // whether its robot belongs to the owner.
            if (view != null && view.model.CanBeModded) {
                view.model.ShowLockOutcome(show, view.robotSlotView.model == context.owner.model);
            }
        }
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var robot = GetRobotFromHit(hit);
        return RBMoveManager.RetrieveValidUberLockMove(this.context.owner, robot, Card.Card, checkEnergy);
    }
}
