/// <summary>
/// Fuel action card view; Card casts the model to RBUpgradeCard and throws on any other type.
/// </summary>
public abstract class RBUpgradeCardView : RBFuelActionCardView
{
	public RBUpgradeCard Card => (RBUpgradeCard)model;
}
