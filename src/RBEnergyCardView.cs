/*
 * Energy card view. Its label shows the card's energy value, set whenever a non-null model is
 * assigned, and its pop-up text has "#energy" replaced with that value. The pop-up also carries
 * the current-turn robot's cost to play an energy card, and the label moves with sort-layer
 * changes.
 */
using UnityEngine;
using TMPro;

public class RBEnergyCardView : RBNoFuelActionCardView {
	public TextMeshPro energyLabel;

	public override object infoData {
		get {
			string title =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_energy_card_popup_title");
			string desc =  MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_energy_card_popup_desc");
			RBEnergyCard dmgCard = (RBEnergyCard)model;
			desc = desc.Replace ("#energy", dmgCard.energyValue.ToString());

			return new EnergyCostInfoPopUpData(title, desc, CurrentTurnRobot.moveCostManager.PlayEnergyCardEnergyCost);
		}
	}

	public RBEnergyCard Card {
		get {
			return (RBEnergyCard)model;
		}
	}

	public override void ChangeModel (CardGame.Card newModel) 
	{
		if (newModel != null) {
			RBEnergyCard dmgCard = (RBEnergyCard)newModel;
			// The label is set before base.ChangeModel runs, and a null model leaves it unchanged.
			energyLabel.text = dmgCard.energyValue.ToString();
		}
		base.ChangeModel (newModel);
	}

	public override void SetSpriteSortLayer(string sortingLayerName) {
		energyLabel.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
		base.SetSpriteSortLayer(sortingLayerName);
	}
}
