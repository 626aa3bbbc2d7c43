/*
 * Drives controller rumble for each input device by mixing up to five timed, curve-shaped
 * vibrations. The singleton keeps one PadVibration per InputDevice. One is created for each device
 * present at Init, for each device attached later, and on demand in VibrateDevice. Callers queue a
 * PadVibrationSettings through VibrateDevice or VibrateActiveDevice. Each frame, Update advances
 * every PadVibration, which evaluates its active curves, averages them, applies a three-second
 * continuous-rumble cutoff and sends the result to its device. OnDestroy stops vibration on every
 * device InputManager currently lists.
 */
using InControl;
using UnityEngine;

public class PadVibrationManager : PersistentMonoSingleton<PadVibrationManager>
{
	/// <summary>
	/// Limit on how long nonzero rumble may run without a break; once it is reached, every queued
	/// vibration on that pad is dropped and zero is sent.
	/// </summary>
	const float forceStopRumbleAfterSeconds = 3f;
	
	/// <summary>
	/// One mixer per device; 10 is only the initial capacity, not a limit.
	/// </summary>
	readonly System.Collections.Generic.Dictionary<InputDevice, PadVibration> inputDeviceToPadVibration =
		new System.Collections.Generic.Dictionary<InputDevice, PadVibration>(10);

	/// <summary>
	/// Fixed-capacity mixer for one device. Slots [0, freeRumbleSlot) hold the active vibrations;
	/// removal moves the last active slot into the gap, so slot order is not preserved.
	/// </summary>
	class PadVibration
	{
		readonly InputDevice inputDevice;
		const int maxNumberConcurrentRumbles = 5;
		/// <summary>
		/// Count of active slots, and also the index the next AddVibration writes to.
		/// </summary>
		int freeRumbleSlot;
		/// <summary>
		/// Seconds of consecutive frames with nonzero output; reset to zero on any frame whose
		/// output is zero on both sides.
		/// </summary>
		float rumbleHasBeenOnFor;
		
		class PadVibrationRuntimeSettings
		{
			public PadVibrationSettings VibrationSettings;
			public float CurrentTimeThroughGraph;
		}
		
		/// <summary>
		/// Slot objects are allocated once in the constructor and reused, so adding and removing
		/// only rewrite their fields.
		/// </summary>
		readonly PadVibrationRuntimeSettings[] vibrationRuntimeSettings = new PadVibrationRuntimeSettings[maxNumberConcurrentRumbles];

		public PadVibration(InputDevice inputDevice)
		{
			this.inputDevice = inputDevice;

			for (int i = 0; i < vibrationRuntimeSettings.Length; i++)
			{
				vibrationRuntimeSettings[i] = new PadVibrationRuntimeSettings();
			}
		}

		/// <summary>
		/// Called once per frame by the manager. When Time.deltaTime is zero, no curve advances and
		/// nothing is counted, so zero is sent and the cutoff timer resets.
		/// </summary>
		public void Update()
		{
			float leftVibration = 0f;
			float rightVibration = 0f;

			int numActiveVibrations = 0;

			if (Time.deltaTime > 0f)
			{
				float deltaTime = Time.deltaTime;

				// Update rumble values and remove any finished
				for (int i = freeRumbleSlot - 1; i >= 0; i--)
				{
					// Time advances before evaluation, so a vibration's first sample is taken at
					// one frame's delta, not at zero.
					vibrationRuntimeSettings[i].CurrentTimeThroughGraph += deltaTime;

					bool leftDone;
					// Left side, or both sides when they share settings. Example: with
					// VibrationTime 2 and 0.5 s elapsed, the curve is sampled at 0.25.
					leftVibration += EvaluateRumbleValue(vibrationRuntimeSettings[i].CurrentTimeThroughGraph,
						vibrationRuntimeSettings[i].VibrationSettings.LeftVibrationSettings.VibrationTime,
						vibrationRuntimeSettings[i].VibrationSettings.LeftVibrationSettings.VibrationGraph, out leftDone);

					bool rightDone;
					if (vibrationRuntimeSettings[i].VibrationSettings.SeperateVibrationForLeftAndRight)
					{
						rightVibration += EvaluateRumbleValue(vibrationRuntimeSettings[i].CurrentTimeThroughGraph,
							vibrationRuntimeSettings[i].VibrationSettings.RightVibrationSettings.VibrationTime,
							vibrationRuntimeSettings[i].VibrationSettings.RightVibrationSettings.VibrationGraph, out rightDone);
					}
					else
					{
						// Without separate settings, the right motor takes the left running total
						// and the left done flag.
						rightVibration = leftVibration;
						rightDone = leftDone;
					}

					// Every entry evaluated this frame is counted, including one that finishes
					// now, so its final sample still contributes.
					numActiveVibrations++;

					if (leftDone && rightDone)
					{
						// Removal moves the last active slot into i. Because the loop runs
						// downward, that moved entry was already processed this frame, so nothing
						// is skipped or visited twice.
						RemoveRumbleSetting(i);
					}
				}
			}
			
			if (numActiveVibrations > 0)
			{
				// Averaging instead of summing keeps the output within the curves' range; for
				// example, left samples of 0.4 and 0.8 give 0.6.
				leftVibration /= numActiveVibrations;
				rightVibration /= numActiveVibrations;
			}

			if (leftVibration > 0f || rightVibration > 0f)
			{
				rumbleHasBeenOnFor += Time.deltaTime;

				// After 3 s of unbroken rumble, all slots are cleared and zero is sent. Unless new
				// vibrations arrive, the next frame outputs zero and resets the timer.
				if (rumbleHasBeenOnFor >= forceStopRumbleAfterSeconds)
				{
					for (int i = freeRumbleSlot - 1; i >= 0; i--)
					{
						RemoveRumbleSetting(i);
					}
					
					leftVibration = 0f;
					rightVibration = 0f;
				}
			}
			else
			{
				rumbleHasBeenOnFor = 0f;
			}
				
			// Sent every frame, zeros included, so the motor stops on the frame the last vibration
			// finishes.
			inputDevice.Vibrate(leftVibration, rightVibration);
		}

