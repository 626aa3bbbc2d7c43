/*
 * Persistent singleton that tracks whether the player uses the mouse or a gamepad, which platform
 * the pad belongs to, and how many devices are connected, and reports changes through events. Init
 * creates the player-one InputController and hooks InControl's device-change notification. Each
 * frame, Update decides the input mode, advances the InputController, then compares device counts.
 * Every mode switch sets cursor visibility and raises OnControllerChange before
 * OnInputMethodChange.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using InControl;
using System;

public class UIInputManager : PersistentMonoSingleton<UIInputManager>
{
    public event Action<ControllerPlatform> OnControllerChange;

    public InputController inputController { get; private set; }

    public InputMode currentInputMode { get; private set; }
    public ControllerPlatform currentControllerPlatform { get; private set; }

    private Vector3 mousePosition;

    public event Action<InputMode> OnInputMethodChange;

    public event Action<int> OnNumConnectedGamepadChanged;

    /// <summary>
    /// Starts at 0, so enabling the check with devices already connected raises the count event on
    /// the next Update.
    /// </summary>
    private int lastNumConnectedGamepads = 0;
    private bool hasToCheckForGamepads = false;

    /// <summary>
    /// When false, UpdateInputMethod returns before refreshing mousePosition. Once re-enabled, a
    /// mouse move made in the meantime counts as use.
    /// </summary>
    private bool isChangeInputModeEnabled = true;

    /// <summary>
    /// Searches the scene on every access and returns null if no such module exists.
    /// </summary>
    public InControlInputModule InputModule
    {
        get
        {
            return FindObjectOfType<InControlInputModule>();
        }
    }

    private void Update()
    {
        UpdateInputMethod();

        inputController.Update();

        CheckForGamepadDisconnection();

        InputDevice player = PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0);
    }

    /// <summary>
    /// Clears OnInputMethodChange listeners and removes the handler from InControl's static event.
    /// </summary>
    void OnDestroy()
    {
        OnInputMethodChange = null;
        InputManager.OnActiveDeviceChanged -= HandleOnActiveDeviceChanged;
    }

    public override void Init()
    {
        Input.simulateMouseWithTouches = true;

        inputController = new InputController(InputIndex.P1);

        currentInputMode = InputMode.Mouse;
        currentControllerPlatform = ControllerPlatform.Other;

        // Removing the handler before adding it keeps repeated Init calls from registering it
        // twice.
        InputManager.OnActiveDeviceChanged -= HandleOnActiveDeviceChanged;
        InputManager.OnActiveDeviceChanged += HandleOnActiveDeviceChanged;
    }

    public bool IsMouseOverUI()
    {
        // -1 is Unity's pointer id for the left mouse button.
        int pointerId = -1;

        Debug.Log("IsMouseOverUI: " + EventSystem.current.IsPointerOverGameObject(pointerId));
        return EventSystem.current.IsPointerOverGameObject(pointerId);
    }

    public void SetChangeInputModeEnabled(bool isEnabled)
    {
        isChangeInputModeEnabled = isEnabled;
    }

    public void SetHasToCheckForDisconnectedGamepads(bool hasToCheckForGamepads)
    {
        this.hasToCheckForGamepads = hasToCheckForGamepads;
    }

    /// <summary>
    /// Reapplies cursor visibility and resends the current mode, so listeners added after the last
    /// switch can sync.
    /// </summary>
    public void ForceDispatchOnInputMethodChange()
    {
        Cursor.visible = currentInputMode == InputMode.Mouse;

        if (OnInputMethodChange != null)
        {
            OnInputMethodChange(currentInputMode);
        }
    }

    public bool IsGamepadInputMode
    {
        get { return UIInputManager.Instance.currentInputMode == InputMode.Gamepad; }
    }
    
    public int NumGamePads
    {
        get 
        {
            if (InputManager.Devices == null) return 0;
            
            return InputManager.Devices.Count;
        }
    }

    /// <summary>
    /// Fires only while checking is enabled and the count differs from the last one seen; the
    /// stored count does not change while checking is off.
    /// </summary>
    private void CheckForGamepadDisconnection()
    {
        if (hasToCheckForGamepads)
        {

            if (NumGamePads != lastNumConnectedGamepads)
            {
                lastNumConnectedGamepads = NumGamePads;

                if (OnNumConnectedGamepadChanged != null)
                {
                    OnNumConnectedGamepadChanged(NumGamePads);
                }
            }
        }
    }

    /// <summary>
    /// Ignores its argument and recomputes the platform from user 0's active device.
    /// </summary>
    private void HandleOnActiveDeviceChanged(InputDevice inputDevice)
    {
        currentControllerPlatform = RetrieveControllerPlatform(PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0));

        if (OnControllerChange != null)
        {
            OnControllerChange.Invoke(currentControllerPlatform);
        }
    }


    /// <summary>
    /// Checks PlayStation first, then Xbox 360, then Xbox One; a name found in no list gives Other.
    /// </summary>
    private ControllerPlatform RetrieveControllerPlatform(InputDevice inputDevice)
    {
        if (ControllerNames.IsPlaystationController(inputDevice.Name))
        {
            return ControllerPlatform.Playstation;

        }
        else if (ControllerNames.IsXbox360Controller(inputDevice.Name))
        {
            return ControllerPlatform.Xbox360;
        }
        else if (ControllerNames.IsXboxOneController(inputDevice.Name))
        {
            return ControllerPlatform.XboxOne;
        }

        return ControllerPlatform.Other;
    }

    /// <summary>
    /// A move of at least 5 pixels since the last frame counts as use; for example (3, 4) gives a
    /// squared length of 25. A left or right click also counts.
    /// </summary>
    private bool HasMouseBeenUsed()
    {
        bool hasMouseBeenUsed = false;

        hasMouseBeenUsed = hasMouseBeenUsed || ((Input.mousePosition - mousePosition).sqrMagnitude >= 25);
        hasMouseBeenUsed = hasMouseBeenUsed || Input.GetMouseButtonDown(0);
        hasMouseBeenUsed = hasMouseBeenUsed || Input.GetMouseButtonDown(1);

        return hasMouseBeenUsed;
    }


    /// <summary>
    /// Both checks can pass in the same frame; the mouse check runs second, so mouse mode wins and
    /// both event pairs fire.
    /// </summary>
    private void UpdateInputMethod()
    {
        if (!isChangeInputModeEnabled)
        {
            return;
        }

        // Only the transition into gamepad mode raises events; continued pad use while already in
        // gamepad mode does nothing.
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.HasBeenUsed() && (currentInputMode != InputMode.Gamepad))
        {
            currentControllerPlatform = RetrieveControllerPlatform(PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0));

            if (OnControllerChange != null)
            {
                OnControllerChange(currentControllerPlatform);
            }

            Cursor.visible = false;

            currentInputMode = InputMode.Gamepad;

            if (OnInputMethodChange != null)
            {
                OnInputMethodChange(InputMode.Gamepad);
            }

        }

        if (this.HasMouseBeenUsed() && (currentInputMode != InputMode.Mouse))
        {
            currentControllerPlatform = RetrieveControllerPlatform(PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0));

            if (OnControllerChange != null)
            {
                OnControllerChange(currentControllerPlatform);
            }

            Cursor.visible = true;

            currentInputMode = InputMode.Mouse;

            if (OnInputMethodChange != null)
            {
                OnInputMethodChange(InputMode.Mouse);
            }
        }

        // Stored every enabled frame as the reference for the next frame's movement check.
        mousePosition = Input.mousePosition;
    }
}
