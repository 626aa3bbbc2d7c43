/// <summary>
/// Abstract mod card fueled by a held fuel card; each subclass names its mod type.
/// </summary>
public abstract class RBFuelModCard : RBFuelActionCard, IModCard
{
    public RBFuelModCard():base()
    {
        Name = "Unnamed RBFuelModCard";
    }

    public RBFuelModCard(RBFuelCard fuelCard) : base(fuelCard)
    {
    }

    public abstract RBModType modType
    {
        get;
    }
}
