/// <summary>
/// Uber mod card of card type UberLock and id "uberlock". Its mod type is Lock, the same one the
/// plain lock card reports.
/// </summary>
public class RBUberLockCard : RBUberModCard
{
    public RBUberLockCard():base()
    {
        Name = "Uber Lock";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UberLock;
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
            return "uberlock";
        }
    }
}
