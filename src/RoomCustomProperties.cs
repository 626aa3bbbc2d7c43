/*
 * Pairs a room's rank with its chosen multiplayer mode option.
 */
using UnityEngine;

public class RoomCustomProperties
{
	[SerializeField]
	public int rank;

	[SerializeField]
	public MPModeOption modeOption;
}
