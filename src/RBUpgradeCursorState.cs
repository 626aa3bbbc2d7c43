/*
 * Shared behaviour for the upgrade card states, which target circuit layout slots listed by
 * RBCursorHelper. Selecting a slot previews an energy cost that depends on that slot. For a filled
 * slot that is not a boost slot, it also previews the card's fuel value as the slot outcome. An
 * Action1 press after the first 0.25 seconds tries an upgrade move first and a re-upgrade move
 * second, executes the first valid one and returns to "RBSelectCardCursorState".
 */
using CardGame;
using UnityEngine;

public abstract class RBUpgradeCursorState : RBPlayCardCursorState
{
	
	#region Constructors
	
	protected RBUpgradeCursorState()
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

		var currentSlotView = CurrentInteractable as RBCircuitLayoutSlotView;
		if (currentSlotView != null)
		{
			var upgradeCardMove = RBMoveManager.RetrieveValidUpgradeMove(context.currentRobot.Controller, currentSlotView.model, HeldUpgradeCardView.Card, true);
			if (upgradeCardMove != null)
			{
				context.currentRobot.Controller.moveManager.ExecuteMove(upgradeCardMove);
				context.stateMachine.ChangeState("RBSelectCardCursorState");
				return;
			}

			// The re-upgrade is tried only when no plain upgrade move is valid. If neither is
			// valid, the state stays put and the press has no effect.
			var reUpgradeCardMove = RBMoveManager.RetrieveValidReupgradeMove(context.currentRobot.Controller, currentSlotView.model, HeldUpgradeCardView.Card, true);
			if (reUpgradeCardMove != null)
			{
				context.currentRobot.Controller.moveManager.ExecuteMove(reUpgradeCardMove);
				context.stateMachine.ChangeState("RBSelectCardCursorState");
				return;
			}

		}
	}

	#endregion

	#region Protected Methods

	protected override void RetrieveMoveInteractableList()
	{
		context.interactableList = RBCursorHelper.RetrieveUpgradeSlotList(context.scene.view.view, context.currentRobot.Controller, HeldUpgradeCardView.Card);
	}

	protected override void OnCurrentInteractableChanged()
	{
		base.OnCurrentInteractableChanged();

		if (SelectedSlotView != null)
		{
			// Unlike the fixed-cost card states, the cost here is worked out from the selected
			// slot's model.
			int energyCost = context.currentRobot.moveCostManager.RetrievePlayUpgradeCardEnergyCost(SelectedSlotView.model);
			context.currentRobot.TemporarySpendEnergy = energyCost;

			ClearSlotOutcomeValues();

			// Empty slots and RBBoostSlotView slots show only the cost and no outcome value.
			if (SelectedSlotView.model.Filled == true && TypeX.IsTypeOf<RBBoostSlotView>(SelectedSlotView) == false)
			{
				int fuelValue = HeldUpgradeCardView.model.GetFuelValue();
				SelectedSlotView.model.UpdateOutcomeValue(fuelValue, true);
			}
		}
	}

	/// <summary>
	/// Tries RetrieveFirstSlot(true) and falls back to RetrieveFirstSlot(false) only when the first
	/// call returns null.
	/// </summary>
	protected override ICursorInteractable RetrieveFirstInteractable()
	{
		ICursorInteractable retrievedInteractable = RetrieveFirstSlot(true);

		if (retrievedInteractable == null)
			retrievedInteractable = RetrieveFirstSlot(false);

		return retrievedInteractable;
	}

	#endregion

	#region Private Properties

	private RBUpgradeCardView HeldUpgradeCardView { get { return context.heldInteractable as RBUpgradeCardView; } }

	#endregion
}
