/// <summary>
/// Action card view whose model property casts to RBNoFuelActionCard and throws on other types.
/// </summary>
public abstract class RBNoFuelActionCardView : RBActionCardView
{
	public new RBNoFuelActionCard model => (RBNoFuelActionCard)base.model;
}
