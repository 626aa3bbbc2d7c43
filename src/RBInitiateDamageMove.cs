/*
 * A move that plays a damage card against a target robot. Validity is the base check, and the only
 * extra invalid reason is too little energy. Applying it runs the base move first and then records
 * that the player used a mod card.
 */
using UnityEngine;

public class RBInitiateDamageMove : RBMove
{
	public RBRobot targetRobot;
	
	public RBDamageCard damageCard;

    public RBInitiateDamageMove(RBPlayerController player, RBRobot targetRobot, RBDamageCard damageCard, int energyCost,
		float weighting = 1f)
        :base (player, energyCost, weighting)
	{
        chainMoveType = ChainMoveType.Damage;

		this.player = player;
		this.targetRobot = targetRobot;
		
		this.damageCard = damageCard;
	}

	public override string DebugInfo 
	{
		get 
		{
			return "DAMAGE - PLAYER: " + player.model.robot.Character.Name + ", CARD: " + damageCard + " - Weight: " + weight;
		}
	}
	
	protected override bool GetValidState()
    {
		return base.GetValidState();
    }

    protected override void CreateInvalidReasons()
    {
	    if(player.model.Energy < energyCost)
	    {
		    invalidReasons.Add(new RBMoveError(1, "Damage card costs " + energyCost.ToString()));
	    }
	    
        base.CreateInvalidReasons();
    }

    public override void ApplyMove()
    {
        base.ApplyMove();

        player.model.UsedModCard();
    }
}
