/*
 * Lets the current robot play a held uber swap card on a robot slot. Selecting a robot previews
 * its energy cost and a random outcome on each moddable circuit slot, both on that robot and on
 * its opponent's slot of the same type. An Action1 press on a robot slot, made after the first
 * 0.25 seconds in the state, executes a valid uber swap move if one exists and then switches to
 * "RBGamePadCursorInactiveState" either way.
 */
using CardGame;

public class RBUberSwapCursorState : RBPlayCardCursorState
{
	
	#region Constructors
	
	public RBUberSwapCursorState()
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
			var uberSwapMove = RBMoveManager.RetrieveValidUberSwapMove(context.currentRobot.Controller, CurrentRobotSlotView.model, HeldUberSwapCardView.Card, true);
			if (uberSwapMove != null)
			{
				context.currentRobot.Controller.moveManager.ExecuteMove(uberSwapMove);
			}
			context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
		}
	}

	#endregion

	#region Protected Methods

	protected override void RetrieveMoveInteractableList()
	{
		context.interactableList = RBCursorHelper.RetrieveUberSwapInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldUberSwapCardView.Card);
	}

	protected override void OnCurrentInteractableChanged()
	{
		base.OnCurrentInteractableChanged();

		if (SelectedRobotSlotView != null)
		{
			int energyCost = context.currentRobot.moveCostManager.PlayUberSwapCardEnergyCost;
			context.currentRobot.TemporarySpendEnergy = energyCost;

			// This is the opponent of the selected robot, not necessarily the current robot's
			// opponent.
			var opponentRobot = SelectedRobotSlotView.model.RetrieveOpponent();

			ClearSlotOutcomeValues();

			foreach (var circuitSlot in SelectedRobotSlotView.UI.circuitView.slots)
			{
				if (circuitSlot != null)
				{
					var slot = circuitSlot.model;
					// Slots are paired by type. opponentSlot is used without a null check, so the
					// opponent must have a slot of each type the selected robot has.
					var opponentSlot = opponentRobot.RetrieveCircuitSlot(slot.type);

					// Each side of the pair is previewed only if that slot can be modded, and the
					// two checks are independent.
					if (slot.CanBeModded)
						slot.ShowRandomOutcome(true, true);

					if (opponentSlot.CanBeModded)
						opponentSlot.ShowRandomOutcome(true, true);
				}
			}
		}
	}

	#endregion

	#region Private Properties

	private RBUberSwapCardView HeldUberSwapCardView { get { return context.heldInteractable as RBUberSwapCardView; } }


	#endregion
}
