/*
 * Serializable data for one vibration request: a curve over normalised time and the seconds it is
 * stretched across. There is one for the left motor and, optionally, a separate one for the right.
 */
using UnityEngine;

[System.Serializable]
public class PadIndividualVibrationSettings
{
	/// <summary>
	/// The default shape rises from 0 to 0.5 over the first fifth, holds, then falls back to 0 at
	/// the end.
	/// </summary>
	[Tooltip("Graph Axis - [x: Normalised Time (0 - 1), Y: Rumble Intensity (0 - 1)]")] public AnimationCurve VibrationGraph = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.5f),
		new Keyframe(0.8f, 0.5f), new Keyframe(1.0f, 0f));

	[Tooltip("Graph is stretched across this time")]
	public float VibrationTime = 1f;
}

[System.Serializable]
public class PadVibrationSettings
{
	/// <summary>
	/// When false, only LeftVibrationSettings is read, and it drives both motors.
	/// </summary>
	public bool SeperateVibrationForLeftAndRight;
	public PadIndividualVibrationSettings LeftVibrationSettings;
	public PadIndividualVibrationSettings RightVibrationSettings;
}
