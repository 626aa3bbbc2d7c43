/*
 * Shows what sits in a robot's boost slot: a fuel card turns on the fuel container, and any other
 * card shows its boost sprite on an attack or defence backing through RBBoostSlotContainerView.
 * The slot view listens to the model's boost-visibility event and shows a stealth overlay while
 * hidden. Binding a new model or emptying the slot resets both containers to hidden.
 */
using CardGame;
using UnityEngine;

public class RBBoostSlotContainerView : MonoBehaviour
{
    public GameObject attackBoostSlotSprite;
    public GameObject defenceBoostSlotSprite;
    public SpriteRenderer slotBoostSprite;

    public void Show(bool isDefence, string boostId)
    {
        // Exactly one backing is shown: the defence one when isDefence is true, otherwise the
        // attack one.
        attackBoostSlotSprite.SetActive(!isDefence);
        defenceBoostSlotSprite.SetActive(isDefence);
        gameObject.SetActive(true);
        slotBoostSprite.sprite = MonoSingleton<RBAssetDatabase>.Instance.cardViewDatabase.RetrieveSlotBoostSpriteByCardId(boostId);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
public class RBBoostSlotView : RBCircuitLayoutSlotView
{
    public RBBoostSlot model => (RBBoostSlot) base.model;

    public GameObject visible;
    public SlotStealthView boostStealth;
    public AnimationHandler2 boostAnimator;
    public GameObject fuelSlotContainer;
    public RBBoostSlotContainerView slotContainer;

    public override bool isAttack => false;
    public override bool isTop => false;
    public override bool isBoost => true;

    public override InfoPopUpAnchor popUpAnchor
    {
        get
        {
            // Built once and cached. For a robot on the right, the anchor is mirrored on X and its
            // arrow points right.
            if (_popUpAnchor == null)
            {
                _popUpAnchor = base.popUpAnchor;

                if (robotSlotView.model.isOnLeft)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.Left;
                }
                else
                {
                    // _popUpAnchor is already set at this point, so the nested popUpAnchor read
                    // returns the cached anchor and does not rebuild it.
                    _popUpAnchor.transform.localPosition = popUpAnchor.transform.localPosition.MultX(-1);
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.Right;
                }
            }

            return _popUpAnchor;
        }
    }

    public override object infoData => new RobotInfoHelpModePopUpData(robotSlotView);

    public bool IsAI => robotSlotView.model.Controller.IsAI;

    public override void ChangeModel(RBCircuitLayoutSlot model)
    {
        base.ChangeModel(model);

        if (model == null)
        {
            return;
        }

        SetBoostSlotVisible(this.model.isVisible);
        slotContainer.Hide();
        fuelSlotContainer.SetActive(false);
        // Here model is the method parameter, not the cast property; it stores this view's
        // transform on the slot model.
        model.viewTransform = transform;
    }

    protected override void SubscribeToModel()
    {
        base.SubscribeToModel();
        model.OnSetBoostVisible += OnSetBoostVisible;
    }

    protected override void UnsubscribeFromModel()
    {
        base.UnsubscribeFromModel();
        model.OnSetBoostVisible -= OnSetBoostVisible;
    }

    protected override void HandleOnSlotFilled(ISlottable newSlottedObject, bool isShortCircuit)
    {
        RBActionCard actionCard = (RBActionCard) newSlottedObject;
        if (actionCard.IsFuelActionCard())
        {
            slotContainer.Hide();
            fuelSlotContainer.SetActive(true);
        }
        else
        {
            // Any card that is not a fuel card must be an RBNoFuelBoostCard, or this cast throws.
            RBNoFuelBoostCard card = (RBNoFuelBoostCard) actionCard;
            slotContainer.Show(card.isDefence, actionCard.cardId);
            fuelSlotContainer.SetActive(false);
        }

        if (slotFilledEmitter != null)
        {
            slotFilledEmitter.Play();
        }
    }

    protected override void HandleOnSlotEmptied(ISlottable newSlottedObject)
    {
        slotContainer.Hide();
        fuelSlotContainer.SetActive(false);
    }

    private void OnSetBoostVisible(bool isVisible, bool doReveal)
    {
        if (doReveal)
        {
            // A reveal plays the Intro animation before visibility is applied.
            boostAnimator.Play("Intro");
        }

        SetBoostSlotVisible(isVisible);
    }

    private void SetBoostSlotVisible(bool isVisible)
    {
        visible.SetActive(isVisible);
        // The stealth overlay is the inverse of the real contents and is told whether the slot is
        // filled. The fill value is only refreshed while the slot is visible.
        boostStealth.SetActive(!isVisible, model.Filled);

        if (isVisible)
        {
            renderer.UpdateFillRendererValue(model.FuelValue);
        }
    }
}
