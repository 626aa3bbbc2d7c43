/*
 * Lets the current robot play a held energy card on a target from RBCursorHelper's energy list.
 * Selecting a slot previews the energy change. An Action1 press on a robot slot executes a valid
 * energy move if there is one, then returns to "RBSelectCardCursorState".
 */
using CardGame;

public class RBEnergyCursorState : RBPlayCardCursorState
{
	
	#region Constructors
	
	public RBEnergyCursorState()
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

		// Presses are ignored for the first 0.25 seconds in this state, and then only Action1
		// counts.
		if (elapsedTimeInState <= 0.25f || context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1) == false)
			return;

		var CurrentRobotSlotView = CurrentInteractable as RBRobotSlotView;
		if (CurrentRobotSlotView != null)
		{
			var energyMove = RBMoveManager.RetrieveValidEnergyMove(context.currentRobot.Controller, CurrentRobotSlotView.model, HeldEnergyCardView.Card, true);
			if (energyMove != null)
			{
				context.currentRobot.Controller.moveManager.ExecuteMove(energyMove);
			}
			// Returns to card selection even when no valid energy move exists for that slot.
			context.stateMachine.ChangeState("RBSelectCardCursorState");
		}
	}

	#endregion

	#region Protected Methods

	protected override void RetrieveMoveInteractableList()
	{
		context.interactableList = RBCursorHelper.RetrieveEnergyInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldEnergyCardView.Card);
	}

	protected override void OnCurrentInteractableChanged()
	{
		base.OnCurrentInteractableChanged();

		if (SelectedSlotView != null)
		{
			// The cost is the card value negated, so the preview shows a gain. A card worth 3 sets
			// TemporarySpendEnergy to -3.
			int energyCost = -(HeldEnergyCardView.model as RBEnergyCard).cardValue;
			context.currentRobot.TemporarySpendEnergy = energyCost;
		}
	}

	#endregion

	#region Private Properties

	private RBEnergyCardView HeldEnergyCardView { get { return context.heldInteractable as RBEnergyCardView; } }

	#endregion
}
