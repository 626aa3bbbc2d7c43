/// <summary>
/// Drives the gamepad cursor while a held swap card is aimed at a circuit slot. Targets are the
/// slots where a swap is valid, and Action1 after 0.25 seconds runs a still-valid swap and then
/// moves to RBGamePadCursorInactiveState. Highlighting a slot previews the swap energy cost. It
/// also previews the fuel change for that slot and for the same-typed slot on the opposing robot,
/// or a random outcome for both when either one must show stealth. The first target is the player's
/// own slot that would gain the most fuel.
/// </summary>
public class RBSwapCursorState : RBPlayCardCursorState
{
    public RBSwapCursorState()
    {

    }

    protected override bool HighlightOutlines { get { return true; } }

    public override void Reason()
    {
        base.Reason();

        // As in the lock state, input counts only after 0.25 seconds and is read from the robot's
        // own input controller.
        if (elapsedTimeInState > 0.25f && context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1))
        {
            RBCircuitLayoutSlotView nextSlot = CurrentInteractable as RBCircuitLayoutSlotView;

            if (nextSlot != null)
            {
                RBInitiateSwapMove swapMove = RBMoveManager.RetrieveValidSwapMove(context.currentRobot.Controller, nextSlot.model, HeldSwapCardView.Card, true);

                if (swapMove != null)
                {
                    context.currentRobot.Controller.moveManager.ExecuteMove(swapMove);
                }

                // Leaving for the inactive state happens whenever a slot is under the cursor,
                // whether or not a swap was executed.
                context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
            }
        }
    }

    protected override void RetrieveMoveInteractableList()
    {
        context.interactableList = RBCursorHelper.RetrieveSwapSlotList(context.scene.view.view,
                                                                       context.currentRobot.Controller,
                                                                       HeldSwapCardView.Card);
    }

    protected override void OnCurrentInteractableChanged()
    {
        base.OnCurrentInteractableChanged();

        if (SelectedSlotView != null)
        {
            int swapCardCost = context.currentRobot.moveCostManager.PlaySwapCardEnergyCost;

            context.currentRobot.TemporarySpendEnergy = swapCardCost;

            // The opposing slot is looked up from the highlighted slot's own robot through
            // RetrieveOpponent, matched by slot type.
            RBRobot opponentRobot = SelectedSlotView.robotSlotView.robot.model.RetrieveOpponent();
            RBCircuitLayoutSlot opponentCircuitSLot = opponentRobot.RetrieveCircuitSlot(SelectedSlotView.model.type);

            ClearSlotOutcomeValues();

            // If either slot must show stealth, both get a random outcome preview and no fuel
            // difference is computed.
            if (SelectedSlotView.model.HasToShowStealth || opponentCircuitSLot.HasToShowStealth)
            {
                SelectedSlotView.model.ShowRandomOutcome(true, true);
                opponentCircuitSLot.ShowRandomOutcome(true, true);
            }
            else
            {
                // The two outcome values are mirror images. With the selected slot at fuel 2 and
                // the opposing slot at 5, the selected slot shows +3 and the opposing slot shows
                // -3.
                int selectedSlotOutcomeValue = opponentCircuitSLot.FuelValue - SelectedSlotView.model.FuelValue;
                int opponentSlotOutcomeValue = SelectedSlotView.model.FuelValue - opponentCircuitSLot.FuelValue;

                SelectedSlotView.model.UpdateOutcomeValue(selectedSlotOutcomeValue, true);
                opponentCircuitSLot.UpdateOutcomeValue(opponentSlotOutcomeValue, true);
            }
        }
    }

    protected override ICursorInteractable RetrieveFirstInteractable()
    {
        ICursorInteractable firstInteractable = RetrieveBestSwapSlot(context.currentRobot);

        if(firstInteractable == null)
        {
            firstInteractable = RetrieveFirstSlot(false);
        }


        return firstInteractable;
    }

    /// <summary>
    /// This picks the owner's slot with the largest positive gain, measured as opposing fuel minus
    /// own fuel; a gain of 0 or less is never chosen, and ties keep the first slot. For example,
    /// own 1 against 4 (gain 3) beats own 2 against 3 (gain 1). When no slot gains anything, the
    /// result is null and RetrieveFirstSlot(false) is used instead.
    /// </summary>
    ICursorInteractable RetrieveBestSwapSlot(RBRobot owner)
    {
        int highestFuelDifferential = 0;
        RBRobot opponent = owner.RetrieveOpponent();
        ICursorInteractable retrieveInteractable = null;


        foreach (ICursorInteractable interactable in context.interactableList)
        {
            RBCircuitLayoutSlotView circuitSlotView = interactable as RBCircuitLayoutSlotView;

            if (circuitSlotView != null && circuitSlotView.model.RobotOwner == owner)
            {
                RBCircuitLayoutSlot opponentCircuitSlot = opponent.RetrieveCircuitSlot(circuitSlotView.model.type);

                int fuelDifferential = opponentCircuitSlot.FuelValue - circuitSlotView.model.FuelValue;

                if (fuelDifferential > highestFuelDifferential)
                {
                    highestFuelDifferential = fuelDifferential;
                    retrieveInteractable = circuitSlotView;
                }
            }
        }


        return retrieveInteractable;
    }

    /// <summary>
    /// This is the held interactable seen as a swap card view; its Card feeds the list builder and
    /// the swap validity check.
    /// </summary>
    RBSwapCardView HeldSwapCardView
    {
        get
        {
            return context.heldInteractable as RBSwapCardView;
        }
    }

    protected override string GetNoMovesErrorMessage()
    {
        return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_moves_available_swap");
    }
}
