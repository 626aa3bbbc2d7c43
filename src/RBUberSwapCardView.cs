/// <summary>
/// Uber mod card view. Its pop-up shows the localized uberswap title and description with the uber
/// swap card energy cost from the current turn robot.
/// </summary>
public class RBUberSwapCardView : RBUberModCardView
{
	public RBUberSwapCard Card => (RBUberSwapCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberswap_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberswap_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayUberSwapCardEnergyCost);
		}
	}
}
