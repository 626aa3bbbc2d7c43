/*
 * Shows the icon of a gamepad button for the current controller platform, on either a UI Image or
 * a SpriteRenderer. The sprite is looked up in the asset database's gamepad icon set at Awake, on
 * every controller change the input manager reports, and whenever ChangeGamepadButton sets a new
 * button name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPadButtonIcon : MonoBehaviour
{
    private Image buttonImage;
    private SpriteRenderer buttonSpriteRenderer;

    public InputController.ButtonName buttonName;

    private void Awake()
    {
        buttonImage = GetComponent<Image>();
        buttonSpriteRenderer = GetComponent<SpriteRenderer>();
        // The components are fetched first because the sprite setter writes to whichever one
        // exists.
        HandleOnControllerChange(PersistentMonoSingleton<UIInputManager>.Instance.currentControllerPlatform);
        PersistentMonoSingleton<UIInputManager>.Instance.OnControllerChange -= HandleOnControllerChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnControllerChange += HandleOnControllerChange;
    }

    private void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnControllerChange -= HandleOnControllerChange;
        }
    }


    public void ChangeGamepadButton(InputController.ButtonName buttonName)
    {
        this.buttonName = buttonName;
        HandleOnControllerChange(PersistentMonoSingleton<UIInputManager>.Instance.currentControllerPlatform);
    }

    private void HandleOnControllerChange(ControllerPlatform controllerPlatform)
    {
        // Instantiate assigns a clone of the database sprite rather than the sprite itself.
        ButtonSprite = Instantiate(MonoSingleton<RAssetDatabase>.Instance.gamePadIconDatabase.RetrieveButtonSprite(controllerPlatform, buttonName));

        // In video capture mode an empty Sprite replaces the clone.
        if (GameConfig.isVideoCaptureMode)
            ButtonSprite = new Sprite();
    }

    private Sprite ButtonSprite
    {
        set
        {
            // The Image wins; the SpriteRenderer is used only when there is no Image, and with
            // neither the value is dropped.
            if (buttonImage != null)
            {
                buttonImage.sprite = value;
            }
            else if (buttonSpriteRenderer != null)
            {
                buttonSpriteRenderer.sprite = value;
            }
        }
    }
}
