/*
 * A draw move that takes a card of the given type from the player's action deck, adds it to the
 * hand at the move's energy cost and ends the move. Its weighting is fixed at 1.
 */
using UnityEngine;

public class RBDrawActionCardByTypeMove: RBDrawCardMove 
{
    RBCardType cardType;

	public RBDrawActionCardByTypeMove(RBPlayerController player, int energyCost, RBCardType cardType)
		:base (player, energyCost, _weighting: 1f)
	{
		chainMoveType = ChainMoveType.InvalidAndIgnore;
        this.cardType = cardType;
	}

	public override string DebugInfo 
	{
		get 
		{
			return "DRAW ACTION CARD BY TYPE (" + cardType + ")";
		}
	}
		
	public override void ApplyMove() 
	{ 
        RBActionCard actionCard = player.model.actionDeck.DrawByType(cardType);

		AddActionCardToHand(actionCard, energyCost);

		DispatchOnEnd();
    }
}
