/*
 * Keeps a game object active only when it has been marked active and the input manager reports
 * gamepad input. SetElementActive and every input mode change feed the same check, which switches
 * the object's active state.
 */
using UnityEngine;

public class UIGamePadElement : MonoBehaviour
{
    public bool isActive { get; private set; }

    private void Awake()
    {
        isActive = false;
        // The check runs at once, and because isActive starts false it hides the object at
        // startup.
        HandleOnInputModeChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputModeChange;
    }

    private void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        }
    }

    public void SetElementActive(bool isActive)
    {
        this.isActive = isActive;
        UpdateIsActiveAndVisible();
    }

    private void HandleOnInputModeChange(InputMode inputMode)
    {
        UpdateIsActiveAndVisible();
    }

    private void UpdateIsActiveAndVisible()
    {
        bool gameObjectIsActive = isActive && PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode;
        // The subscription stays while the object is inactive, so a later mode change can show it
        // again.
        gameObject.SetActive(gameObjectIsActive);
    }
}
