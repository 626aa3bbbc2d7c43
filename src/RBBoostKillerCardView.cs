/// <summary>
/// Fuel-less boost card view; Card gives the model as RBBoostKillerCard, or null.
/// </summary>
public class RBBoostKillerCardView : RBNoFuelBoostCardView
{
	public new RBBoostKillerCard Card => model as RBBoostKillerCard;
}
