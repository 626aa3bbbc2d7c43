/*
 * A draw move that asks the action deck for a card matching both a card type and a fuel value. It
 * adds that card to the hand, charged at the move's energy cost, and then signals the end of the
 * move. It overrides no validity checks, so those come from the base move.
 */
using UnityEngine;

public class RBDrawActionCardByTypeMoveAndFuelValueMove : RBDrawCardMove
{
    RBCardType cardType;
    int fuelValue;

    public RBDrawActionCardByTypeMoveAndFuelValueMove(RBPlayerController player, int energyCost, RBCardType cardType, int fuelValue)
        : base(player, energyCost, _weighting: 1f)
    {
        chainMoveType = ChainMoveType.InvalidAndIgnore;
        this.cardType = cardType;
        this.fuelValue = fuelValue;
    }

    public override string DebugInfo
    {
        get
        {
            return "DRAW ACTION CARD BY TYPE AND FUEL VALUE (" + cardType + ", " + fuelValue + ")";
        }
    }

    public override void ApplyMove()
    {
        RBActionCard actionCard = player.model.actionDeck.DrawByTypeAndFuelValue(cardType, fuelValue);

        AddActionCardToHand(actionCard, energyCost);

        DispatchOnEnd();
    }
}
