/*
 * Renders the gamepad cursor and keeps it on the current interactable. UpdateInteractable chooses
 * which sub-cursor to show from the interactable's runtime type and stores the transform to
 * follow. Update copies that transform's position every frame, or parks the cursor at y = -1000
 * when there is none. The object is enabled only while the active flag from SetActive and the
 * gamepad-mode flag from the input manager are both true.
 */
using UnityEngine;

public class RBGamePadCursorView : MonoBehaviour
{
    public GameObject robotCursor;
    public GameObject buttonCursor;
    public GameObject fleeButtonCursor;

    public RBGamePadCursorView_CardCursor cardCursor;
    public RBGamePadCursorView_SlotCursor slotCursor;
    public RBGamePadCursorView_AugmentCursor augmentCursor;

    Transform cachedTransform;
    Transform currentInteractableTransform;
    bool isVisible;
    bool isActive;
    bool showButton;

    /// <summary>
    /// cachedTransform is assigned only here, so Init must run before SetActive or Update.
    /// showButton decides whether the new-card button cursor shows its button.
    /// </summary>
    public void Init(bool showButton)
    {
        this.showButton = showButton;

        cachedTransform = transform;

        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    /// <summary>
    /// Unsubscribes from the input manager, if it still exists, when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    void Update()
    {
        if (currentInteractableTransform != null)
        {
            cachedTransform.position = currentInteractableTransform.position;
        }
        else
        {
            cachedTransform.position = new Vector3(0, -1000, 0);
        }
    }

    public void SetActive(bool isActive)
    {
        // Parks the cursor off screen on every toggle; Update moves it back onto the interactable
        // on the next frame.
        cachedTransform.position = new Vector3(0, -1000, 0);

        this.isActive = isActive;
        gameObject.SetActive(isActive && isVisible);
    }

    public void UpdateInteractable(ICursorInteractable interactable)
    {
        var cardView = interactable as RBCardView;
        var circuitLayoutSlotView = interactable as RBCircuitLayoutSlotView;
        var robotSlotView = interactable as RBRobotSlotView;
        var augmentSlotView = interactable as RBRobotAugmentView;
        var fleeButton = interactable as FleeButtonInfoPopUpInteractable;
        var newCardButton = interactable as RBNewCardButton;
        var buttonInteractable = interactable as StandardInfoPopUpInteractable;

        // Branches are checked in order and the first match wins, so an object that casts to
        // several of these types takes the earlier branch.
        if (cardView != null)
        {
            robotCursor.SetActive(false);
            buttonCursor.SetActive(false);
            fleeButtonCursor.SetActive(false);

            // Passing false shows the card cursor without its button.
            cardCursor.SetCursorActive(false);
            slotCursor.SetCursorInactive();
            augmentCursor.SetCursorInactive();

            currentInteractableTransform = cardView.transform;
        }
        else if (newCardButton != null)
        {
            robotCursor.SetActive(false);
            buttonCursor.SetActive(false);
            fleeButtonCursor.SetActive(false);

            cardCursor.SetCursorActive(showButton);
            slotCursor.SetCursorInactive();
            augmentCursor.SetCursorInactive();

            currentInteractableTransform = newCardButton.transform;
        }
        else if (circuitLayoutSlotView != null)
        {
            robotCursor.SetActive(false);
            buttonCursor.SetActive(false);
            fleeButtonCursor.SetActive(false);

            cardCursor.SetCursorInactive();
            slotCursor.SetCursorActive(circuitLayoutSlotView);
            augmentCursor.SetCursorInactive();

            currentInteractableTransform = circuitLayoutSlotView.transform;
        }
        else if (robotSlotView != null)
        {
            robotCursor.SetActive(true);

            if (GameConfig.isVideoCaptureMode)
            {
                robotCursor.transform.Find("ButtonHolder").gameObject.SetActive(false);
            }

            buttonCursor.SetActive(false);
            fleeButtonCursor.SetActive(false);

            cardCursor.SetCursorInactive();
            slotCursor.SetCursorInactive();
            augmentCursor.SetCursorInactive();

            // Robot slots are followed through their pedestal transform, not the slot itself.
            currentInteractableTransform = robotSlotView.pedestal.transform;
        }
        else if (augmentSlotView != null)
        {
            robotCursor.SetActive(false);
            buttonCursor.SetActive(false);
            fleeButtonCursor.SetActive(false);

            cardCursor.SetCursorInactive();
            slotCursor.SetCursorInactive();
            // The augment data's type picks the map or battle variant.
            augmentCursor.SetCursorActive(augmentSlotView.augment.augmentData);
            currentInteractableTransform = augmentSlotView.transform;
        }
        else if (fleeButton != null)
        {
            robotCursor.SetActive(false);
            buttonCursor.SetActive(false);
            fleeButtonCursor.SetActive(true);

            cardCursor.SetCursorInactive();
            slotCursor.SetCursorInactive();
            augmentCursor.SetCursorInactive();

            currentInteractableTransform = fleeButton.transform;
        }
        else if (buttonInteractable != null)
        {
            robotCursor.SetActive(false);
            buttonCursor.SetActive(true);
            fleeButtonCursor.SetActive(false);

            cardCursor.SetCursorInactive();
            slotCursor.SetCursorInactive();
            augmentCursor.SetCursorInactive();

            currentInteractableTransform = buttonInteractable.transform;
        }
        else
        {
            // Any other type only clears the follow target, which parks the cursor off screen;
            // sub-cursor visibility is left as it was.
            currentInteractableTransform = null;
        }
    }

    void HandleOnInputMethodChange(InputMode inputMode)
    {
        // Visibility is recomputed from both flags, so returning to gamepad mode shows the cursor
        // again only if SetActive(true) was the last call.
        isVisible = inputMode == InputMode.Gamepad;
        gameObject.SetActive(isActive && isVisible);
    }
}
