/// <summary>
/// Fueled mod card of type Hack, with mod type Hack and id "hack". It can be built empty or around
/// a given fuel card.
/// </summary>
public class RBHackCard : RBFuelModCard
{
    public RBHackCard():base()
    {
        Name = "Hack";
    }

    public RBHackCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.Hack;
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
            return "hack";
        }
    }
}
