/// <summary>
/// Fueled mod card of type Glitch, with mod type Glitch and id "glitch". It can be built empty or
/// around a given fuel card.
/// </summary>
public class RBGlitchCard : RBFuelModCard
{
    public RBGlitchCard():base()
    {
        Name = "Glitch";
    }

    public RBGlitchCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Glitch;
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
            return "glitch";
        }
    }
}
