/// <summary>
/// Fueled boost card of type StandardBoost and id "standardBoost" that reports it can be killed. It
/// can be built empty or around a given fuel card.
/// </summary>
public class RBStandardBoostCard : RBFuelBoostCard
{
    public RBStandardBoostCard():base()
    {
        Name = "Standard Boost";
    }

    public RBStandardBoostCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override bool canBeKilled
    {
        get
        {
            return true;
        }
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.StandardBoost;
        }
    }

    public override string cardId
    {
        get
        {
            return "standardBoost";
        }
    }
}
