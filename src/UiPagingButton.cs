/*
 * Moves a paging button's icon between its authored position and the local origin according to the
 * input mode. Awake stores the authored position; the icon goes there in gamepad mode when video
 * capture is off, and to local zero otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class UiPagingButton : MonoBehaviour
{
    public Transform Icon;
    private Vector3 controllerPosition;

    private void Awake()
    {
        // Must be read before the first mode update, which may move the icon to zero.
        controllerPosition = Icon.localPosition;
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    private void HandleOnInputMethodChange(InputMode inputMode)
    {
        Icon.localPosition = inputMode == InputMode.Gamepad && !GameConfig.isVideoCaptureMode ? controllerPosition : Vector3.zero;
    }
}
