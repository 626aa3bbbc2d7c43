/*
 * Abstract base for the uber mod cards: subclasses supply the slot preview, and a hovered robot
 * gets that preview together with a pedestal outline switch.
 */
using CardGame;

public abstract class RBPlayHoldingRBUberModCardCursorState : RBPlayHoldingRBNoFuelModCardCursorState
{
    protected abstract void ShowUberModAnimation(RBRobotSlotView robotView, bool show);

    protected RBPlayHoldingRBUberModCardCursorState()
    {
    }

    public RBUberModCardView Card
    {
        get
        {
            return context.heldInteractable as RBUberModCardView;
        }
    }

    /// <summary>
    /// Any hovered robot toggles the subclass preview, and its pedestal switches to
    /// HoveringSelectable on show and back to Selectable on hide; hits without a robot do nothing.
    /// </summary>
    protected override void UpdateCircuitSlotAnimationFromHit(RaycastResult hit, bool show)
    {
        var view = GetRobotSlotViewFromHit(hit);
        if (view != null) {
            ShowUberModAnimation(view, show);
            view.pedestal.OutlineRenderer.SetOutline( show ? OutlinePresetName.HoveringSelectable : OutlinePresetName.Selectable );
        }
    }

}
