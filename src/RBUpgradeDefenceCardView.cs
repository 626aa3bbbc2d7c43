/// <summary>
/// Upgrade card view. Its pop-up shows the localized defence upgrade text, and its cost comes from
/// a method call on the current turn robot's move cost manager.
/// </summary>
public class RBUpgradeDefenceCardView : RBUpgradeCardView
{
	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_upgradeDefence_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_upgradeDefence_card_popup_desc");
			int arg3 = CurrentTurnRobot.moveCostManager.RetrievePlayUpgradeDefenceCardEnergyCost();
			return new EnergyCostInfoPopUpData(arg, arg2, arg3);
		}
	}
}
