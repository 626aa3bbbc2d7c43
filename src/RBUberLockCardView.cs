/// <summary>
/// Uber mod card view. Its pop-up shows the localized uberlock title and description with an energy
/// cost read from the current turn robot's move cost manager.
/// </summary>
public class RBUberLockCardView : RBUberModCardView
{
	public RBUberLockCard Card => (RBUberLockCard)model;

	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberlock_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberlock_card_popup_desc");
			return new EnergyCostInfoPopUpData(arg, arg2, CurrentTurnRobot.moveCostManager.PlayUberHackCardEnergyCost);
		}
	}
}
