/// <summary>
/// Fuel action card view; Card casts the model to RBFuelModCard and throws on any other type.
/// </summary>
public abstract class RBFuelModCardView : RBFuelActionCardView
{
	public RBFuelModCard Card => (RBFuelModCard)model;
}
