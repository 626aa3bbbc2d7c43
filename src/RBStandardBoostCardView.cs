/// <summary>
/// Fuel boost card view; Card gives the model as RBStandardBoostCard, or null.
/// </summary>
public class RBStandardBoostCardView : RBFuelBoostCardView
{
	public RBStandardBoostCard Card => model as RBStandardBoostCard;
}
