/// <summary>
/// Abstract boost card that takes its fuel from a held fuel card; each subclass states whether it
/// can be killed.
/// </summary>
public abstract class RBFuelBoostCard : RBFuelActionCard, IRBBoostCard
{
    public RBFuelBoostCard() : base()
    {
        Name = "Unnamed RBFuelBoostCard";
    }

    public RBFuelBoostCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public abstract bool canBeKilled { get; }
}
