/// <summary>
/// Upgrade card of type UpgradeEither and id "upgradeEither", with Value 3 when built empty. This
/// is the type that slots request from RBCardFactory for short circuits and phantom copies.
/// </summary>
public class RBUpgradeEitherCard : RBUpgradeCard
{    
    public RBUpgradeEitherCard():base()
    {
        Name = "Upgrade";
        Value = 3;
    }

    public RBUpgradeEitherCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public override RBCardType cardType
    {
        get
        {
            return RBCardType.UpgradeEither;
        }
    }

    public override string cardId
    {
        get
        {
            return "upgradeEither";
        }
    }
}
