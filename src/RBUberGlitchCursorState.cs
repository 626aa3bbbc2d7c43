/*
 * Targeting state for a held uber-glitch card, where the pad picks a robot slot from the list
 * RBCursorHelper builds for that card. Pointing at a robot previews the card's energy cost and a
 * random outcome on each of that robot's moddable slots except the boost slot. Action1 on a robot
 * slot tries the move, runs it if valid, and then changes to RBGamePadCursorInactiveState either
 * way.
 */
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public class RBUberGlitchCursorState : RBPlayCardCursorState
{
    public RBUberGlitchCursorState() : base()
    {
    }

    /// <summary>
    /// Targets are shown with the Selectable outline.
    /// </summary>
    protected override bool HighlightOutlines
    {
        get
        {
            return true;
        }
    }

    public override void Reason()
    {
        // The base handles cancel, movement and combos onto cards; this adds the robot-slot case.
        base.Reason();

        if (elapsedTimeInState > 0.25f)
        {
            if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
            {
                RBRobotSlotView targetSlotView = CurrentInteractable as RBRobotSlotView;
                if (targetSlotView != null)
                {
                    RBInitiateUberGlitchMove cm = RBMoveManager.RetrieveValidUberGlitchMove(context.currentRobot.Controller, targetSlotView.model, HeldUberGlitchCardView.Card, true);
                    if (cm != null)
                    {
                        context.currentRobot.Controller.moveManager.ExecuteMove(cm);
                    }
                    context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
                }
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveUberGlitchInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldUberGlitchCardView.Card);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        // Runs after the base, so this cost replaces any preview set there. Outcomes are cleared
        // first so the previously aimed robot's preview does not remain.
        if (SelectedRobotSlotView != null)
        {
            int moveEnergy = context.currentRobot.moveCostManager.PlayUberGlitchCardEnergyCost;
            context.currentRobot.TemporarySpendEnergy = moveEnergy;

            ClearSlotOutcomeValues();

            List<RBCircuitLayoutSlotView> targetRobotSlotViews = SelectedRobotSlotView.UI.circuitView.slots;
            foreach (RBCircuitLayoutSlotView i in targetRobotSlotViews)
            {
                if (i != null)
                {
                    if (i.model.CanBeModded && !(i is RBBoostSlotView))
                    {
                        // Removal is previewed only on slots owned by the current robot.
                        bool canRemove = (i.model.RobotOwner == context.currentRobot) ? true : false;

                        i.model.ShowRandomOutcome(true, canRemove);
                    }
                }
            }
        }
    }

    private RBUberGlitchCardView HeldUberGlitchCardView
    {
        get
        {
            return context.heldInteractable as RBUberGlitchCardView;
        }
    }
}
