/// <summary>
/// Defence counterpart of the attack layout view. It binds the robot's defence circuit to the
/// inherited slot views, initialises the phantom slots from it and hands it to both wire renderers;
/// a null robot stops after the base call.
/// </summary>
public class RBDefenceCircuitLayoutView : RBCircuitLayoutView
{
    public override void ChangeModel(RBRobot newModel)
    {
        base.ChangeModel(newModel);
        
        if(newModel == null)
        {
            return;
        }

        topSlot.ChangeModel(newModel.defenceCircuit.topSlot);
        bottomSlot.ChangeModel(newModel.defenceCircuit.bottomSlot);

        phantomTopSlot.Init(newModel.defenceCircuit.phantomTopSlot);
        phantomBottomSlot.Init(newModel.defenceCircuit.phantomBottomSlot);

        circuitWireView.valueRenderer.ChangeModel(newModel.defenceCircuit);
        circuitWireView.circuitRenderer.ChangeModel(newModel.defenceCircuit);
    }
}
