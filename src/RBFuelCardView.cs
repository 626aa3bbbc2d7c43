/*
 * Fuel card view whose fill renderer follows the card's fuel value. It subscribes to fuel-change
 * events and redraws the fill in yellow on subscription and after each change. Its pop-up is of
 * the fuel-cell type and uses a fixed energy cost of 1.
 */
using UnityEngine;
using CardGame;
using TMPro;

public class RBFuelCardView : RBCardView {
	public RBSlotFuelFillRenderer fillRenderer;
	public AnimationHandler2 animationHandler;

	public override object infoData {
		get {
			string title =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_fuel_card_popup_title");
			string desc =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_fuel_card_popup_desc");
			return new EnergyCostInfoPopUpData (title, desc, 1);
		}
	}

	public override InfoPopUpType popUpType {
		get {
			return InfoPopUpType.FuelCell;
		}
	}

	public RBFuelCard Card {
		get {
			return (RBFuelCard)model;
		}
	}

	/// <summary>
	/// Declared without override, so it hides RBCardView.SetSpriteSortLayer; calls made through an
	/// RBCardView reference, including the card's sort-layer event, run the base method instead.
	/// </summary>
	public void SetSpriteSortLayer(string sortingLayerName) {
		spriteRenderer.sortingLayerName = sortingLayerName;
		fillRenderer.SetSpriteSortLayer (sortingLayerName);
	}

	protected override void SubscribeToModel ()
	{
		Card.OnChangeFuelValue += OnFuelValueChange;
		base.SubscribeToModel ();
		// The fill is drawn right away from the current value, not only after the next change.
		RefreshFill ();
	}

	protected override void UnsubscribeFromModel() {
		Card.OnChangeFuelValue -= OnFuelValueChange;
		base.UnsubscribeFromModel ();
	}

	protected void OnFuelValueChange(int fuelValue) {
		RefreshFill ();
	}

	protected void RefreshFill() {
		fillRenderer.SetFuelValue (Card.FuelValue, Color.yellow);
	}
}