		public void AddVibration(PadVibrationSettings vibrationSettings)
		{
			// Ignores a request whose left time is not positive when either the sides are shared
			// or the right time is not positive as well.
			if (vibrationSettings.LeftVibrationSettings.VibrationTime <= 0f && (!vibrationSettings.SeperateVibrationForLeftAndRight ||
				vibrationSettings.RightVibrationSettings.VibrationTime <= 0f))
			{
				return;
			}
			
			// With five vibrations active, further requests are dropped with a warning rather than
			// replacing an existing one.
			if (freeRumbleSlot >= vibrationRuntimeSettings.Length)
			{
				Debug.LogWarning("Too many concurrent vibrations, ignoring");
				return;
			}

			vibrationRuntimeSettings[freeRumbleSlot].VibrationSettings = vibrationSettings;
			vibrationRuntimeSettings[freeRumbleSlot].CurrentTimeThroughGraph = 0f;
			
			freeRumbleSlot++;
		}

		/// <summary>
		/// Maps elapsed seconds onto the curve's 0–1 time axis, clamped, so the sample holds the
		/// curve's end value once time passes totalTime. isDone turns true on the frame the elapsed
		/// time reaches totalTime.
		/// </summary>
		static float EvaluateRumbleValue(float currentTime, float totalTime, AnimationCurve rumbleGraph, out bool isDone)
		{
			float normalisedTime = Mathf.Clamp01(currentTime / totalTime);
			isDone = currentTime >= totalTime;

			return rumbleGraph.Evaluate(normalisedTime);
		}

		/// <summary>
		/// Constant-time removal: decrements the count, copies the last active slot's data into
		/// index and clears the vacated slot. Throws if no slot is active.
		/// </summary>
		void RemoveRumbleSetting(int index)
		{
			if (freeRumbleSlot <= 0)
			{
				throw new System.InvalidOperationException("Trying to remove rumble settings when none are in array");
			}

			freeRumbleSlot--;

			// Swap index with the last entry if were not already the last entry
			if (freeRumbleSlot != index)
			{
				vibrationRuntimeSettings[index].CurrentTimeThroughGraph = vibrationRuntimeSettings[freeRumbleSlot].CurrentTimeThroughGraph;
				vibrationRuntimeSettings[index].VibrationSettings = vibrationRuntimeSettings[freeRumbleSlot].VibrationSettings;
			}

			vibrationRuntimeSettings[freeRumbleSlot].CurrentTimeThroughGraph = 0f;
			// Keeps every slot at or beyond freeRumbleSlot empty.
			vibrationRuntimeSettings[freeRumbleSlot].VibrationSettings = null;
		}
	}
	
	/// <summary>
	/// Registers a mixer for each device already known, then subscribes so later-attached devices
	/// get one too. CreatePadVibration assigns through the indexer, so a key seen again gets a
	/// fresh mixer and loses its queued vibrations.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		foreach (var device in InputManager.Devices)
		{
			CreatePadVibration(device);
		}

		// make sure we create newly plugged in devices
		InputManager.OnDeviceAttached += device => {
			CreatePadVibration(device);
		};
	}

	void OnDestroy()
	{
		// Iterates InputManager.Devices rather than the dictionary, so it reaches every listed
		// device whether or not it has a mixer.
		StopAllVibration();
	}

	/// <summary>
	/// Advances every mixer once per frame; each one sends output to its device even when idle.
	/// </summary>
	void Update()
	{
		foreach (var padVibration in inputDeviceToPadVibration.Values)
		{
			padVibration.Update();
		}
	}

	public void VibrateActiveDevice(PadVibrationSettings settings)
	{
		VibrateDevice(settings, InputManager.ActiveDevice);
	}

	public void VibrateDevice(PadVibrationSettings settings, InputDevice device)
	{
		// A device without a mixer gets one created here, so the first vibration for an unseen
		// device still plays.
		if (!inputDeviceToPadVibration.TryGetValue(device, out PadVibration padVibration))
		{
			// couldn't find from device so try and create on the fly - possibly shouldn't do this in release build
			padVibration = CreatePadVibration(device);
		}
		
		padVibration.AddVibration(settings);
	}

	PadVibration CreatePadVibration(InputDevice inputDevice)
	{
		// Assignment through the indexer both inserts and replaces, and the expression yields the
		// new mixer.
		return inputDeviceToPadVibration[inputDevice] = new PadVibration(inputDevice);
	}

	static void StopAllVibration()
	{
		foreach (var device in InputManager.Devices)
		{
			device.StopVibration();
		}
	}
}
