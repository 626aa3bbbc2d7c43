/*
 * Gives a card row an optional new-card button that sits in its own slot, which OrderSlots keeps
 * last. RefreshNewCardButton creates or destroys the button to match CanDrawNewCard after moves
 * are rebuilt and after each card add or remove, then re-sorts and repositions the row.
 * isNewCardButtonActive stores the enabled state, so a button created later starts with it.
 */
using UnityEngine;
using CardGame;

public abstract class DockCardLayoutRowView<T> : CardLayoutRowView<T> where T : RBCard {
	private bool isNewCardButtonActive = true;
	public RBNewCardButtonManager newCardButton;

	protected abstract bool CanDrawNewCard ();
	protected abstract RBNewCardButtonManager CreateNewCardButton ();

	protected override void SubscribeToModel ()
	{
		RefreshNewCardButton ();

		base.SubscribeToModel ();
	}

	protected override void HandleOnRebuildMoves(RBMove[] moves) {
		base.HandleOnRebuildMoves (moves);
		RefreshNewCardButton ();
		RepositionSlots (false);
	}

	protected override void HandleOnAddCard (ICard _newCard, int index) {
		base.HandleOnAddCard (_newCard, index);

		RefreshNewCardButton ();
	}

	protected override void HandleOnRemoveCard (ICard _removedCard)
	{
		base.HandleOnRemoveCard (_removedCard);
		RefreshNewCardButton ();
	}

	protected override void ClearSlots() {
		base.ClearSlots ();

		if (newCardButton != null) {
			DestroyNewCardButton ();
		}
	}

	protected virtual void RefreshNewCardButton() {
		// The button is added only when absent and allowed, and removed only when present and no
		// longer allowed; otherwise it is left alone.
		if (newCardButton == null && CanDrawNewCard ()) {
			AddNewCardButton ();
		} else if (newCardButton != null && !CanDrawNewCard ()) {
			DestroyNewCardButton ();
		}

		OrderSlots ();
		RepositionSlots ();
	}

	protected virtual void AddNewCardButton()
	{
		if (newCardButton == null) {
			DockLayoutSlotView slot = CreateSlot ();
			newCardButton = CreateNewCardButton();
			newCardButton.ChangeModel (model);
			slot.FillSlot (newCardButton);
		}

		OrderSlots ();
		RepositionSlots ();

		// Applies the stored enabled state, which SetNewCardButtonActive may have changed while no
		// button existed.
		newCardButton.SetEnabled (isNewCardButtonActive);
	}

	protected void DestroyNewCardButton()
	{
		// Destroying the slot also destroys the button's GameObject and re-lays out the row;
		// clearing the field lets a later refresh create a new button.
		DestroySlot ((DockLayoutSlotView)newCardButton.ContainerSlot);
		newCardButton = null;
	}

	public void SetNewCardButtonActive(bool isActive) {
		isNewCardButtonActive = isActive;
		if (newCardButton != null) {
			newCardButton.SetEnabled (isActive);
		}
	}
}
