/// <summary>
/// Fuel boost card view. Its pop-up keys are built from the card id, so an id "foo" gives
/// "rb_foo_card_popup_title"; the cost shown is the boost card energy cost.
/// </summary>
public abstract class RBFuelBoostCardView : RBFuelActionCardView
{
	public RBFuelBoostCard Card => model as RBFuelBoostCard;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + Card.cardId + "_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + Card.cardId + "_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayBoostCardEnergyCost);
		}
	}
}
