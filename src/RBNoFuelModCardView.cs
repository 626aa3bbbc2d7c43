/// <summary>
/// Fuel-less action card view; Card casts the model to RBNoFuelModCard and throws on any other
/// type.
/// </summary>
public abstract class RBNoFuelModCardView : RBNoFuelActionCardView
{
	public RBNoFuelModCard Card => (RBNoFuelModCard)model;
}
