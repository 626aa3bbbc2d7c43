/*
 * Targeting state for a held uber-hack card, built like the uber-glitch state. Targets come from
 * RBCursorHelper, and Action1 on a robot slot tries the move, runs it if valid, and then always
 * changes to RBGamePadCursorInactiveState. The preview on each moddable, non-boost slot of the
 * aimed robot is a random hack outcome of size 3, based on the slot's current fuel.
 */
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public class RBUberHackCursorState : RBPlayCardCursorState
{
    public RBUberHackCursorState() : base()
    {
    }

    protected override bool HighlightOutlines
    {
        get
        {
            return true;
        }
    }

    public override void Reason()
    {
        base.Reason();

        if (elapsedTimeInState > 0.25f)
        {
            if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
            {
                RBRobotSlotView targetSlotView = CurrentInteractable as RBRobotSlotView;
                // Presses on anything other than a robot slot view are left to the base class.
                if (targetSlotView != null)
                {
                    RBInitiateUberHackMove cm = RBMoveManager.RetrieveValidUberHackMove(context.currentRobot.Controller, targetSlotView.model, HeldUberHackCardView.Card, true);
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
        context.interactableList = RBCursorHelper.RetrieveUberHackInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldUberHackCardView.Card);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();
        
        // Sets the card's cost as the energy preview and clears earlier outcomes before drawing
        // new ones.
        if ( SelectedRobotSlotView != null )
        {
			int moveEnergy = context.currentRobot.moveCostManager.PlayUberHackCardEnergyCost;
			context.currentRobot.TemporarySpendEnergy = moveEnergy;

			ClearSlotOutcomeValues();

            List<RBCircuitLayoutSlotView> targetRobotSlotViews = SelectedRobotSlotView.UI.circuitView.slots;
            foreach (RBCircuitLayoutSlotView i in targetRobotSlotViews)
            {
                if (i != null)
                {
                    if (i.model.CanBeModded && !(i is RBBoostSlotView))
                    {
                        int fuelValue = i.model.FuelValue;
                        // Positive 3 when aiming at the current robot and -3 at any other. The
                        // sign follows the aimed robot, not the slot's owner. Example: a slot with
                        // fuel 5 on the opponent previews ShowRandomHackOutcome(5, -3, true).
                        int hackAmount = 3;
                        if (SelectedRobotSlotView.model != context.currentRobot)
                        {
                            hackAmount = -hackAmount;
                        }

                        i.model.ShowRandomHackOutcome(fuelValue, hackAmount, true);
                    }
                }
            }
		}
    }

    private RBUberHackCardView HeldUberHackCardView
    {
        get
        {
            // Null if the held item is not an uber-hack card view.
            return context.heldInteractable as RBUberHackCardView;
        }
    }
}
