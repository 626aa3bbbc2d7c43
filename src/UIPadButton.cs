/*
 * Lets a UIButton be triggered by a named gamepad button and restyles it while gamepad input is in
 * use. Awake records the button's original sprite and sprite state and builds a gamepad sprite
 * state. UpdateGamePadButton switches between the two sets and shows the pad object when the
 * button is active, the input mode is gamepad and video capture mode is off. Update polls the
 * input controller every frame and calls the click handler on a press.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class UIPadButton : UIButton
{
    public GameObject pad;
    public Sprite normal;
    public Sprite highlight;
    public Sprite pressed;
    public Sprite disabled;
    /// <summary>
    /// Taken from the input manager in Awake; SetInputController can replace it later.
    /// </summary>
    private InputController inputController;
    public InputController.ButtonName buttonName;

    private SpriteState gamepadSpriteState;
    private SpriteState normalSpriteState;
    private Image buttonImage;
    private Sprite normalButtonSprite;

    protected override void Awake()
    {
        base.Awake();

        inputController = PersistentMonoSingleton<UIInputManager>.Instance.inputController;
        // This state sets only the highlighted, disabled and pressed sprites from the inspector.
        gamepadSpriteState = new SpriteState
        {
            highlightedSprite = highlight,
            disabledSprite = disabled,
            pressedSprite = pressed
        };
        if (button != null)
            normalSpriteState = button.spriteState;
        buttonImage = GetComponent<Image>();
        if (buttonImage != null)
            normalButtonSprite = buttonImage.sprite;

        // Runs after the originals are recorded, so the non-gamepad branch has something to
        // restore, and applies the current mode because the event reports only later changes.
        HandleOnInputModeChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputModeChange;
    }

    protected void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        }
    }
    private void Update()
    {
        // isActive comes from the base UIButton; an inactive button ignores gamepad presses.
        if (!isActive)
            return;
        if (PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode == InputMode.Gamepad)
        {
            if (inputController.GetActionDown(buttonName))
            {
                onButtonClick();
            }
        }
    }

    public void SetInputController(InputController inputController)
    {
        this.inputController = inputController;
    }

    public override void SetButtonActive(bool isActive)
    {
        base.SetButtonActive(isActive);
        // Activation is part of the restyle condition, so the restyle runs again here.
        UpdateGamePadButton();
    }

    public void ChangeGamepadButton(InputController.ButtonName buttonName)
    {
        this.buttonName = buttonName;
        // Passing true finds the icon even on an inactive child; this line needs a UIPadButtonIcon
        // child to exist.
        base.GetComponentInChildren<UIPadButtonIcon>(true).ChangeGamepadButton(buttonName);
    }
    private void HandleOnInputModeChange(InputMode inputMode)
    {
        UpdateGamePadButton();
    }

    private void UpdateGamePadButton()
    {
        bool shouldBeActive = isActive && PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode && !GameConfig.isVideoCaptureMode;
        if (pad != null)
        {
            pad.SetActive(shouldBeActive);
        }
        // Without a gamepad normal sprite the original sprites stay in gamepad mode, while the pad
        // object is still shown.
        if (shouldBeActive && normal != null)
        {
            if (buttonImage != null)
            {
                buttonImage.sprite = normal;
            }
            if (button != null)
            {
                button.spriteState = gamepadSpriteState;
            }
        }
        else
        {
            if (buttonImage != null)
            {
                buttonImage.sprite = normalButtonSprite;
            }
            if (button != null)
            {
                button.spriteState = normalSpriteState;
            }
        }
    }
}
