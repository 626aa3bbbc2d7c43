/*
 * Drives gamepad play of a held glitch card onto a circuit layout slot. After more than 0.25
 * seconds in the state, pressing Action1 on a circuit slot runs the valid glitch move if one
 * exists. It then sends the cursor to the inactive state rather than back to card selection. While
 * browsing, each selected slot previews the glitch energy cost and a random outcome.
 */
using UnityEngine;

public class RBGlitchCursorState : RBPlayCardCursorState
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
                var validMove = RBMoveManager.RetrieveValidGlitchMove(context.currentRobot.Controller, slotView.model, HeldGlitchCardView.Card, true);
                if (validMove != null)
                {
                    context.currentRobot.Controller.moveManager.ExecuteMove(validMove);
                }

                // The cursor goes inactive even when no valid move was found.
                context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveGlitchSlotList(context.scene.view.view, context.currentRobot.Controller, HeldGlitchCardView.Card);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        if (SelectedSlotView != null)
        {
            var energyCost = context.currentRobot.moveCostManager.PlayGlitchCardEnergyCost;
            context.currentRobot.TemporarySpendEnergy = energyCost;

            ClearSlotOutcomeValues();
            // The preview is told whether the slot belongs to the robot whose turn it is, compared
            // by robot model.
            var isRobotFriendly = SelectedSlotView.robotSlotView.robot.model == context.currentRobot;
            SelectedSlotView.model.ShowRandomOutcome(true, isRobotFriendly);
        }
    }

    protected override ICursorInteractable RetrieveFirstInteractable()
    {
        // The cursor starts on the current robot's lowest-fueled slot, or on the first slot when
        // that returns null.
        ICursorInteractable result = RetrieveLowestFueledSlot(context.currentRobot);
        if (result == null)
        {
            result = RetrieveFirstSlot(true);
        }

        return result;
    }

    RBGlitchCardView HeldGlitchCardView
    {
        get
        {
            return context.heldInteractable as RBGlitchCardView;
        }
    }

    protected override string GetNoMovesErrorMessage()
    {
        // Error text for when no glitch move is possible, looked up by localization key.
        return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_moves_available_glitch");
    }
}
