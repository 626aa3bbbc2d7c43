/*
 * Base view for action cards. A card whose model sits in a circuit layout slot stops being
 * interactive and hides its outline when it enters a slot, and the model's combo event plays the
 * Activate animation.
 */
using CardGame;

public abstract class RBActionCardView : RBCardView, ISlottableView
{
	public new RBActionCard model => (RBActionCard)base.model;

	public override InfoPopUpType popUpType => InfoPopUpType.ActionToken;

	public AnimationHandler2 animationHandler;

	public override void EnterSlot(ISlotView<ISlottableView> _enteredCardSlot)
	{
		// The model's container is checked here, not the slot view being entered.
		if (model.Container != null && TypeX.IsTypeOf<RBCircuitLayoutSlot>(model.Container))
		{
			IsInteractable = false;
			OutlineRenderer.gameObject.SetActive(false);
		}
		base.EnterSlot(_enteredCardSlot);
	}

	protected override void SubscribeToModel()
	{
		model.OnCombo += OnCombo;
		base.SubscribeToModel();
	}

	protected override void UnsubscribeFromModel()
	{
		model.OnCombo -= OnCombo;
		base.UnsubscribeFromModel();
	}

	private void OnCombo()
	{
		animationHandler.Play("Activate");
	}
}
