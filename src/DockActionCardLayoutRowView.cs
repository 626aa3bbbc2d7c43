/*
 * Dock row for a robot's action cards. It mirrors the hand's add and remove events into slots and
 * rebuilds all slots from the hand when the model is subscribed. It also decides when the paid
 * draw button may appear, and offers lookups over the slotted card views by type, by highest fuel
 * value or by card model.
 */
using UnityEngine;
using System.Collections.Generic;
using CardGame;

public class DockActionCardLayoutRowView : DockCardLayoutRowView<RBActionCard> {
	protected override bool CanDrawNewCard ()
	{
		// The draw button is allowed only while the hand is below its action-card limit, the robot
		// has the energy to draw, a draw move is available and the controller can use the cursor.
		bool hasValidActionCardLimit = model.hand.actionCards.Count < RBGameProperties.MaxNumActionCardsInHand;
		bool hasEnoughEnergy = model.Energy >= model.moveCostManager.DrawActionCardEnergyCost;
		bool containsMove = model.Controller.moveManager.ContainsMove<RBDrawActionCardMove>();

		return model.Controller.CanUseCursor && hasValidActionCardLimit && hasEnoughEnergy && containsMove;
	}

	protected override void SubscribeToModel ()
	{
		model.hand.actionCards.OnAddCard += HandleOnAddCard;
		model.hand.actionCards.OnRemoveCard += HandleOnRemoveCard;
		base.SubscribeToModel ();
	}

	protected override void UnsubscribeFromModel ()
	{
		model.hand.actionCards.OnAddCard -= HandleOnAddCard;
		model.hand.actionCards.OnRemoveCard -= HandleOnRemoveCard;
		base.UnsubscribeFromModel ();
	}

	public override void CreateSlots(RBRobot robot)
	{
		// ClearSlots also removes any existing new-card button, so the row is rebuilt from
		// nothing.
		ClearSlots ();

		// One slot is created per card in hand order; base.CreateSlots then sorts them by x and
		// places them.
		for (int i = 0; i < robot.hand.actionCards.Count; i++) {
			DockLayoutSlotView slot = CreateSlot ();
			RBActionCardView newCard = (RBActionCardView)CreateNewCardView (robot.hand.actionCards [i]);
			slot.FillSlot (newCard);
		}

		base.CreateSlots (robot);
	}

	protected override RBNewCardButtonManager CreateNewCardButton() {
		return ObjectX.Instantiate<RBPaidNewActionCardButtonManager> (MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.paidNewActionCardButton);
	}

	protected override DockLayoutSlotView InstantiateDockSlotView ()
	{
		return ObjectX.InstantiateAsChild<DockLayoutSlotView> (MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.dockLayoutActionCardSlotView, transform, true);
	}

	#region Card List

	/// <summary>
	/// Returns views in cardSlots order whose slotted object is of type T; slots holding anything
	/// else are skipped.
	/// </summary>
	public List<RBCardView> RetrieveCardListByType<T>()
	{
		List<RBCardView> cardList = new List<RBCardView> ();
		for (int i = 0; i < cardSlots.Count; i++) {
			DockLayoutSlotView slot = cardSlots [i];
			if (TypeX.IsTypeOf<T> (slot.SlottedObject)) {
				RBCardView cardView = (RBCardView)slot.SlottedObject;
				cardList.Add (cardView);
			}
		}

		return cardList;
	}

	public RBCardView RetrieveHighestFueldCardByType<T>()
	{
		// Starting at 0 means a card is only picked if its fuel is above 0; with none, null is
		// returned, and on ties the earliest slot wins.
		int highestFuelValue = 0;
		RBCardView highestValueCardView = null;
		List<RBCardView> cardViewList = RetrieveCardListByType<T> ();
		for (int i = 0; i < cardViewList.Count; i++) {
			// Each match is cast to RBActionCardView to read its fuel value.
			RBActionCardView card = (RBActionCardView)cardViewList [i];
			if (card.model.FuelValue > highestFuelValue) {
				highestFuelValue = card.model.FuelValue;
				highestValueCardView = card;
			}
		}

		return highestValueCardView;
	}


	public List<RBCardView> RetrieveCardViewList()
	{
		List<RBCardView> cardList = new List<RBCardView> ();
		for (int i = 0; i < cardSlots.Count; i++) {
			DockLayoutSlotView slot = cardSlots [i];
			if (TypeX.IsTypeOf<RBCardView> (slot.SlottedObject)) {
				RBCardView cardView = (RBCardView)slot.SlottedObject;
				cardList.Add (cardView);
			}
		}
		return cardList;
	}

	/// <summary>
	/// Compares card models by reference and returns the first view found, or null.
	/// </summary>
	public RBCardView RetrieveCardViewByModel(RBCard card) {
		for (int i = 0; i < cardSlots.Count; i++) {
			DockLayoutSlotView slot = cardSlots [i];
			if (TypeX.IsTypeOf<RBCardView> (slot.SlottedObject)) {
				RBCardView cardView = (RBCardView)slot.SlottedObject;
				if (cardView.Card == card) {
					return cardView;
				}
			}
		}

		return null;
	}


	#endregion
}
