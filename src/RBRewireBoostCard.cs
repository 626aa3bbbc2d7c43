/// <summary>
/// Boost card with no fuel, of type RewireBoost and id "rewireBoost". It is not a defence and
/// reports that it cannot be killed; both are fixed values.
/// </summary>
public class RBRewireBoostCard : RBNoFuelBoostCard
{

    public RBRewireBoostCard():base()
    {
        Name = "Rewire Boost";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.RewireBoost;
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
            return "rewireBoost";
        }
    }
}
