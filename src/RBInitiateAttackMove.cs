/*
 * A move that starts an attack on a target robot. It is valid when the base check passes and the
 * attacker's attack circuit is complete. It does not override ApplyMove, so applying it uses the
 * base behaviour.
 */
using UnityEngine;

public class RBInitiateAttackMove: RBMove 
{
    public RBRobot targetPlayer;

	public RBInitiateAttackMove(RBPlayerController _player, RBRobot _targetPlayer, int _energyCost, float _weighting = 1f)
		:base (_player, _energyCost, _weighting)
	{
        chainMoveType = ChainMoveType.Invalid;
		targetPlayer = _targetPlayer;
	}

	public override string DebugInfo 
	{
		get 
		{
			return "INITIATE ATTACK: \n" + 
                "ATTACK ROBOT: " + player.model.attackCircuit.Print() + " | " + 
                player.model.defenceCircuit.Print() + " | " +
                player.model.boostSlot.Print() +
                "\nDEFENCE ROBOT: " + targetPlayer.attackCircuit.Print() + " | " + 
                targetPlayer.defenceCircuit.Print() + " | " +
                targetPlayer.boostSlot.Print() +
                " - Weight: " + weight;
		}
	}
		
	protected override bool GetValidState() 
	{
		return base.GetValidState() &&
            player.model.attackCircuit.IsComplete;
	}

	/// <summary>
	/// Unlike the other moves here that override this method, it does not call the base
	/// CreateInvalidReasons, so only the circuit and energy reasons are produced.
	/// </summary>
	protected override void CreateInvalidReasons() 
	{
        if (!player.model.attackCircuit.IsComplete)
        {
            invalidReasons.Add(new RBMoveError(3, "Your attack circuit is not complete."));
        }
			
		if(player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(0, "Attacking costs " + energyCost.ToString()));
        }
	}
}
