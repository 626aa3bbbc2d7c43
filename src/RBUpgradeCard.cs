/// <summary>
/// Abstract base for fueled upgrade cards; it adds no members of its own.
/// </summary>
public abstract class RBUpgradeCard : RBFuelActionCard
{
    public RBUpgradeCard() : base()
    {
    }

    public RBUpgradeCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }
}
