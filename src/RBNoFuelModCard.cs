/// <summary>
/// Abstract mod card with no fuel; each subclass supplies its mod type.
/// </summary>
public abstract class RBNoFuelModCard : RBNoFuelActionCard, IModCard
{
    public RBNoFuelModCard():base()
    {
        Name = "Unnamed RBNoFuelModCard";
    }

    public abstract RBModType modType
    {
        get;
    }
}
