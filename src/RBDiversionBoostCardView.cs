/// <summary>
/// Fuel-less boost card view; Card gives the model as RBDiversionBoostCard, or null.
/// </summary>
public class RBDiversionBoostCardView : RBNoFuelBoostCardView
{
	public new RBDiversionBoostCard Card => model as RBDiversionBoostCard;
}
