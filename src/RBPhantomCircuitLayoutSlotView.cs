/*
 * Slot display that Init binds to an RBCircuitLayoutSlot. It draws the yellow fuel fill on fill
 * and value-change events, and a light red consumed overlay when outcomeFillRenderer is assigned.
 */
using UnityEngine;

public class RBPhantomCircuitLayoutSlotView : MonoBehaviour
{
	public RBSlotFuelFillRenderer fillRenderer;
	public RBSlotFuelFillRenderer outcomeFillRenderer;
	private Color negativeColor = new Color(1f, 85f / 255f, 80f / 255f);

	public RBCircuitLayoutSlot model { get; private set; }

	public void Init(RBCircuitLayoutSlot model)
	{
		this.model = model;
		// Points the model's viewTransform here; each Init adds the handlers again without
		// removing earlier ones.
		model.viewTransform = base.transform;
		model.OnSlotFilled += this.OnSlotFilled;
		model.OnSlotValueChanged += this.OnSlotValueChanged;
		model.OnTempConsumedValueChanged += this.OnTempConsumedValueChanged;
	}

	public void Show(bool show)
	{
		base.gameObject.SetActive(show);
	}

	private void OnSlotFilled(CardGame.ISlottable newSlottedObject, bool isShortCircuit)
	{
		// Requires the slotted object to be an RBFuelActionCard.
		RBFuelActionCard actionCard = (RBFuelActionCard)newSlottedObject;
		this.fillRenderer.SetFuelValue(actionCard.FuelValue, Color.yellow, this.model.isX2);
	}

	private void OnSlotValueChanged(int fuelValue)
	{
		this.fillRenderer.SetFuelValue(fuelValue, Color.yellow, this.model.isX2);
	}

	private void OnTempConsumedValueChanged(int fuelValue, int value)
	{
		if (this.outcomeFillRenderer != null)
		{
			this.outcomeFillRenderer.SetTempFuelValue(fuelValue, value, this.negativeColor, this.model.isX2);
		}
	}
}
