/*
 * Defence circuit slot that is never an attack or boost slot, counts as top only when it is the
 * defence circuit's top slot, and builds its pop-up text from localization keys.
 */
using UnityEngine;

public class RBDefenceCircuitLayoutSlotView : RBModdableCircuitLayoutSlotView
{
	public override bool isAttack
	{
		get
		{
			return false;
		}
	}

	public override bool isBoost
	{
		get
		{
			return false;
		}
	}

	public override bool isTop
	{
		get
		{
			return this.robotSlotView.UI.circuitView.defenceCircuit.topSlot == this;
		}
	}

	public override object infoData
	{
		get
		{
			// AI-controlled robots get the enemy title and description keys; all others get the
			// player keys.
			string titleKey = this.robotSlotView.model.Controller.IsAI ? "rb_enemy_defence_circuit_slot_popup_title" : "rb_player_defence_circuit_slot_popup_title";
			string descriptionKey = this.robotSlotView.model.Controller.IsAI ? "rb_enemy_defence_circuit_slot_popup_desc" : "rb_player_defence_circuit_slot_popup_desc";

			string title =  MonoSingleton<LocalizedTextDatabase>.Instance.Get(titleKey);
			string description = MonoSingleton<LocalizedTextDatabase>.Instance.Get(descriptionKey);

			return new BasicInfoPopUpData(title, description);
		}
	}
}
