/// <summary>
/// Mod card with no fuel, of card type Swap, mod type Swap and id "swap"; all three are fixed
/// values.
/// </summary>
public class RBSwapCard : RBNoFuelModCard
{
    public RBSwapCard():base()
    {
        Name = "Swap";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Swap;
        }
    }

    public override RBModType modType
    {
        get
        {
            return RBModType.Swap;
        }
    }

    public override string cardId
    {
        get
        {
            return "swap";
        }
    }
}
