/*
 * Binds an RBRobot's attack circuit to the slot, phantom-slot and wire views inherited from
 * RBCircuitLayoutView; a null robot stops after the base ChangeModel.
 */
using UnityEngine;

public class RBAttackCircuitLayoutView : RBCircuitLayoutView
{
    public override void ChangeModel(RBRobot newModel)
    {
        base.ChangeModel(newModel);
        
        if(newModel == null)
        {
            return;
        }

        topSlot.ChangeModel(newModel.attackCircuit.topSlot);
        bottomSlot.ChangeModel(newModel.attackCircuit.bottomSlot);

        // Phantom slots get their model through Init rather than ChangeModel.
        phantomTopSlot.Init(newModel.attackCircuit.phantomTopSlot);
        phantomBottomSlot.Init(newModel.attackCircuit.phantomBottomSlot);

        circuitWireView.valueRenderer.ChangeModel(newModel.attackCircuit);
        circuitWireView.circuitRenderer.ChangeModel(newModel.attackCircuit);
    }
}
