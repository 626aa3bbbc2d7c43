/// <summary>
/// Uber mod card view. Its pop-up shows the localized uberglitch title and description with the
/// uber glitch card energy cost from the current turn robot.
/// </summary>
public class RBUberGlitchCardView : RBUberModCardView
{
	public RBUberGlitchCard Card => (RBUberGlitchCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberglitch_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberglitch_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayUberGlitchCardEnergyCost);
		}
	}
}
