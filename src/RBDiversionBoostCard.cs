/// <summary>
/// Boost card with no fuel, of type DiversionBoost and id "diversionBoost". It counts as a defence
/// and reports that it cannot be killed; both are fixed values.
/// </summary>
public class RBDiversionBoostCard : RBNoFuelBoostCard
{
    public RBDiversionBoostCard():base()
    {
        Name = "Diversion Boost";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.DiversionBoost;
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
            return true;
        }
    }

    public override string cardId
    {
        get
        {
            return "diversionBoost";
        }
    }
}
