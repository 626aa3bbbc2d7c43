/*
 * On entering, resets the outline of each action card in the dock and each robot pedestal to the
 * Normal preset and switches the HUD menu off, then runs the base Enter.
 */
using UnityEngine;
using CardGame;

public class RBInactiveCursorState : StateRBCursor
{
	#region State Methods

	public override void Enter()
	{
		SetCardOutlinesToNormal();
		SetRobotOutlinesToNormal();

		context.gameModel.scene.view.view.gameHUDView.SetMenuActive(false);

		base.Enter();
	}

	private void SetCardOutlinesToNormal()
	{
		var cardSlotViews = context.gameModel.scene.view.view.dock.cards.actionCards.cardSlots;
		foreach (var cardSlotView in cardSlotViews)
		{
			// Skips empty card slots and slotted objects that do not inherit from
			// RBActionCardView.
			if (cardSlotView.SlottedObject == null || TypeX.InheritsFrom<RBActionCardView>(cardSlotView.SlottedObject) == false)
				continue;

			var cardView = cardSlotView.SlottedCardView;
			if (cardView != null)
			{
				cardView.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
			}
		}
	}

	private void SetRobotOutlinesToNormal()
	{
		var robotSlots = context.gameModel.scene.view.view.battlefield.robots.robotSlots;
		// The explicit RBRobotSlotView loop type casts each element, so an element of any other
		// type would throw InvalidCastException.
		foreach (RBRobotSlotView robotSlotView in robotSlots)
		{
			robotSlotView.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
		}
	}
	#endregion
}
