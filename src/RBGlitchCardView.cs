/// <summary>
/// Fuel mod card view. Its pop-up shows the localized glitch title and description with the current
/// turn robot's glitch card energy cost.
/// </summary>
public class RBGlitchCardView : RBFuelModCardView
{
	public RBGlitchCard Card => (RBGlitchCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_glitch_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_glitch_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayGlitchCardEnergyCost);
		}
	}
}
