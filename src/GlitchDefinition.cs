/*
 * Glitch mod data; IsOpponentSlot is true whenever the target slot's robot owner differs from the
 * modder.
 */
using UnityEngine;

public class GlitchDefinition : ModDefinition
{
	public RBInitiateGlitchMove glitchMove;

	public RBCircuitLayoutSlot targetSlot;

	public RBGlitchCard glitchCard;

	public int glitchValue;

	public bool IsOpponentSlot
	{
		get
		{
			return targetSlot.RobotOwner != modder;
		}
	}
}
