/*
 * Turns one player's InControl device into discrete, menu-style input. Update must run once per
 * frame. It converts left-stick tilt into repeating up, down, left and right flags. It converts
 * trigger pressure into a held flag plus one-frame press and release flags, all throttled by a
 * shared repeat delay. The GetIs* queries combine those flags with D-pad presses, and the button
 * and axis queries map this class's enums onto device controls. Every query resolves the device
 * again from the current player index, so SetInputIndex takes effect on the next call.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;

public class InputController
{
    /// <summary>
    /// Keyboard fallbacks that only GetActionDown reads; Action3 has no key, and setting any of
    /// them to null unbinds it.
    /// </summary>
    public CustomKeyCode Action1KeyCode = new CustomKeyCode(KeyCode.Space);
    public CustomKeyCode Action2KeyCode = new CustomKeyCode(KeyCode.Escape);
    public CustomKeyCode Action3KeyCode;
    public CustomKeyCode Action4KeyCode = new CustomKeyCode(KeyCode.KeypadEnter);
    /// <summary>
    /// Seconds between repeated direction or trigger events while the input stays held.
    /// </summary>
    private const float WAIT_FOR_INPUT = 0.25f;
    /// <summary>
    /// A stick deflection beyond plus or minus 0.5 on an axis counts as a direction.
    /// </summary>
    private const float AXIS_OFFSET = 0.5f;
    /// <summary>
    /// A trigger value above 0.85 counts as the trigger being pressed.
    /// </summary>
    private const float AXIS_BUTTON_THRESHOLD = 0.85f;

    public enum ButtonName
    {
        Action1,
        Action2,
        Action3,
        Action4,
        LB,
        RB,
        LT,
        RT,

        Start,
        Back,
        Left,
        Right,
        Up,
        Down,
        DPad,
        LStick,
        RStick
    }

    public enum AxisName
    {
        LVertical,
        LHorizontal,
        DPadX,
        DPadY,
        RVertical,
        RHorizontal,
        LT,
        RT
    }

    private InputIndex inputIndex;

    /// <summary>
    /// Written by Update; each one is true only on frames where a repeat step is due.
    /// </summary>
    private bool isUp;
    private bool isDown;
    private bool isRight;
    private bool isLeft;

    /// <summary>
    /// No new up/down (or left/right) event fires until Time.time passes this value. Each event
    /// pushes it forward by WAIT_FOR_INPUT. Returning the stick to the centre resets it to the
    /// current time, so the next tilt fires at once.
    /// </summary>
    private float upDownTime;
    private float rightLeftTime;

    private bool isLT;
    private bool isRT;

    /// <summary>
    /// True while the trigger rests below the threshold. It starts false, so the first released
    /// frame also reports a release edge.
    /// </summary>
    private bool hasLTGoneUp;
    private bool hasRTGoneUp;

    /// <summary>
    /// One-frame edge flags; Update clears them before sampling each trigger.
    /// </summary>
    private bool isLTDown;
    private bool isRTDown;
    private bool isLTUp;
    private bool isRTUp;

    private float LTTime;
    private float RTTime;

    private Dictionary<string, InputControl> buttonNameToInputControlMap;

    /// <summary>
    /// The timers start at 0, so the first stick or trigger deflection fires immediately.
    /// </summary>
    public InputController(InputIndex inputIndex)
    {
        this.inputIndex = inputIndex;

        isUp = false;
        isDown = false;
        isRight = false;
        isLeft = false;

        isLT = false;
        isRT = false;

        upDownTime = 0;
        rightLeftTime = 0;

        LTTime = 0;
        RTTime = 0;
    }

    /// <summary>
    /// Vibration goes to the device resolved for this player, while pad colour is addressed by user
    /// index.
    /// </summary>
    public void Vibrate(PadVibrationSettings settings)
    {
        PersistentMonoSingleton<PadVibrationManager>.Instance.VibrateDevice(settings, RetrieveInputDevice());
    }

    public void SetPadColour(Color colour)
    {
        PersistentMonoSingleton<PadColourManager>.Instance.SetPadColour(GetUserIndex(), colour);
    }

    public void SetPadColourOverTime(PadColourOverTime colourOverTime)
    {
        PersistentMonoSingleton<PadColourManager>.Instance.SetPadColourOverTime(GetUserIndex(), colourOverTime);
    }

    /// <summary>
    /// Returns 1 for P2 and 0 for any other index.
    /// </summary>
    private int GetUserIndex()
    {
        int userIndex = 0;

        if (inputIndex == InputIndex.P2)
        {
            userIndex = 1;
        }

        return userIndex;
    }

    public void SetInputIndex(InputIndex index)
    {
        this.inputIndex = index;
    }

    /// <summary>
    /// Must run each frame before the GetIs* queries, which read the flags set here. Example: the
    /// stick rests centred and is then held down from t = 1.0. isDown fires at 1.0 and the timer
    /// becomes 1.25. The flag then stays false until the first frame after 1.25, so a held stick
    /// steps about four times a second.
    /// </summary>
    public void Update()
    {
        InputDevice inputDevice = RetrieveInputDevice();

        float LsY = inputDevice.LeftStick.Value.y;

        // The branches are exclusive, so one deflection sets at most one flag of the pair.
        if (LsY < -AXIS_OFFSET)
        {
            isDown = Time.time > upDownTime;
            isUp = false;

            if (isDown)
            {
                upDownTime = Time.time + WAIT_FOR_INPUT;
            }
        }
        else if (LsY > AXIS_OFFSET)
        {
            isDown = false;
            isUp = Time.time > upDownTime;

            if (isUp)
            {
                upDownTime = Time.time + WAIT_FOR_INPUT;
            }
        }
        else
        {
            // Back in the dead zone, both flags clear and the timer is reset, so a new tilt is not
            // made to wait out the delay.
            isUp = false;
            isDown = false;

            upDownTime = Time.time;
        }

        float LsX = inputDevice.LeftStick.Value.x;

        // The horizontal axis uses the same scheme with its own timer, so a diagonal tilt repeats
        // on both axes independently.
        if (LsX < -AXIS_OFFSET)
        {
            isLeft = Time.time > rightLeftTime;
            isRight = false;


            if (isLeft)
            {
                rightLeftTime = Time.time + WAIT_FOR_INPUT;
            }
        }
        else if (LsX > AXIS_OFFSET)
        {
            isLeft = false;
            isRight = Time.time > rightLeftTime;

            if (isRight)
            {
                rightLeftTime = Time.time + WAIT_FOR_INPUT;
            }
        }
        else
        {
            isLeft = false;
            isRight = false;

            rightLeftTime = Time.time;
        }

        // Edge flags last one frame, so they are cleared before the trigger is sampled again.
        isLTDown = false;
        isLTUp = false;

        float LT = GetAxis(AxisName.LT);

        // isLT repeats like a held direction, while isLTDown fires only on the first frame past
        // the threshold after a release.
        if (LT > AXIS_BUTTON_THRESHOLD)
        {
            isLT = Time.time > LTTime;

            if (isLT)
            {
                LTTime = Time.time + WAIT_FOR_INPUT;
            }

            if (hasLTGoneUp)
            {
                isLTDown = true;
                hasLTGoneUp = false;
            }
        }
        else
        {
            // Below the threshold, repeating stops and the timer resets. A release edge is
            // reported once if the trigger had counted as held.
            isLT = false;

            LTTime = Time.time;

            if (!hasLTGoneUp)
            {
                isLTUp = true;
                hasLTGoneUp = true;
            }
        }

        // The right trigger repeats the left-trigger logic with its own flags and timer.
        isRTDown = false;
        isRTUp = false;

        float RT = GetAxis(AxisName.RT);

        if (RT > AXIS_BUTTON_THRESHOLD)
        {
            isRT = Time.time > RTTime;

            if (isRT)
            {
                RTTime = Time.time + WAIT_FOR_INPUT;
            }

            if (hasRTGoneUp)
            {
                isRTDown = true;
                hasRTGoneUp = false;
            }
        }
        else
        {
            isRT = false;
            RTTime = Time.time;

            if (!hasRTGoneUp)
            {
                isRTUp = true;
                hasRTGoneUp = true;
            }
        }

    }

    /// <summary>
    /// P1 follows InControl's active device; any other index asks UserManager for the device of
    /// user 0 or 1.
    /// </summary>
    public InputDevice RetrieveInputDevice()
    {
        if (inputIndex == InputIndex.P1)
        {
            return InputManager.ActiveDevice;
        }
        else
        {
            return PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(GetUserIndex());
        }
    }

    /// <summary>
    /// IsPressed is the held state; WasPressed and WasReleased report the transition in the current
    /// frame.
    /// </summary>
    public bool GetButton(ButtonName buttonName)
    {
        return ButtonNameToInputControl(buttonName).IsPressed;
    }

    public bool GetButtonDown(ButtonName buttonName)
    {
        return ButtonNameToInputControl(buttonName).WasPressed;
    }

    /// <summary>
    /// True if either the keyboard fallback key or the pad button went down this frame.
    /// </summary>
    public bool GetActionDown(ButtonName buttonName)
    {
        bool isKeyDown = IsKeyDown(buttonName);
        bool isButtonDown = ButtonNameToInputControl(buttonName).WasPressed;

        return isKeyDown || isButtonDown;
    }

    public bool GetButtonUp(ButtonName buttonName)
    {
        return ButtonNameToInputControl(buttonName).WasReleased;
    }

    public float GetAxis(AxisName axisName)
    {
        return AxisNameToInputControlValue(axisName);
    }
	
	/// <summary>
	/// Either a D-pad press this frame or a stick repeat flag from Update counts as one step.
	/// </summary>
	public bool GetIsUp()
	{
		return RetrieveInputDevice().DPadUp.WasPressed || this.isUp;
	}
	public bool GetIsDown()
	{
		return RetrieveInputDevice().DPadDown.WasPressed || this.isDown;
	}
	public bool GetIsLeft()
	{
		return RetrieveInputDevice().DPadLeft.WasPressed || this.isLeft;
	}
	public bool GetIsRight()
	{
		return RetrieveInputDevice().DPadRight.WasPressed || this.isRight;
	}

    /// <summary>
    /// True when any face button, trigger or bumper is held, or when a direction on the device's
    /// Direction control or right stick is pressed. UIInputManager uses this to switch into gamepad
    /// mode.
    /// </summary>
    public bool HasBeenUsed()
    {
        bool hasBeenUsed = false;

        InputDevice inputDevice = RetrieveInputDevice();

        hasBeenUsed = hasBeenUsed || (inputDevice.Action1.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.Action2.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.Action3.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.Action4.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.LeftTrigger.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.RightTrigger.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.LeftBumper.IsPressed);
        hasBeenUsed = hasBeenUsed || (inputDevice.RightBumper.IsPressed);

        hasBeenUsed = hasBeenUsed || IsDirectionPressed();
        hasBeenUsed = hasBeenUsed || IsRightStickDirectionPressed();

        return hasBeenUsed;
    }

    public bool IsDirectionPressed()
    {
        bool isPressed = false;

        InputDevice inputDevice = RetrieveInputDevice();

        isPressed = isPressed || (inputDevice.Direction.Up.IsPressed);
        isPressed = isPressed || (inputDevice.Direction.Down.IsPressed);
        isPressed = isPressed || (inputDevice.Direction.Left.IsPressed);
        isPressed = isPressed || (inputDevice.Direction.Right.IsPressed);

        return isPressed;
    }

    public bool IsRightStickDirectionPressed()
    {
        bool isPressed = false;

        InputDevice inputDevice = RetrieveInputDevice();

        isPressed = isPressed || (inputDevice.RightStick.Up.IsPressed);
        isPressed = isPressed || (inputDevice.RightStick.Down.IsPressed);
        isPressed = isPressed || (inputDevice.RightStick.Left.IsPressed);
        isPressed = isPressed || (inputDevice.RightStick.Right.IsPressed);

        return isPressed;
    }

    /// <summary>
    /// Start maps to the Command control. Back, DPad, LStick and RStick have no case and yield
    /// null, so the button queries expect one of the mapped names.
    /// </summary>
    private InputControl ButtonNameToInputControl(ButtonName buttonName)
    {
        InputDevice inputDevice = RetrieveInputDevice();

        switch (buttonName)
        {
            case ButtonName.Action1:
                return inputDevice.Action1;
            case ButtonName.Action2:
                return inputDevice.Action2;
            case ButtonName.Action3:
                return inputDevice.Action3;
            case ButtonName.Action4:
                return inputDevice.Action4;
            case ButtonName.LT:
                return inputDevice.LeftTrigger;
            case ButtonName.RT:
                return inputDevice.RightTrigger;
            case ButtonName.LB:
                return inputDevice.LeftBumper;
            case ButtonName.RB:
                return inputDevice.RightBumper;
            case ButtonName.Up:
                return inputDevice.DPadUp;
            case ButtonName.Down:
                return inputDevice.DPadDown;
            case ButtonName.Left:
                return inputDevice.DPadLeft;
            case ButtonName.Right:
                return inputDevice.DPadRight;
            case ButtonName.Start:
                return inputDevice.Command;

            default:
                return null;

        }
    }

    /// <summary>
    /// Only the four action buttons have keys; a null binding or any other name reads as not
    /// pressed.
    /// </summary>
    private bool IsKeyDown(ButtonName buttonName)
    {
        switch (buttonName)
        {
            case ButtonName.Action1:

                if (Action1KeyCode == null)
                {
                    return false;
                }

                return Input.GetKeyDown(Action1KeyCode.keyCode);
            case ButtonName.Action2:

                if (Action2KeyCode == null)
                {
                    return false;
                }

                return Input.GetKeyDown(Action2KeyCode.keyCode);
            case ButtonName.Action3:

                if (Action3KeyCode == null)
                {
                    return false;
                }

                return Input.GetKeyDown(Action3KeyCode.keyCode);
            case ButtonName.Action4:

                if (Action4KeyCode == null)
                {
                    return false;
                }

                return Input.GetKeyDown(Action4KeyCode.keyCode);

            default:
                return false;

        }
    }

    /// <summary>
    /// Trigger values come back analog here, and Update compares them against
    /// AXIS_BUTTON_THRESHOLD; an unknown name reads 0.
    /// </summary>
    private float AxisNameToInputControlValue(AxisName axisName)
    {
        InputDevice inputDevice = RetrieveInputDevice();

        switch (axisName)
        {
            case AxisName.LHorizontal:
                return inputDevice.LeftStick.Value.x;
            case AxisName.LVertical:
                return inputDevice.LeftStick.Value.y;
            case AxisName.DPadX:
                return inputDevice.DPadX.Value;
            case AxisName.DPadY:
                return inputDevice.DPadY.Value;
            case AxisName.RHorizontal:
                return inputDevice.RightStick.Value.x;
            case AxisName.RVertical:
                return inputDevice.RightStick.Value.y;
            case AxisName.LT:
                return inputDevice.LeftTrigger.Value;
            case AxisName.RT:
                return inputDevice.RightTrigger.Value;
            default:
                return 0;
        }
    }

    public InputIndex GetInputIndex()
    {
        return inputIndex;
    }

}
