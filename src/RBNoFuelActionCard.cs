/// <summary>
/// Abstract action card for cards without fuel; its FuelValue is always 0.
/// </summary>
public abstract class RBNoFuelActionCard : RBActionCard
{
    public RBNoFuelActionCard():base()
    {
        Name = "Unnamed RBNoFuelActionCard";
    }

    public override int FuelValue
    {
        get
        {
            return 0;
        }
    }
}
