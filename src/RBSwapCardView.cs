/// <summary>
/// Fuel-less mod card view. Its pop-up shows the localized swap title and description with the
/// current turn robot's swap card energy cost.
/// </summary>
public class RBSwapCardView : RBNoFuelModCardView
{
	public RBSwapCard Card => (RBSwapCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_swap_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_swap_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlaySwapCardEnergyCost);
		}
	}
}
