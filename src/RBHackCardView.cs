/// <summary>
/// Fuel mod card view. Its pop-up shows the localized hack title and description with the current
/// turn robot's hack card energy cost.
/// </summary>
public class RBHackCardView : RBFuelModCardView
{
	public RBHackCard Card => (RBHackCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_hack_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_hack_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayHackCardEnergyCost);
		}
	}
}
