/*
 * A move that plays an energy card to give its energy value to a target robot. Validity comes from
 * the base check, with an extra invalid reason when energy is too low. Applying it transfers the
 * energy, removes the card from the hand, plays a sound and an effect at the target, sends
 * analytics and ends the move.
 */
using UnityEngine;

public class RBInitiateEnergyMove : RBMove
{
	public RBRobot targetRobot;
	public RBEnergyCard energyCard;

    public RBInitiateEnergyMove(RBPlayerController player, RBRobot targetRobot, RBEnergyCard energyCard, int energyCost, 
		float weighting = 1f)
        :base (player, energyCost, weighting)
	{
        chainMoveType = ChainMoveType.Energy;

		this.player = player;
		
		this.targetRobot = targetRobot;
		this.energyCard = energyCard;
	}

	public override string DebugInfo 
	{
		get 
		{
			int fuelValue = 0; 

			if(energyCard.IsFueled())
			{
				fuelValue = energyCard.GetFuelValue();
			}

            return "ENERGY - PLAYER: " + player.model.robot.Character.Name + ", CARD: " + energyCard + " - Weight: " + weight;
		}
	}
	
	protected override void CreateInvalidReasons()
	{
		if(player.model.Energy < energyCost)
		{
			invalidReasons.Add(new RBMoveError(1, "Energy card costs " + energyCost.ToString()));
		}
		
		base.CreateInvalidReasons();
	}

    public override void ApplyMove()
    {
		// The energy goes to targetRobot, which is whatever robot the caller passed in, not
		// necessarily the player's own.
		targetRobot.ReceiveEnergy(energyCard.energyValue);

	    player.model.hand.RemoveCard(energyCard);

		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.UseEnergyToken,
		    MonoSingleton<AudioDatabase>.Instance.UseEnergyTokenLevel);

	    GameObject fxObj = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.energyCardFX);
	    // The effect uses the same 2.5 unit shift toward negative z as the cash move.
	    fxObj.transform.position = targetRobot.viewTransform.position.AddZ(-2.5f);

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, energyCard.cardType.ToString());
		
		DispatchOnEnd();
    }
}
