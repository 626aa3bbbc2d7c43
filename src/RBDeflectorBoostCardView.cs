/// <summary>
/// Fuel-less boost card view; Card gives the model as RBDeflectorBoostCard, or null.
/// </summary>
public class RBDeflectorBoostCardView : RBNoFuelBoostCardView
{
	public new RBDeflectorBoostCard Card => model as RBDeflectorBoostCard;
}
