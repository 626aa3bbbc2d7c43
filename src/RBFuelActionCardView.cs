/*
 * Action card view that mirrors its model's fuel slot and multiplier. Fuel slot fill and empty
 * events create or destroy a fuel card view inside the child ActionCardFuelCellSlotView, and each
 * is followed by the Activate animation. Init builds that view when the slot is already filled. A
 * multiplier tag is created on demand once the multiplier goes above 1, and sorting layer changes
 * are passed on to both child views.
 */
using System;
using CardGame;
using UnityEngine;

public abstract class RBFuelActionCardView : RBActionCardView
{
	public new RBFuelActionCard model => (RBFuelActionCard)base.model;

	private RBCardMultiplierTagView multiplierTag;

	private ActionCardFuelCellSlotView fuelCardSlot;

	protected override void Awake()
	{
		// This runs before base.Awake. If no slot view is found, only an error with the hierarchy
		// path is logged and execution carries on.
		fuelCardSlot = GetComponentInChildren<ActionCardFuelCellSlotView>();
		if (fuelCardSlot == null)
		{
			Debug.LogError("Fuel Card Slot not found on RBActionCard at " + TransformX.HierarchyPath(base.transform));
		}
		base.Awake();
	}

	public override void Init()
	{
		base.Init();
		// Slot events only report later changes, so a fuel cell that is already present at
		// initialisation is built here.
		if (model.fuelCardSlot.Filled)
		{
			CreateFuelCellView();
		}
	}

	public override void SetSpriteSortLayer(string sortingLayerName)
	{
		base.SetSpriteSortLayer(sortingLayerName);
		RBFuelCardView fuelCardView = fuelCardSlot.SlottedObject as RBFuelCardView;
		if (fuelCardView != null)
		{
			fuelCardView.SetSpriteSortLayer(sortingLayerName);
		}
		if (multiplierTag != null)
		{
			multiplierTag.SetSpriteSortLayer(sortingLayerName);
		}
	}

	public override void ChangeModel(Card model)
	{
		base.ChangeModel(model);
		if (model != null)
		{
			UpdateMultiplierTag();
		}
	}

	protected override void SubscribeToModel()
	{
		model.OnMultiplierChange += OnMultiplierChange;
		model.fuelCardSlot.OnSlotFilled += HandleOnSlotFilled;
		model.fuelCardSlot.OnSlotEmptied += HandleOnSlotEmptied;
		base.SubscribeToModel();
	}

	protected override void UnsubscribeFromModel()
	{
		model.OnMultiplierChange -= OnMultiplierChange;
		model.fuelCardSlot.OnSlotFilled -= HandleOnSlotFilled;
		model.fuelCardSlot.OnSlotEmptied -= HandleOnSlotEmptied;
		base.UnsubscribeFromModel();
	}

	/// <summary>
	/// isShortCircuit is not read here; subclasses may override this handler.
	/// </summary>
	protected virtual void HandleOnSlotFilled(ISlottable newSlottable, bool isShortCircuit)
	{
		CreateFuelCellView();
		animationHandler.Play("Activate");
	}

	protected virtual void HandleOnSlotEmptied(ISlottable newSlottable)
	{
		DestroyFuelCellView();
		animationHandler.Play("Activate");
	}

	protected virtual void CreateFuelCellView()
	{
		// The cast throws InvalidCastException if the slotted object is not an RBFuelCard. The
		// view is built from the database's slottedFuel template and then placed in the child
		// slot.
		RBFuelCardView fuelCardView = (RBFuelCardView)MonoSingleton<RBAssetDatabase>.Instance.cardViewDatabase.Create((RBFuelCard)model.fuelCardSlot.SlottedObject, MonoSingleton<RBAssetDatabase>.Instance.cardViewDatabase.slottedFuel);
		fuelCardSlot.FillSlot(fuelCardView);
	}

	protected virtual void DestroyFuelCellView()
	{
		// This expects a fuel card view in the slot: EmptySlot hands back the removed object, and
		// that object's GameObject is destroyed.
		RBFuelCardView fuelCardView = fuelCardSlot.EmptySlot() as RBFuelCardView;
		UnityEngine.Object.Destroy(fuelCardView.gameObject);
	}

	private void OnMultiplierChange(int multiplierValue)
	{
		UpdateMultiplierTag();
	}

	private void UpdateMultiplierTag()
	{
		// Only values above 1 act. For example, 2 instantiates the tag once and parents it at this
		// card's local origin, and a later 3 reuses the same tag. A value of 1 or less leaves any
		// existing tag as it is.
		if (model.multiplierValue > 1)
		{
			if (multiplierTag == null)
			{
				multiplierTag = UnityEngine.Object.Instantiate(MonoSingleton<RBAssetDatabase>.Instance.cardViewDatabase.multiplierTagView).GetComponent<RBCardMultiplierTagView>();
				multiplierTag.transform.SetParent(base.transform);
				multiplierTag.transform.localPosition = Vector3.zero;
			}
			multiplierTag.UpdateData(model);
		}
	}
}
