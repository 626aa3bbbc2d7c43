/// <summary>
/// Uber mod card of card type UberGlitch and id "uberglitch". Its mod type is Glitch, the same one
/// the plain glitch card reports.
/// </summary>
public class RBUberGlitchCard : RBUberModCard
{

    public RBUberGlitchCard():base()
    {
        Name = "Uber Glitch";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UberGlitch;
        }
    }

    public override RBModType modType
    {
        get
        {
            return RBModType.Glitch;
        }
    }

    public override string cardId
    {
        get
        {
            return "uberglitch";
        }
    }
}
