/// <summary>
/// Abstract boost card with no fuel; each subclass states whether it can be killed and whether it
/// counts as a defence.
/// </summary>
public abstract class RBNoFuelBoostCard : RBNoFuelActionCard, IRBBoostCard
{
    public RBNoFuelBoostCard() : base()
    {
        Name = "Unnamed RBNoFuelBoostCard";
    }

    public abstract bool canBeKilled { get; }

    public abstract bool isDefence { get; }
}
