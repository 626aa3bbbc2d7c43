/*
 * A draw move that asks the action deck for a card matching both a card type and a card value. It
 * adds that card to the hand, charged at the move's energy cost, and then signals the end of the
 * move. It overrides no validity checks, so those come from the base move.
 */
using UnityEngine;

public class RBDrawActionCardByTypeMoveAndCardValueMove : RBDrawCardMove
{
    RBCardType cardType;
    int cardValue;

    public RBDrawActionCardByTypeMoveAndCardValueMove(RBPlayerController player, int energyCost, RBCardType cardType, int cardValue)
        : base(player, energyCost, _weighting: 1f)
    {
        chainMoveType = ChainMoveType.InvalidAndIgnore;
        this.cardType = cardType;
        this.cardValue = cardValue;
    }

    public override string DebugInfo
    {
        get
        {
            return "DRAW ACTION CARD BY TYPE AND CARD VALUE (" + cardType + ", " + cardValue + ")";
        }
    }

    public override void ApplyMove()
    {
        RBActionCard actionCard = player.model.actionDeck.DrawByTypeAndCardValue(cardType, cardValue);

        AddActionCardToHand(actionCard, energyCost);

        DispatchOnEnd();
    }
}
