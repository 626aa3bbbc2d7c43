/*
 * Hack mod data; IsOpponentSlot compares the target slot's robot owner with the modder.
 */
using UnityEngine;

public class HackDefinition : ModDefinition
{
	public RBInitiateHackMove hackMove;
	
	public RBCircuitLayoutSlot targetSlot;

	public RBHackCard hackCard;
	
	public bool IsOpponentSlot
	{
		get
		{
			return targetSlot.RobotOwner != modder;
		}
	}
}
