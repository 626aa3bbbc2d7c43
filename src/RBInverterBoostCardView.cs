/// <summary>
/// Fuel-less boost card view; Card gives the model as RBInverterBoostCard, or null.
/// </summary>
public class RBInverterBoostCardView : RBNoFuelBoostCardView
{
	public new RBInverterBoostCard Card => model as RBInverterBoostCard;
}
