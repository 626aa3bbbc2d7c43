/*
 * Holds the pad vibration settings used when an AI robot dies.
 */
using UnityEngine;

public class MapVibrationDatabase : MonoSingleton<MapVibrationDatabase>
{
	public PadVibrationSettings aiRobotDies;
}
