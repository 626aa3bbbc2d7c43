/// <summary>
/// Fuel-less mod card view. Its pop-up shows the localized lock title and description with the
/// current turn robot's lock card energy cost.
/// </summary>
public class RBLockCardView : RBNoFuelModCardView
{
	public RBLockCard Card => (RBLockCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_lock_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_lock_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayLockCardEnergyCost);
		}
	}
}
