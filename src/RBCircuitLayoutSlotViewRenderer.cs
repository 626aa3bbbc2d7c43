/*
 * Draws a circuit slot's empty or full sprite and its main yellow fuel fill from an
 * RBCircuitLayoutSlot model. On binding it resets to empty, subscribes to fill and empty events,
 * and replays the fill handler if the model already holds a card. While a card is slotted it
 * listens to that card's fuel card, kept in subscribedFuelCard so the handler can be removed on
 * empty, on refill and on unbind.
 */
using CardGame;
using UnityEngine;

public class RBCircuitLayoutSlotViewRenderer : RBMVCView<RBCircuitLayoutSlot>
{
	public GameObject empty;
	public GameObject full;
	public RBSlotFuelFillRenderer fillRenderer;

	private RBCircuitLayourSlotStealthAnimator stealthAnimator;

	private RBFuelCard subscribedFuelCard;
	
	protected override void SubscribeToModel()
	{
		// Reset before the Filled check so binding to an empty model shows the empty sprite.
		this.empty.SetActive(true);
		this.full.SetActive(false);
		this.stealthAnimator = base.GetComponent<RBCircuitLayourSlotStealthAnimator>();
		this.model.OnSlotFilled += this.HandleOnCircuitSlotFilled;
		this.model.OnSlotEmptied += this.HandleOnCircuitSlotEmptied;

		if (this.model.Filled)
		{
			this.HandleOnCircuitSlotFilled(this.model.SlottedObject, false);
		}

		base.SubscribeToModel();
	}

	private void HandleOnChangeFuelValue(int newFuelValue)
	{
		this.fillRenderer.SetFuelValue(newFuelValue, Color.yellow, this.model.isX2);
	}

	private void HandleOnCircuitSlotFilled(ISlottable newSlottedObject, bool isShortCircuit)
	{
		this.Flash();
		this.empty.SetActive(false);
		this.full.SetActive(true);

		// The cast requires every slotted object to be an RBActionCard.
		RBActionCard actionCard = (RBActionCard)newSlottedObject;

		// Set the fuel value
		RBFuelCard fuelCard = new RBFuelCard(0);
		// Non-fuel action cards keep the RBFuelCard(0) created above, so the fill is drawn from
		// that card's value.
		if (RBCardExtension.IsFuelActionCard(actionCard))
		{
			RBFuelActionCard fuelActionCard = (RBFuelActionCard)actionCard;
			fuelCard = fuelActionCard.FuelCard;
		}

		// Subscribes so later fuel changes on the card redraw the fill; the handler is removed
		// when the slot empties or the view unbinds.
		this.UnsubscribeFromFuelCard();
		fuelCard.OnChangeFuelValue += this.HandleOnChangeFuelValue;
		this.subscribedFuelCard = fuelCard;
		// Draws the current value immediately instead of waiting for the next change event.
		this.HandleOnChangeFuelValue(fuelCard.FuelValue);
	}

	private void HandleOnCircuitSlotEmptied(ISlottable lastSlottedObject)
	{
		this.Flash();
		this.empty.SetActive(true);
		this.full.SetActive(false);
		this.UnsubscribeFromFuelCard();
		// Uses the two-argument overload, so clearing ignores isX2.
		this.fillRenderer.SetFuelValue(0, Color.yellow);
	}

	protected override void UnsubscribeFromModel()
	{
		this.model.OnSlotFilled -= this.HandleOnCircuitSlotFilled;
		this.model.OnSlotEmptied -= this.HandleOnCircuitSlotEmptied;
		this.UnsubscribeFromFuelCard();
		base.UnsubscribeFromModel();
	}

	private void UnsubscribeFromFuelCard()
	{
		if (this.subscribedFuelCard != null)
		{
			this.subscribedFuelCard.OnChangeFuelValue -= this.HandleOnChangeFuelValue;
			this.subscribedFuelCard = null;
		}
	}

	private void Flash()
	{
		// Each call adds a new flash child that fades white from opaque to transparent over 0.3
		// seconds.
		SpriteFlashRenderer spriteFlashRenderer = ObjectX.InstantiateAsChild(MonoSingleton<RBAssetDatabase>.Instance.battleEffectDatabase.slotSpriteFlash, base.transform, true);
		spriteFlashRenderer.Init(base.transform);
		spriteFlashRenderer.colorTween.Tween(Color.white, Color.white.SetAlpha(0), 0.3f, ColorBlendMode.Normal);
	}

	public void UpdateFillRendererValue(int value)
	{
		this.fillRenderer.SetFuelValue(value, Color.yellow, this.model.isX2);
	}

	public void SetStealth(bool isStealthActive)
	{
		// stealthAnimator is fetched in SubscribeToModel, so this needs the view to have been
		// bound at least once.
		this.stealthAnimator.SetStealthActive(isStealthActive);
	}
}
