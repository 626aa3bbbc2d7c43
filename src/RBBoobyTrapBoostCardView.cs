/// <summary>
/// Fuel-less boost card view; Card gives the model as RBBoobyTrapBoostCard, or null.
/// </summary>
public class RBBoobyTrapBoostCardView : RBNoFuelBoostCardView
{
	public new RBBoobyTrapBoostCard Card => model as RBBoobyTrapBoostCard;
}
