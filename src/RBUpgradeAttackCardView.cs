/// <summary>
/// Upgrade card view. Its pop-up shows the localized attack upgrade text, and its cost comes from a
/// method call on the current turn robot's move cost manager.
/// </summary>
public class RBUpgradeAttackCardView : RBUpgradeCardView
{
	public override object infoData
	{
		get
		{
			string arg = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_upgradeAttack_card_popup_title");
			string arg2 = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_upgradeAttack_card_popup_desc");
			int arg3 = CurrentTurnRobot.moveCostManager.RetrievePlayUpgradeAttackCardEnergyCost();
			return new EnergyCostInfoPopUpData(arg, arg2, arg3);
		}
	}
}
