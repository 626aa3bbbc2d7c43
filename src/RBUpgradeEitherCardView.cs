/*
 * Builds the upgrade-either card's pop-up from localized title and description, with the
 * current-turn robot's play cost passed as a string rather than a number.
 */
using UnityEngine;
using CardGame;

public class RBUpgradeEitherCardView : RBUpgradeCardView {
	public override object infoData {
		get {
			string title =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_upgrade_either_card_popup_title");
			string desc =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_upgrade_either_card_popup_desc");
			string cost = CurrentTurnRobot.moveCostManager.RetrievePlayUpgradeEitherCardEnergyCostString();
			return new EnergyCostInfoPopUpData(title, desc, cost);
		}
	}
}
