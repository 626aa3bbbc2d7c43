/*
 * A draw move that takes a card from the action deck into the hand. It is valid only when the base
 * check passes, the player has enough energy and the hand is not full. Each of the last two
 * conditions adds its own invalid reason when it fails.
 */
using UnityEngine;

public class RBDrawActionCardMove: RBDrawCardMove 
{
	public RBDrawActionCardMove(RBPlayerController player, int energyCost, float weighting = 1f)
		:base (player, energyCost, weighting)
	{
		chainMoveType = ChainMoveType.InvalidAndIgnore;
	}

	public override string DebugInfo 
	{
		get 
		{
			return "DRAW ACTION CARD - Weight: " + weight;
		}
	}
		
	protected override bool GetValidState() 
	{
		return base.GetValidState() &&
			player.model.Energy >= energyCost &&
			player.model.hand.actionCards.HasMaxCards == false;
	}

	protected override void CreateInvalidReasons() 
	{
		if(player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(2, "Drawing a action card costs " + energyCost + "!"));
        }

		if(player.model.hand.actionCards.HasMaxCards == true)
		{
			invalidReasons.Add(new RBMoveError(1, "Hand is full!"));
		}

		base.CreateInvalidReasons();
	}

	public override void ApplyMove() 
	{ 
        RBActionCard actionCard = player.model.actionDeck.Draw();

        // For an AI player, a boost card that the save data says the user has never drawn is
        // swapped for a standard boost card drawn from the deck.
        if (player.IsAI && actionCard.IsBoostCard())
        {
            bool hasUserDrawnCard = GameSaveManager.HasUserDrawCard(actionCard.cardId);

            if(hasUserDrawnCard == false)
            {
                actionCard = player.model.actionDeck.DrawStandardBoost();
            }
        }

        AddActionCardToHand(actionCard, energyCost);

		DispatchOnEnd();
    }
}
