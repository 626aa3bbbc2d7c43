/*
 * Drives gamepad play of a held cash card onto a robot slot rather than a circuit slot. After more
 * than 0.25 seconds in the state, pressing Action1 on a robot slot view runs the valid cash move
 * if the move manager returns one. It then goes back to card selection either way.
 */
using UnityEngine;

public class RBCashCursorState : RBPlayCardCursorState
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
            var slotView = CurrentInteractable as RBRobotSlotView;
            if (slotView != null)
            {
                var validMove = RBMoveManager.RetrieveValidCashMove(context.currentRobot.Controller, slotView.model, HeldCashCardView.Card, true);
                if (validMove != null)
                {
                    context.currentRobot.Controller.moveManager.ExecuteMove(validMove);
                }

                context.stateMachine.ChangeState("RBSelectCardCursorState");
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveCashInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldCashCardView.Card);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        // Only the cash energy cost is previewed; no slot outcome values are cleared or updated
        // here.
        if (SelectedRobotSlotView != null)
        {
            var energyCost = context.currentRobot.moveCostManager.PlayCashCardEnergyCost;
            context.currentRobot.TemporarySpendEnergy = energyCost;
        }
    }

    /// <summary>
    /// Null when the held interactable is not a cash card view.
    /// </summary>
    RBCashCardView HeldCashCardView
    {
        get
        {
            return context.heldInteractable as RBCashCardView;
        }
    }
}
