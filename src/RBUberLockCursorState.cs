/*
 * Lets the current robot play a held uber lock card on a robot slot. Selecting a robot previews
 * its energy cost and a lock outcome on each moddable circuit slot of that robot. An Action1 press
 * on a robot slot, made after the first 0.25 seconds in the state, executes a valid uber lock move
 * if one exists and then switches to "RBGamePadCursorInactiveState" either way.
 */
using CardGame;
using UnityEngine;

public class RBUberLockCursorState : RBPlayCardCursorState
{
	
	#region Constructors
	
	public RBUberLockCursorState()
	{

	}

	#endregion
	
	#region Properties

	protected override bool HighlightOutlines { get { return true; } }


	#endregion

	#region State Functions

	public override void Reason()
	{
		base.Reason();

		if (elapsedTimeInState <= 0.25f || context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1) == false)
			return;

		var CurrentRobotSlotView = CurrentInteractable as RBRobotSlotView;
		if (CurrentRobotSlotView != null)
		{
			var uberLockMove = RBMoveManager.RetrieveValidUberLockMove(context.currentRobot.Controller, CurrentRobotSlotView.model, HeldUberLockCardView.Card, true);
			if (uberLockMove != null)
			{
				context.currentRobot.Controller.moveManager.ExecuteMove(uberLockMove);
			}
			context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
		}
	}

	#endregion

	#region Protected Methods

	protected override void RetrieveMoveInteractableList()
	{
		context.interactableList = RBCursorHelper.RetrieveUberLockInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldUberLockCardView.Card);
	}


	protected override void OnCurrentInteractableChanged()
	{
		base.OnCurrentInteractableChanged();

		if (SelectedRobotSlotView != null)
		{
			int energyCost = context.currentRobot.moveCostManager.PlayUberLockCardEnergyCost;
			context.currentRobot.TemporarySpendEnergy = energyCost;

			// Clears earlier outcome previews before drawing the new ones.
			ClearSlotOutcomeValues();
			
			var circuitSlots = SelectedRobotSlotView.UI.circuitView.slots;
			foreach (var circuitSlot in circuitSlots)
			{
				// Skips null slots and slots that cannot be modded. The second flag is true only
				// when the circuit slot's robot is the current robot.
				if (circuitSlot != null && circuitSlot.model.CanBeModded)
					circuitSlot.model.ShowLockOutcome(true, circuitSlot.robotSlotView.model == context.currentRobot);
			}
		}
	}

	#endregion

	#region Private Properties

	private RBUberLockCardView HeldUberLockCardView { get { return context.heldInteractable as RBUberLockCardView; } }

	#endregion
}
