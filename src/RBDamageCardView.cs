/*
 * Damage card view. Its label shows the card's damage value, set whenever a non-null model is
 * assigned, and its pop-up text has "#damage" replaced with that value. The pop-up also carries
 * the current-turn robot's cost to play a damage card, and the label moves with sort-layer
 * changes.
 */
using UnityEngine;
using TMPro;

public class RBDamageCardView : RBNoFuelActionCardView {
	public TextMeshPro damageLabel;

	public override object infoData {
		get {
			string title =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_damage_card_popup_title");
			string desc =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_damage_card_popup_desc");
			RBDamageCard dmgCard = (RBDamageCard)model;
			desc = desc.Replace ("#damage", dmgCard.damageValue.ToString());

			return new EnergyCostInfoPopUpData(title, desc, CurrentTurnRobot.moveCostManager.PlayDamageCardEnergyCost);
		}
	}

	public RBDamageCard Card {
		get {
			return (RBDamageCard)model;
		}
	}

	public override void ChangeModel (CardGame.Card newModel) 
	{
		if (newModel != null) {
			RBDamageCard dmgCard = (RBDamageCard)newModel;
			// The label is set before base.ChangeModel runs, and a null model leaves it unchanged.
			damageLabel.text = dmgCard.damageValue.ToString();
		}
		base.ChangeModel (newModel);
	}

	public override void SetSpriteSortLayer(string sortingLayerName) {
		damageLabel.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
		base.SetSpriteSortLayer(sortingLayerName);
	}
}
