/*
 * Shows filledCircuit only while the bound circuit layout reports IsComplete, rechecking whenever
 * the filled-slot count changes; the count itself is ignored. Subscribing applies the current
 * state at once, so the view is correct before any event fires.
 */
using UnityEngine;

public class RBCircuitRenderer : RBMVCView<RBCircuitLayout>
{
    public GameObject filledCircuit;

    protected override void SubscribeToModel()
    {
        HandleOnNumberOfFilledSlotsChanged(model.NumFilledSlots);
        model.OnNumberOfFilledSlotsChanged += HandleOnNumberOfFilledSlotsChanged;

        base.SubscribeToModel();
    }

    protected override void UnsubscribeFromModel()
    {
        HandleOnNumberOfFilledSlotsChanged(model.NumFilledSlots);
        model.OnNumberOfFilledSlotsChanged -= HandleOnNumberOfFilledSlotsChanged;

        base.UnsubscribeFromModel();
    }

    private void HandleOnNumberOfFilledSlotsChanged(int numberOfFilledSlots)
    {
        SetFilledCircuitActive(model.IsComplete);
    }

    private void SetFilledCircuitActive(bool isActive)
    {
        filledCircuit.SetActive(isActive);
    }
}
