/*
 * Marks a moddable circuit slot as an attack slot rather than a boost slot. It reports itself as
 * top only when it is the attack circuit's top slot. Its info pop-up uses enemy or player wording
 * depending on whether the owning robot's controller is AI.
 */
using UnityEngine;

public class RBAttackCircuitLayoutSlotView : RBModdableCircuitLayoutSlotView
{
    public override bool isAttack
    {
        get { return true; }
    }

    public override bool isBoost
    {
        get { return false; }
    }

    public override bool isTop
    {
        // Compares by reference with the attack circuit's topSlot on the robot slot view's UI.
        get { return robotSlotView.UI.circuitView.attackCircuit.topSlot == this; }  
    }

    public override object infoData
    {
        get
        {
            var title = robotSlotView.model.Controller.IsAI ? "rb_enemy_attack_circuit_slot_popup_title" :
                            "rb_player_attack_circuit_slot_popup_title";
            var description = robotSlotView.model.Controller.IsAI ? "rb_enemy_attack_circuit_slot_popup_desc" :
                    "rb_player_attack_circuit_slot_popup_desc";
            var titleText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(title);
            var descriptionText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(description);
            
            // Each read builds a new BasicInfoPopUpData from the two localized strings.
            return new BasicInfoPopUpData(titleText, descriptionText);
        }
    }
}
