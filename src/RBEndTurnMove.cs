/*
 * A move that ends the player's turn at zero energy cost and zero weighting. Applying it only
 * signals the end of the move.
 */
using UnityEngine;

public class RBEndTurnMove: RBMove 
{
	public RBEndTurnMove(RBPlayerController _player)
		:base (_player, 0, 0f)
	{ 
		chainMoveType = ChainMoveType.Invalid;
	}

	public override string DebugInfo 
	{
		get 
		{
			return "END TURN - Weight: " + weight;
		}
	}
		
	public override void ApplyMove() 
	{  
		DispatchOnEnd(); 
    }
}
