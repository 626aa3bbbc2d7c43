/// <summary>
/// Mod card with no fuel, of card type Lock, mod type Lock and id "lock"; all three are fixed
/// values.
/// </summary>
public class RBLockCard : RBNoFuelModCard
{
    public RBLockCard():base()
    {
        Name = "Lock";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Lock;
        }
    }

    public override RBModType modType
    {
        get
        {
            return RBModType.Lock;
        }
    }

    public override string cardId
    {
        get
        {
            return "lock";
        }
    }
}
