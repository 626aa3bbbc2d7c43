/*
 * Holding an uber glitch card: targets come from the glitch interactable list, a hit becomes a
 * glitch move on the hovered robot, and hovering previews a random outcome on each moddable
 * circuit slot.
 */
using System.Collections.Generic;

public class RBPlayHoldingRBUberGlitchCardCursorState : RBPlayHoldingRBUberModCardCursorState
{
    public RBPlayHoldingRBUberGlitchCardCursorState()
    {
    }

    public RBUberGlitchCardView Card
    {
        get
        {
            return context.heldInteractable as RBUberGlitchCardView;
        }
    }

    protected override List<ICursorInteractable> RetrieveInteractableList()
    {
        return RBCursorHelper.RetrieveUberGlitchInteractableList(gameView, context.owner, Card.Card);
    }

    /// <summary>
    /// Boost slots and slots that cannot be modded are skipped; the flag passed on is true when the
    /// slot's robot is the current-turn robot.
    /// </summary>
    protected override void ShowUberModAnimation(RBRobotSlotView robotView, bool show)
    {
        foreach (var view in robotView.UI.circuitView.slots)
        {
            if (view != null && view.model.CanBeModded && !view.IsTypeOf<RBBoostSlotView>()) {
                var isOppenent = (view.model.RobotOwner == context.gameModel.CurrentTurnRobot);
                view.model.ShowRandomOutcome(show, isOppenent);
            }
        }
    }

    public override RBMove GetValidMoveFromHit(RaycastResult hit, bool checkEnergy)
    {
        var robot = GetRobotFromHit(hit);
        // The hit robot is passed as found, even when there is none.
        return RBMoveManager.RetrieveValidUberGlitchMove(this.context.owner, robot, Card.Card, checkEnergy);
    }
}
