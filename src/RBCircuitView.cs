/*
 * Lays out a robot's attack and defence circuits and passes the robot model to both.
 * SetCircuitLayout places the circuits 3.25 units either side of centre and moves their mod icons
 * to match. For the left-hand placement it also swaps the two wire views between the layouts,
 * rebinding and recolouring them. Subscribing hooks each circuit's phantom-slot event to show or
 * hide that circuit's two phantom slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBCircuitView : RBMVCView<RBRobot>
{
    private const float CircuitDistanceX = 3.25f;
    public RBAttackCircuitLayoutView attackCircuit;
    public RBDefenceCircuitLayoutView defenceCircuit;

    /// <summary>
    /// Channels are written as 0–255 values over 255 to reach Unity's 0–1 range, so 53/255 is about
    /// 0.21.
    /// </summary>
    Color attackColor = new Color(255.0f / 255.0f, 53.0f / 255.0f, 53.0f / 255.0f);
    Color defenceColor = new Color(42.0f / 255.0f, 217.0f / 255.0f, 141.0f / 255.0f);

    public override void Init()
    {
        attackCircuit.Init();
        defenceCircuit.Init();
    }

    public override void ChangeModel(RBRobot newModel)
    {
        base.ChangeModel(newModel);
        attackCircuit.ChangeModel(model);
        defenceCircuit.ChangeModel(model);
    }

    //INCLUDES LAYOUT FLIP
    public void SetCircuitLayout(bool isOnLeft)
    {
        // Left placement puts attack at +3.25 and defence at -3.25, with their icons at +0.75 and
        // -0.75. The right placement uses the opposite signs.
        if (isOnLeft)
        {
            //FLIP
            attackCircuit.transform.localPosition = attackCircuit.transform.localPosition.SetX(CircuitDistanceX);
            defenceCircuit.transform.localPosition = defenceCircuit.transform.localPosition.SetX(-CircuitDistanceX);

            //Flip icons too
            SetModHandlerPositionX(attackCircuit.topSlot, +0.75f);
            SetModHandlerPositionX(attackCircuit.bottomSlot, +0.75f);
            SetModHandlerPositionX(defenceCircuit.topSlot, -0.75f);
            SetModHandlerPositionX(defenceCircuit.bottomSlot, -0.75f);

            //Switch Circuit Wires
            RBCircuitWireView temp = attackCircuit.circuitWireView;
            attackCircuit.circuitWireView = defenceCircuit.circuitWireView;
            defenceCircuit.circuitWireView = temp;

            attackCircuit.circuitWireView.transform.parent = attackCircuit.transform;
            attackCircuit.circuitWireView.transform.localPosition = Vector3.zero;

            defenceCircuit.circuitWireView.transform.parent = defenceCircuit.transform;
            defenceCircuit.circuitWireView.transform.localPosition = Vector3.zero;

            //ReColor
            attackCircuit.circuitWireView.valueRenderer.ChangeModel(model.attackCircuit);
            attackCircuit.circuitWireView.circuitRenderer.ChangeModel(model.attackCircuit);
            defenceCircuit.circuitWireView.valueRenderer.ChangeModel(model.defenceCircuit);
            defenceCircuit.circuitWireView.circuitRenderer.ChangeModel(model.defenceCircuit);

            attackCircuit.circuitWireView.valueRenderer.SetRendererColor(attackColor);
            defenceCircuit.circuitWireView.valueRenderer.SetRendererColor(defenceColor);
        }
        else 
        {
            attackCircuit.transform.localPosition = attackCircuit.transform.localPosition.SetX(-CircuitDistanceX);
            defenceCircuit.transform.localPosition = defenceCircuit.transform.localPosition.SetX(CircuitDistanceX);

            SetModHandlerPositionX(attackCircuit.topSlot, -0.75f);
            SetModHandlerPositionX(attackCircuit.bottomSlot, -0.75f);
            SetModHandlerPositionX(defenceCircuit.topSlot, +0.75f);
            SetModHandlerPositionX(defenceCircuit.bottomSlot, +0.75f);
        }

        // Both branches reinitialise each wire with its current owning layout, so Init sees the
        // layout after any swap.
        attackCircuit.circuitWireView.Init(attackCircuit);
        defenceCircuit.circuitWireView.Init(defenceCircuit);

    }

    public RBCircuitLayoutSlotView RetrieveSlotView(bool isAttack, bool isTop)
    {
        if (isAttack)
        {
            if (isTop)
            {
                return attackCircuit.topSlot;
            }

            return attackCircuit.bottomSlot;
        }
        else 
        {
            if (isTop)
            {
                return defenceCircuit.topSlot;
            }

            return defenceCircuit.bottomSlot;
        }
    }

    protected override void SubscribeToModel()
    {
        // The base call runs first; model.attackCircuit and model.defenceCircuit must be non-null
        // here.
        base.SubscribeToModel();

        model.attackCircuit.OnShowPhantomSlots += OnShowPhantomAttack;
        model.defenceCircuit.OnShowPhantomSlots += OnShowPhantomDefence;
    }

    protected override void UnsubscribeFromModel()
    {
        base.UnsubscribeFromModel();

        model.attackCircuit.OnShowPhantomSlots -= OnShowPhantomAttack;
        model.defenceCircuit.OnShowPhantomSlots -= OnShowPhantomDefence;
    }

    private void SetModHandlerPositionX(RBCircuitLayoutSlotView slot, float posX) 
    {
        // The cast throws InvalidCastException unless the slot is an
        // RBModdableCircuitLayoutSlotView, so every slot passed in must be of that type.
        RBModdableCircuitLayoutSlotView moddableSlotView = (RBModdableCircuitLayoutSlotView)slot; 
        foreach (Transform modIcon in moddableSlotView.modIconList)
        {
            // Only X changes; each icon keeps its Y and Z.
            modIcon.localPosition = new Vector3(posX, modIcon.localPosition.y, modIcon.localPosition.z);
        }
    }

    private void OnShowPhantomAttack(bool show)
    {
        attackCircuit.phantomTopSlot.Show(show);
        attackCircuit.phantomBottomSlot.Show(show);
    }

    private void OnShowPhantomDefence(bool show)
    {
        defenceCircuit.phantomTopSlot.Show(show);
        defenceCircuit.phantomBottomSlot.Show(show);
    }

    public List<RBCircuitLayoutSlotView> slots
    {
        get
        {

            // A new list is built on each read, in the order attack top, attack bottom, defence
            // top, defence bottom. Changing the list does not change the view.
            return new List<RBCircuitLayoutSlotView>()
            {
                attackCircuit.topSlot,
                attackCircuit.bottomSlot,
                defenceCircuit.topSlot,
                defenceCircuit.bottomSlot
            };
        }
    }
}
