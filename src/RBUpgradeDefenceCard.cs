/// <summary>
/// Upgrade card of type UpgradeDefence and id "upgradeDefence". Built empty it has Value 2, but the
/// fuel-card constructor sets neither that Value nor this name.
/// </summary>
public class RBUpgradeDefenceCard : RBUpgradeCard
{    
    public RBUpgradeDefenceCard():base()
    {
        Name = "Upgrade Defence";
        Value = 2;
    }

    public RBUpgradeDefenceCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UpgradeDefence;
        }
    }

    public override string cardId
    {
        get
        {
            return "upgradeDefence";
        }
    }
}
