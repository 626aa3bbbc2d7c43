/// <summary>
/// Abstract base for the uber mod cards; it adds only the name.
/// </summary>
public abstract class RBUberModCard : RBNoFuelModCard
{
    public RBUberModCard():base()
    {
        Name = "Uber Mod";
    }
}
