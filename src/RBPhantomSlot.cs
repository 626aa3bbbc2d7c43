/*
 * Slot that copies another slot's x2 flag and fuel value onto a fresh upgrade card, and can never
 * be locked.
 */
using CardGame;

public class RBPhantomSlot : RBCircuitLayoutSlot
{
    public RBPhantomSlot(object owner) : base(owner) {

    }

    /// <summary>
    /// Copies by value into new cards, so later fuel changes on the source slot do not reach this
    /// one.
    /// </summary>
    public void Init(RBCircuitLayoutSlot slot)
    {
        SetX2(slot.isX2);

        var upgradeCard = (RBCardFactory.Get(RBCardType.UpgradeEither) as RBFuelActionCard);
        var fuelCard = new RBFuelCard(slot.FuelValue);

        upgradeCard.fuelCardSlot.FillWith(fuelCard);

        FillWith(upgradeCard);
    }

    public override bool CanBeLocked(RBRobot robot)
    {
        return false;
    }
}
