/// <summary>
/// Drives the gamepad cursor while a held lock card is aimed at a circuit slot. Targets are the
/// slots where a lock move is valid, and the first target is the player's own slot with the highest
/// fuel, falling back to RetrieveFirstSlot(false). Highlighting a slot previews the lock energy
/// cost and its lock outcome. After 0.25 seconds, Action1 on a slot runs the lock if it is still
/// valid and then moves to RBGamePadCursorInactiveState.
/// </summary>
public class RBLockCursorState : RBPlayCardCursorState
{
    public RBLockCursorState()
    {

    }

    protected override bool HighlightOutlines { get { return true; } }

    public override void Reason()
    {
        base.Reason();

        // Only an Action1 press after 0.25 seconds counts, and it is read from the robot's own
        // input controller.
        if (elapsedTimeInState > 0.25f && context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
        {
            RBCircuitLayoutSlotView nextSlot = CurrentInteractable as RBCircuitLayoutSlotView;

            if(nextSlot != null)
            {
                RBInitiateLockMove lockMove = RBMoveManager.RetrieveValidLockMove(context.currentRobot.Controller, nextSlot.model, HeldLockCardView.Card, true);

                if(lockMove != null)
                {
                    context.currentRobot.Controller.moveManager.ExecuteMove(lockMove);
                }

                // The state changes to inactive whenever the cursor is on a circuit slot, even
                // when the lock move came back null and nothing was executed.
                context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveLockSlotList(context.scene.view.view,
                                                                       context.currentRobot.Controller,
                                                                       HeldLockCardView.Card);
    }


    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        // Earlier outcome previews are cleared first. The lock preview is then shown with a flag
        // that is true when the slot belongs to the current robot.
        if (SelectedSlotView != null)
        {
            int lockCardCost = context.currentRobot.moveCostManager.PlayLockCardEnergyCost;

            context.currentRobot.TemporarySpendEnergy = lockCardCost;

            ClearSlotOutcomeValues();

            SelectedSlotView.model.ShowLockOutcome(true, SelectedSlotView.robotSlotView.model == context.currentRobot);
        }
    }

    protected override ICursorInteractable RetrieveFirstInteractable()
    {
        ICursorInteractable firstInteractable = RetrieveBestLockSlot(context.currentRobot);

        if(firstInteractable == null)
        {
            firstInteractable = RetrieveFirstSlot(false);
        }


        return firstInteractable;
    }

    /// <summary>
    /// Only the owner's slots count. Because the comparison is strictly greater than a starting
    /// value of 0, slots with fuel 0 or less never win, and ties keep the earlier slot. For
    /// example, fuels 0, 3, 3 return the first slot with 3, and all zeros return null, which
    /// triggers the fallback.
    /// </summary>
    ICursorInteractable RetrieveBestLockSlot(RBRobot owner)
    {
        int highestFuelValue = 0;
        ICursorInteractable retrieveInteractable = null;


        foreach (ICursorInteractable interactable in context.interactableList)
        {
            RBCircuitLayoutSlotView circuitSlotView = interactable as RBCircuitLayoutSlotView;

            if (circuitSlotView != null && circuitSlotView.model.RobotOwner == owner)
            {
                int circuitSlotFuelValue = circuitSlotView.model.FuelValue;

                if (circuitSlotFuelValue > highestFuelValue)
                {
                    highestFuelValue = circuitSlotFuelValue;
                    retrieveInteractable = circuitSlotView;
                }
            }
        }


        return retrieveInteractable;
    }

    /// <summary>
    /// This is the held interactable seen as a lock card view; its Card is the card used in every
    /// lock lookup in this state.
    /// </summary>
    RBLockCardView HeldLockCardView
    {
        get
        {
            return context.heldInteractable as RBLockCardView;
        }
    }

    protected override string GetNoMovesErrorMessage()
    {
        return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_moves_available_lock");
    }
}
