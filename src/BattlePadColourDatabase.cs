/*
 * Holds pad colour settings for charged defence and charged attack.
 */
using UnityEngine;

public class BattlePadColourDatabase : MonoSingleton<BattlePadColourDatabase>
{
	public PadColourOverTime defenceCharged;

	public PadColourOverTime attackCharged;
}
