/// <summary>
/// Fuel-less mod card view; Card casts the model to RBUberModCard and throws on any other type.
/// </summary>
public abstract class RBUberModCardView : RBNoFuelModCardView
{
	public RBUberModCard Card => (RBUberModCard)model;
}
