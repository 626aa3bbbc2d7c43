using CardGame;
using System;
using TMPro;
using UnityEngine;

/**
* @brief Handles the spawning of new cards placed inside the draw pile of a Robot in Replay Battle.
**/
public abstract class RBNewCardButtonManager : RBMVCView<RBRobot>, ISlottableView
{
    /**
    * @brief The interactable associated with this card spawn manager.
    **/
    public Button button;
    public TextMeshPro costLabel;
    public TextMeshPro textRenderer;

    /// <summary>
    /// Set by EnterSlot and cleared by ExitSlot; null while unslotted.
    /// </summary>
    public ISlotView<ISlottableView> ContainerSlot { get; set; }

    /**
    * @brief Event fired when this slottable is inserted into a valid slot.
    **/
    public event Action<ISlotView<ISlottableView>> OnSlotted;

    /**
    * @brief Event fired when this slottable is removed from a slot.
    **/
    public event Action<ISlotView<ISlottableView>> OnUnslotted;

    /**
    * @brief Determines if the card spawn manager is enabled, which means it will react to controller input.
    **/
    private bool isEnabled;

    /**
    * @brief Abstract function used to draw a card for a robot.
    * @param robot The Robot that card is being drawn for.
    **/
    public abstract void DrawCard(RBRobot robot);

    protected abstract void SetText();

    /// <summary>
    /// Assigns the slot before raising OnSlotted, so listeners can read ContainerSlot.
    /// </summary>
    public void EnterSlot(ISlotView<ISlottableView> _enteredSlot)
    {
        SetEnabled(true);

        ContainerSlot = _enteredSlot;

        if (OnSlotted != null)
            OnSlotted(_enteredSlot);
    }

    public void ExitSlot()
    {
        // Enabled is cleared on exit; input stops after unslotting.
        SetEnabled(false);

        // Raised before ContainerSlot is cleared so listeners still receive the slot being left.
        if (OnUnslotted != null)
            OnUnslotted(ContainerSlot);

        ContainerSlot = null;
    }

    /// <summary>
    /// Action3 draws a card only while enabled and once a model is bound.
    /// </summary>
    void Update()
    {
        if (!isEnabled)
            return;

        if (model != null && model.inputController.GetButtonDown(InputController.ButtonName.Action3))
            DrawCard(model);
    }

    /**
    * @brief Sets the enable state of the manager.
    * @param isEnabled The enable state of the manager.
    **/
    public void SetEnabled(bool isEnabled)
    {
        this.isEnabled = isEnabled;
    }

    /**
    * @brief React to the new card button being pressed.
    * @param cursor The cursor associated with the event.
    **/
    void HandleOnButtonPressed(CardGameCursor cursor)
    {
        // Cursor-up on the button draws for the bound model regardless of isEnabled.
        DrawCard(model);
    }

    /// <summary>
    /// Text is set when a model is attached, since derived SetText may need it.
    /// </summary>
    protected override void SubscribeToModel()
    {
        SetText();
    }

    protected override void OnEnable()
    {
        // Subscription is paired with the removal in OnDisable so re-enabling does not stack
        // handlers.
        button.OnCursorUp += HandleOnButtonPressed;

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        button.OnCursorUp -= HandleOnButtonPressed;

        base.OnDisable();
    }
}
