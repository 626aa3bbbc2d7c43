/*
 * Swap mod data; IsFromSlotMine casts fromSlot's owner to RBCircuitLayout and checks whether its
 * robot is the modder.
 */
using UnityEngine;

public class SwapDefinition : ModDefinition
{
	public RBInitiateSwapMove swapMove;
	
	public RBCircuitLayoutSlot fromSlot;
	
	public RBCircuitLayoutSlot toSlot;

	public RBSwapCard swapCard;
	
	public bool IsFromSlotMine
	{
		get
		{
			RBCircuitLayout owner = (RBCircuitLayout)fromSlot.owner;
			return owner.robot == modder;
		}
	}
}
