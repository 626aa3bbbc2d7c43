/*
 * Drives gamepad play of a held boost card onto a boost slot. Once the state has run past 0.25
 * seconds, pressing Action1 on a boost slot view asks the move manager for a valid boost move,
 * runs it if one comes back, and returns to card selection. Each time the cursor lands on a slot,
 * it previews the boost energy cost. For filled boost slots it also previews the card's fuel value
 * as the slot outcome.
 */
using UnityEngine;

public class RBBoostCursorState : RBPlayCardCursorState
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

        // Input is ignored until more than 0.25 seconds have passed in this state; at exactly 0.25
        // it still returns.
        if (elapsedTimeInState <= 0.25f)
        {
            return;
        }

        if (context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
        {
            var slotView = CurrentInteractable as RBBoostSlotView;
            if (slotView != null)
            {
                var validMove = RBMoveManager.RetrieveValidBoostMove(context.currentRobot.Controller, slotView.model, HeldBoostCardView.model, true);
                if (validMove != null)
                {
                    context.currentRobot.Controller.moveManager.ExecuteMove(validMove);
                }

                // Card selection resumes whether or not a valid move was found.
                context.stateMachine.ChangeState("RBSelectCardCursorState");
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveBoostInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldBoostCardView.model);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        if (SelectedSlotView != null)
        {

            var energyCost = context.currentRobot.moveCostManager.PlayBoostCardEnergyCost;
            context.currentRobot.TemporarySpendEnergy = energyCost;

            ClearSlotOutcomeValues();


            // Only filled boost slots get an outcome preview; other slots keep the values just
            // cleared.
            if (SelectedSlotView.model.Filled && TypeX.IsTypeOf<RBBoostSlotView>(SelectedSlotView))
            {
                
                var fuelValue = HeldBoostCardView.model.GetFuelValue();
                SelectedSlotView.model.UpdateOutcomeValue(fuelValue, true);
            }
        }
    }

    /// <summary>
    /// Null when the held interactable is not an action card view.
    /// </summary>
    RBActionCardView HeldBoostCardView
    {
        get
        {
            return context.heldInteractable as RBActionCardView;
        }
    }
}
