/// <summary>
/// Boost card with no fuel, of type BoostKiller and id "boostKiller". It is not a defence and
/// reports that it cannot be killed; both are fixed values.
/// </summary>
public class RBBoostKillerCard : RBNoFuelBoostCard
{
    public RBBoostKillerCard():base()
    {
        Name = "Boost Killer Boost";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.BoostKiller;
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
            return "boostKiller";
        }
    }
}
