/*
 * Drives gamepad play of a held hack card onto a circuit layout slot. After more than 0.25 seconds
 * in the state, pressing Action1 on a circuit slot runs the valid hack move if the move manager
 * returns one. It then moves the cursor to the inactive state. While browsing, the selected slot
 * previews the hack energy cost and the fuel change the card would cause.
 */
using UnityEngine;

public class RBHackCursorState : RBPlayCardCursorState
{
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

        if (elapsedTimeInState <= 0.25f)
        {
            return;
        }

        if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
        {
            var slotView = CurrentInteractable as RBCircuitLayoutSlotView;
            if (slotView != null)
            {
                var validMove = RBMoveManager.RetrieveValidHackMove(context.currentRobot.Controller, slotView.model, HeldHackCardView.Card, true);
                if (validMove != null)
                {
                    context.currentRobot.Controller.moveManager.ExecuteMove(validMove);
                }

                context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveHackSlotList(context.scene.view.view, context.currentRobot.Controller, HeldHackCardView.Card);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        if (SelectedSlotView != null)
        {
            var energyCost = context.currentRobot.moveCostManager.PlayHackCardEnergyCost;
            context.currentRobot.TemporarySpendEnergy = energyCost;

            ClearSlotOutcomeValues();
            var fuelValue = HeldHackCardView.Card.FuelValue;
            // Fuel shows as a gain on the current robot's own slots and as a loss on any other
            // robot's slot. A card with FuelValue 3 shows +3 on an own slot and -3 on another
            // robot's slot.
            if (SelectedSlotView.robotSlotView.robot.model != context.currentRobot)
            {
                fuelValue *= -1;
            }

            SelectedSlotView.model.UpdateOutcomeValue(fuelValue, true);
        }
    }

    protected override ICursorInteractable RetrieveFirstInteractable()
    {
        // Same starting rule as glitch: the current robot's lowest-fueled slot, otherwise the
        // first slot.
        ICursorInteractable result = RetrieveLowestFueledSlot(context.currentRobot);
        if (result == null)
        {
            result = RetrieveFirstSlot(true);
        }

        return result;
    }

    RBHackCardView HeldHackCardView
    {
        get
        {
            return context.heldInteractable as RBHackCardView;
        }
    }

    protected override string GetNoMovesErrorMessage()
    {
        // Error text for when no hack move is possible, looked up by localization key.
        return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_moves_available_hack");
    }
}
