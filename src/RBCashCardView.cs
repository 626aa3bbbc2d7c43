/// <summary>
/// Fuel action card view. Its info pop-up shows the localized cash card title and description with
/// the current turn robot's cash card energy cost.
/// </summary>
public class RBCashCardView : RBFuelActionCardView
{
	public RBCashCard Card => (RBCashCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cash_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cash_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayCashCardEnergyCost);
		}
	}
}
