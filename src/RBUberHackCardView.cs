/// <summary>
/// Uber mod card view. Its pop-up shows the localized uberhack title and description with the uber
/// hack card energy cost from the current turn robot.
/// </summary>
public class RBUberHackCardView : RBUberModCardView
{
	public RBUberHackCard Card => (RBUberHackCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberhack_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberhack_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayUberHackCardEnergyCost);
		}
	}
}
