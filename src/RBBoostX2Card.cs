/// <summary>
/// Boost card with no fuel, of type BoostX2 and id "boostX2". It is not a defence and reports that
/// it can be killed; both are fixed values.
/// </summary>
public class RBBoostX2Card : RBNoFuelBoostCard
{

    public RBBoostX2Card():base()
    {
        Name = "Boost x2 Boost";
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.BoostX2;
        }
    }

    public override bool canBeKilled
    {
        get
        {
            return true;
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
            return "boostX2";
        }
    }
}
