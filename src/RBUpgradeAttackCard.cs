/// <summary>
/// Upgrade card of type UpgradeAttack and id "upgradeAttack". Built empty it has Value 2, but the
/// fuel-card constructor sets neither that Value nor this name.
/// </summary>
public class RBUpgradeAttackCard : RBUpgradeCard
{    
    public RBUpgradeAttackCard():base()
    {
        Name = "Upgrade Attack";
        Value = 2;
    }

    public RBUpgradeAttackCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UpgradeAttack;
        }
    }

    public override string cardId
    {
        get
        {
            return "upgradeAttack";
        }
    }
}
