/// <summary>
/// Fuel-less boost card view; Card gives the model as RBBoostX2Card, or null.
/// </summary>
public class RBBoostX2CardView : RBNoFuelBoostCardView
{
	public new RBBoostX2Card Card => model as RBBoostX2Card;
}
