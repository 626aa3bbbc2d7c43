/// <summary>
/// Boost card with no fuel, of type InverterBoost and id "inverterBoost". It is not a defence and
/// reports that it cannot be killed; both are fixed values.
/// </summary>
public class RBInverterBoostCard : RBNoFuelBoostCard
{
    public RBInverterBoostCard():base()
    {
        Name = "Inverter Boost";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.InverterBoost;
        }
    }

    public override bool canBeKilled
    {
        get
        {
            return false;
        }
    }

    public override bool isDefence
    {
        get
        {
            return false;
        }
    }

    public override string cardId
    {
        get
        {
            return "inverterBoost";
        }
    }
}
