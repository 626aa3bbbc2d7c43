/*
 * Lock mod data; IsOpponentSlot is true when the target slot's robot owner isn't the modder.
 */
using UnityEngine;

public class LockDefinition : ModDefinition
{
	public RBInitiateLockMove lockMove;
	
	public RBCircuitLayoutSlot targetSlot;

	public RBLockCard lockCard;
	
	public bool IsOpponentSlot
	{
		get
		{
			return targetSlot.RobotOwner != modder;
		}
	}
}
