/*
 * Lets the current robot aim a held damage card at a robot slot. Candidate targets come from
 * RBCursorHelper. Selecting a robot slot previews the card's energy cost and starts a damage-token
 * animation on it. An Action1 press on a robot slot looks up a valid damage move, executes it if
 * there is one, and then leaves for "RBGamePadCursorInactiveState".
 */
using CardGame;

public class RBDamageCursorState : RBPlayCardCursorState
{
	
	#region Constructors
	
	public RBDamageCursorState()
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

		// Presses are ignored until more than 0.25 seconds have passed in this state. After that,
		// only an Action1 press goes on.
		if (elapsedTimeInState <= 0.25f || context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action1) == false)
			return;

		var CurrentRobotSlotView = CurrentInteractable as RBRobotSlotView;
		if (CurrentRobotSlotView != null)
		{
			var damageMove = RBMoveManager.RetrieveValidDamageMove(context.currentRobot.Controller, CurrentRobotSlotView.model, HeldDamageCardView.Card, true);
			if (damageMove != null)
			{
				context.currentRobot.Controller.moveManager.ExecuteMove(damageMove);
			}
			// The state changes even when no valid move was found, so any press on a robot slot
			// ends targeting.
			context.stateMachine.ChangeState("RBGamePadCursorInactiveState");
		}
	}

	#endregion

	#region Protected Methods

	protected override void RetrieveMoveInteractableList()
	{
		context.interactableList = RBCursorHelper.RetrieveDamageInteractableList(context.scene.view.view, context.currentRobot.Controller, HeldDamageCardView.Card);
	}

	protected override void OnCurrentInteractableChanged()
	{
		base.OnCurrentInteractableChanged();

		if (SelectedRobotSlotView != null)
		{
			int energyCost = context.currentRobot.moveCostManager.PlayDamageCardEnergyCost;
			context.currentRobot.TemporarySpendEnergy = energyCost;

			ClearSlotOutcomeValues();
			SelectedRobotSlotView.UI.healthRenderer.ShowDamageTokenAnimation(true);
		}
	}

	/// <summary>
	/// Stops the damage-token animation on the selected robot slot, if there is one, before the
	/// base clearing runs.
	/// </summary>
	protected override void ClearSlotOutcomeValues()
	{
		if (SelectedRobotSlotView != null)
		{
			SelectedRobotSlotView.UI.healthRenderer.ShowDamageTokenAnimation(false);
		}
		base.ClearSlotOutcomeValues();
	}

	#endregion

	#region Private Properties

	/// <summary>
	/// This is null unless the held interactable is an RBDamageCardView. The methods above read
	/// .Card from it directly.
	/// </summary>
	private RBDamageCardView HeldDamageCardView { get { return context.heldInteractable as RBDamageCardView; } }

	#endregion
}
