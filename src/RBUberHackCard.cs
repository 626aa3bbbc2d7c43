/// <summary>
/// Uber mod card of card type UberHack and id "uberhack". Its mod type is Hack, the same one the
/// plain hack card reports.
/// </summary>
public class RBUberHackCard : RBUberModCard
{
    public RBUberHackCard():base()
    {
        Name = "Uber Hack";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UberHack;
        }
    }

    public override RBModType modType
    {
        get
        {
            return RBModType.Hack;
        }
    }

    public override string cardId
    {
        get
        {
            return "uberhack";
        }
    }
}
