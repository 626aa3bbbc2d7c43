/*
 * Holds pad vibration settings for charged defence and charged attack.
 */
using UnityEngine;

public class BattleVibrationDatabase : MonoSingleton<BattleVibrationDatabase>
{
	public PadVibrationSettings defenceCharged;

	public PadVibrationSettings attackCharged;
}
