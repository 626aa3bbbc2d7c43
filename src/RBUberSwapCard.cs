/// <summary>
/// Uber mod card of card type UberSwap and id "uberswap". Its mod type is Swap, the same one the
/// plain swap card reports.
/// </summary>
public class RBUberSwapCard : RBUberModCard
{
    public RBUberSwapCard():base()
    {
        Name = "Uber Swap";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UberSwap;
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
            return "uberswap";
        }
    }
}
