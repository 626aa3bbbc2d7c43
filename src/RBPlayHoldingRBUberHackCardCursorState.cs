/*
 * Holding an uber hack card: targets come from the hack interactable list, a hit becomes a hack
 * move on the hovered robot, and hovering previews a hack outcome on each moddable circuit slot.
 */
using System.Collections.Generic;

public class RBPlayHoldingRBUberHackCardCursorState : RBPlayHoldingRBUberModCardCursorState
{
    public RBPlayHoldingRBUberHackCardCursorState()
    {
    }

    public RBUberHackCardView Card
    {
        get
        {
            return context.heldInteractable as RBUberHackCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveUberHackInteractableList(gameView, context.owner, Card.Card);
    }

    protected override void ShowUberModAnimation(RBRobotSlotView robotView, bool show)
    {
        // Boost slots and slots that cannot be modded are skipped.
        foreach (var view in robotView.UI.circuitView.slots)
        {
            if (view != null && view.model.CanBeModded && !view.IsTypeOf<RBBoostSlotView>()) {
                // The preview starts from the slot's current fuel value with a shift of 3, negated
                // to -3 on a robot not owned by this player, e.g. fuel 2 previews with 2 and -3 on
                // an opponent.
                var slotLevel1 = view.model.FuelValue;
                var level = 3;
                if (robotView.model != context.owner.model) { level = -level; }
                view.model.ShowRandomHackOutcome(slotLevel1, level, show);
            }
        }
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var robot = GetRobotFromHit(hit);
        return RBMoveManager.RetrieveValidUberHackMove(context.owner, robot, Card.Card, checkEnergy);
    }
}
