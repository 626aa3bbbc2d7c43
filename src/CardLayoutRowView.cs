/*
 * Lays out a horizontal row of slot views centred on the row's origin, where each slot may hold a
 * card view, and lets the player drag a held slot past its neighbours to reorder the row.
 * OrderSlots sorts cardSlots by world x and writes each slot's orderInRow. RepositionSlots turns
 * that order into a target local position. Update runs both every frame, so the row re-sorts as
 * soon as a dragged slot crosses a neighbour. Cursor fill and empty events mark the cursor's last
 * dock slot as held, which keeps it out of repositioning. Subscribing to the model builds the
 * slots, and unsubscribing destroys them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CardGame;

public abstract class CardLayoutRowView<T> : RBMVCView<RBRobot> where T : RBCard {
	public List<DockLayoutSlotView> cardSlots;
	protected abstract DockLayoutSlotView InstantiateDockSlotView ();
	public float slotSpacing = 2;
	public bool reorderable = true;
	/// <summary>
	/// World-unit margin a held slot must pass beyond a neighbour's x before the row re-sorts, so
	/// small movements near a neighbour do not swap slots back and forth.
	/// </summary>
	public float reorderHoldingDistance = 0.25f;

	public virtual void CreateSlots(RBRobot player)
	{
		// Sorting first sets every orderInRow, which RepositionSlots reads to compute targets.
		OrderSlots ();
		RepositionSlots (false);
	}

	#region Input System

	protected override void SubscribeToGameController() {
		// Removing before adding means a repeated subscribe does not register the handlers twice.
		gameController.cursor.slotView.OnSlotFilled -= HandleOnSlotFilled;
		gameController.cursor.slotView.OnSlotEmptied -= HandleOnSlotEmptied;
		gameController.cursor.slotView.OnSlotFilled += HandleOnSlotFilled;
		gameController.cursor.slotView.OnSlotEmptied += HandleOnSlotEmptied;
		base.SubscribeToGameController ();
	}

	protected override void UnsubscribeFromGameController() {
		gameController.cursor.slotView.OnSlotFilled -= HandleOnSlotFilled;
		gameController.cursor.slotView.OnSlotEmptied -= HandleOnSlotEmptied;
		base.UnsubscribeFromGameController ();
	}
	/// <summary>
	/// The slot the cursor last took an object from is flagged as held, so RepositionSlots stops
	/// moving it while it is dragged.
	/// </summary>
	private void HandleOnSlotFilled(ISlottableView newSlottedObject) {
		// The cursor's last slot may be some other slot type, in which case it is ignored.
		DockLayoutSlotView dockSlot = gameController.cursor.slotView.lastSlot as DockLayoutSlotView;
		if (dockSlot != null) {
			dockSlot.HoldingCard = true;
		}
	}

	private void HandleOnSlotEmptied(ISlottableView newSlottedObject) {
		DockLayoutSlotView dockSlot = gameController.cursor.slotView.lastSlot as DockLayoutSlotView;
		if (dockSlot != null) {
			dockSlot.HoldingCard = false;
		}
	}

	#endregion

	protected override void SubscribeToModel() {
		model.Controller.moveManager.OnRebuildMoves -= HandleOnRebuildMoves;
		model.Controller.moveManager.OnRebuildMoves += HandleOnRebuildMoves;

		// Building here means each newly assigned model gets a row built from its current cards.
		CreateSlots (model);
		base.SubscribeToModel ();
	}

	protected override void UnsubscribeFromModel ()
	{
		model.Controller.moveManager.OnRebuildMoves -= HandleOnRebuildMoves;
		ClearSlots ();
		base.UnsubscribeFromModel ();
	}

	protected virtual void HandleOnRebuildMoves (RBMove[] moves)
	{
		
	}

	protected virtual void HandleOnAddCard(ICard _newCard, int index) {
		// The index only sets the new slot's starting x; the slot itself is appended to the end of
		// cardSlots.
		DockLayoutSlotView slot = CreateSlotAtIndex (index);
		RBCardView newCard = CreateNewCardView ((RBCard)_newCard);
		// The card model's container is pointed at the slot model before the view is placed in the
		// slot.
		newCard.model.Container = slot.model;
		slot.FillSlot (newCard);
		RepositionSlots ();
	}

	protected virtual void HandleOnRemoveCard(ICard _removedCard) {
		DockLayoutSlotView card = GetSlotHoldingCard (_removedCard);
		if (card != null) {
			DestroySlot (card);
		}
	}

	protected virtual DockLayoutSlotView GetSlotHoldingCard(ICard card) {
		// Matches on the card model by reference and returns the first slot found, or null.
		for (int i = 0; i < cardSlots.Count; i++) {
			if (cardSlots [i].SlottedObject != null && ((RBCardView)cardSlots [i].SlottedObject).Card == card) {
				return cardSlots [i];
			}
		}
		return null;
	}
		
	protected virtual void ClearSlots ()
	{
		// Walks backwards because DestroySlot removes each slot from cardSlots while the loop
		// runs.
		for (int i = cardSlots.Count - 1; i >= 0; i--) {
			DestroySlot (cardSlots [i]);
		}
		cardSlots.Clear ();
	}

	protected virtual void DestroySlot(DockLayoutSlotView cardSlot)
	{
		if (cardSlot.SlottedObject != null) {
			// The slotted object is reached through its Component to destroy its whole GameObject
			// along with the slot.
			GameObject slottedItem = ((Component)cardSlot.SlottedObject).gameObject;
			Destroy (slottedItem);
		}

		Destroy (cardSlot.gameObject);
		cardSlots.Remove (cardSlot);
		// Re-sorting and repositioning after removal closes the gap left by the destroyed slot.
		OrderSlots ();
		RepositionSlots ();
	}

	protected virtual RBCardView CreateNewCardView(RBCard card) {
		RBCardView newCard = MonoSingleton<RBAssetDatabase>.Instance.cardViewDatabase.Get (card);
		return newCard;
	}

	protected virtual DockLayoutSlotView CreateSlot()
	{
		int slotIndex = cardSlots.Count;
		return CreateSlotAtIndex (slotIndex);
	}

	protected virtual DockLayoutSlotView CreateSlotAtIndex(int index)
	{
		DockLayoutSlotModel slotModel = new DockLayoutSlotModel(this);
		DockLayoutSlotView dockSlot = InstantiateDockSlotView ();
		dockSlot.ChangeModel (slotModel);
		dockSlot.Init ();
		cardSlots.Add (dockSlot);
		// Count already includes the new slot here, so the position matches the enlarged row,
		// shifted 0.15 units to the right.
		dockSlot.transform.localPosition = RetrieveSlotPosition (index).AddX(0.15f);

		return dockSlot;
	}

	protected virtual void RepositionHeldSlot() {
		if (!reorderable)
			return;

		for (int i = 0; i < cardSlots.Count; i++) {
			DockLayoutSlotView slot = cardSlots[i];
			if (slot.HoldingCard) {
				if (i < cardSlots.Count-1) {
					// A swap to the right also needs the held slot to stay within 2 units
					// vertically of the row; the left-hand check below has no such limit.
					if (slot.transform.position.x > cardSlots[i+1].transform.position.x + reorderHoldingDistance) {
						if (Mathf.Abs (slot.transform.position.y - transform.position.y) < 2) {
							OrderSlots ();
							continue;
						}
					}
				}
				if (i > 0) {
					if (slot.transform.position.x < cardSlots[i-1].transform.position.x - reorderHoldingDistance) {
						OrderSlots ();
					}
				}
			}
		}
	}

	protected virtual void RepositionSlots(bool moveSmoothly = true)
	{
		for (int i = 0; i < cardSlots.Count; i++) {
			DockLayoutSlotView slot = cardSlots[i];
			// Held slots are skipped so they keep following the cursor instead of snapping back.
			if (!slot.HoldingCard) {
				Vector3 newPosition = RetrieveSlotPosition (slot.model.orderInRow);
				slot.targetLocalPosition = newPosition;
			}
		}
	}

	private Vector3 RetrieveSlotPosition(int orderInRow) {
		// The row is centred on x = 0; with 4 slots and spacing 2, half width is 3 and the slots
		// sit at -3, -1, 1 and 3.
		float totalWidth = (cardSlots.Count-1) * slotSpacing * .5f;
		float newPosX = (slotSpacing * orderInRow) - totalWidth;
		return new Vector3 (newPosX, 0,0);
	}

	protected virtual void OrderSlots()
	{
		cardSlots = cardSlots.OrderBy (go => go.transform.position.x).ToList ();
		for (int i = 0; i < cardSlots.Count; i++) {
			// The slot holding the new-card button is moved to the end, so it stays last whatever
			// its x.
			if (cardSlots[i].SlottedObject != null && TypeX.IsTypeOf<RBNewCardButtonManager> (cardSlots [i].SlottedObject)) {
				DockLayoutSlotView newCardSlot = cardSlots.RemoveAtReturn (i);
				cardSlots.Add (newCardSlot);
				break;
			}
		}

		for (int i = 0; i < cardSlots.Count; i++) {
			cardSlots [i].model.orderInRow = i;
		}
	}

	protected override void Update ()
	{
		// Sorting runs before positioning so targets reflect this frame's order.
		RepositionHeldSlot ();
		RepositionSlots ();
		base.Update ();
	}
}
