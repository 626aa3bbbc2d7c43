// Stand-in for InControl (gamepad input): no pad is attached here, so Devices is empty and
// ActiveDevice is InputDevice.Null, whose controls exist and read not pressed, as in InControl.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl {
	public enum InputControlType { None, View }

	/// <summary>One axis or button; its state only changes when a device feeds it, and none does here.</summary>
	public class OneAxisInputControl {
		public float Value { get; internal set; }
		public bool IsPressed { get; internal set; }
		public bool WasPressed { get; internal set; }
		public bool WasReleased { get; internal set; }
	}

	public class InputControl : OneAxisInputControl {
		public static readonly InputControl Null = new InputControl();
	}

	public class TwoAxisInputControl {
		public Vector2 Value { get; internal set; }
		public OneAxisInputControl Up { get; } = new OneAxisInputControl();
		public OneAxisInputControl Down { get; } = new OneAxisInputControl();
		public OneAxisInputControl Left { get; } = new OneAxisInputControl();
		public OneAxisInputControl Right { get; } = new OneAxisInputControl();
	}

	/// <summary>A device starts with every control set to InputControl.Null until it adds its own.</summary>
	public class InputDevice {
		public static readonly InputDevice Null = new InputDevice("None");
		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public InputDevice(string name) {
			Name = name;
			Action1 = Action2 = Action3 = Action4 = InputControl.Null;
			LeftTrigger = RightTrigger = LeftBumper = RightBumper = Command = InputControl.Null;
			DPadUp = DPadDown = DPadLeft = DPadRight = InputControl.Null;
		}

		public string Name { get; protected set; }
		public bool IsAttached { get; internal set; }
		public ulong LastChangeTick { get; protected set; }
		public InputControl Action1 { get; protected set; }
		public InputControl Action2 { get; protected set; }
		public InputControl Action3 { get; protected set; }
		public InputControl Action4 { get; protected set; }
		public InputControl LeftTrigger { get; protected set; }
		public InputControl RightTrigger { get; protected set; }
		public InputControl LeftBumper { get; protected set; }
		public InputControl RightBumper { get; protected set; }
		public InputControl DPadUp { get; protected set; }
		public InputControl DPadDown { get; protected set; }
		public InputControl DPadLeft { get; protected set; }
		public InputControl DPadRight { get; protected set; }
		public InputControl Command { get; protected set; }
		public OneAxisInputControl DPadX { get; } = new OneAxisInputControl();
		public OneAxisInputControl DPadY { get; } = new OneAxisInputControl();
		public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl RightStick { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl Direction { get; } = new TwoAxisInputControl();

		public InputControl GetControl(InputControlType controlType) {
			InputControl control;
			return controls.TryGetValue(controlType, out control) ? control : InputControl.Null;
		}

		/// <summary>A device without rumble motors ignores these.</summary>
		public virtual void Vibrate(float leftMotor, float rightMotor) { }

		public void StopVibration() {
			Vibrate(0f, 0f);
		}
	}

	public static class InputManager {
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static InputDevice activeDevice;

		public static event Action<InputDevice> OnActiveDeviceChanged;
		public static event Action<InputDevice> OnDeviceAttached;

		public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();

		public static InputDevice ActiveDevice {
			get { return activeDevice ?? InputDevice.Null; }
		}
	}

	public class InControlManager : MonoBehaviour { }

	/// <summary>UI input module: reads the device set on it, or the active device when none is set.</summary>
	public class InControlInputModule : MonoBehaviour {
		InputDevice overrideInputDevice;

		public InputDevice Device {
			get { return overrideInputDevice ?? InputManager.ActiveDevice; }
			set { overrideInputDevice = value; }
		}
	}
}
