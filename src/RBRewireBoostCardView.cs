/// <summary>
/// Fuel-less boost card view; Card gives the model as RBRewireBoostCard, or null.
/// </summary>
public class RBRewireBoostCardView : RBNoFuelBoostCardView
{
	public new RBRewireBoostCard Card => model as RBRewireBoostCard;
}
