/*
 * Groups a circuit's value and circuit renderers; Init hands the owning layout view to the value
 * renderer.
 */
using UnityEngine;

public class RBCircuitWireView : MonoBehaviour
{
    public RBCircuitValueRenderer valueRenderer;
    public RBCircuitRenderer circuitRenderer;

    public void Init(RBCircuitLayoutView circuitLayoutView)
    {
        valueRenderer.InitValueRenderer(circuitLayoutView);
    }
}
