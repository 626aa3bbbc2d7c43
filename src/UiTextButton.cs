/*
 * Shows a label on a TextMeshPro text and, when allowed, prefixes it with the gamepad icon tag for
 * the configured Button. It rebuilds that text whenever UIInputManager reports a change of input
 * method or controller. SetText and SetShouldShowButton store their state and then redraw. The
 * input events redraw from the stored state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiTextButton : MonoBehaviour
{
    /// <summary>
    /// Selects which gamepad button's icon tag goes in front of the text.
    /// </summary>
    public InputController.ButtonName Button;

    TextMeshProUGUI tmpText;

    string text;
    /// <summary>
    /// Defaults to true, so the icon shows until SetShouldShowButton(false) is called.
    /// </summary>
    bool showButtonOverride = true;

    void Awake ( )
    {
        GetTextMeshProComponent();

        // Removing each handler before adding it keeps a single subscription even if this runs
        // again on the same instance.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnControllerChange -= HandleOnControllerChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnControllerChange += HandleOnControllerChange;
    }

    void GetTextMeshProComponent ( ) => tmpText = GetComponent< TextMeshProUGUI>();

    private void OnDestroy ( )
    {
        // Unsubscribing stops the manager's events from calling into a destroyed component.
        if ( PersistentMonoSingleton <UIInputManager>.Instance != null )
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
            PersistentMonoSingleton<UIInputManager>.Instance.OnControllerChange -= HandleOnControllerChange;
        }
    }

    public void SetText ( string text )
    {
        this.text = text;

        UpdateTmpText();
    }

    public void SetShouldShowButton(bool show)
    {
        showButtonOverride = show;
        UpdateTmpText();
    }

    void UpdateTmpText ( )
    {
        // SetText or SetShouldShowButton may be called before Awake has run, so the component is
        // fetched here on demand.
        if ( tmpText == null )
        {
            GetTextMeshProComponent();
        }

        tmpText.fontStyle = FontStyles.UpperCase;
        // Video capture mode hides the icon regardless of the override. If SetText has not yet
        // been called, text is null and only the icon tag is shown.
        tmpText.text = ShouldShowButton()
            ? GamePadTextIconHandler.RetrieveGamePadIconSpriteTagIfApplicable( Button, string.Empty, " " ) + text
            : text;
    }

    bool ShouldShowButton ( ) => !GameConfig.isVideoCaptureMode && showButtonOverride;

    void HandleOnInputMethodChange(InputMode inputMode) => UpdateTmpText();
    void HandleOnControllerChange(ControllerPlatform controllerPlatform) => UpdateTmpText();
}
