/// <summary>
/// Holding an either-type upgrade card; it adds only a Card accessor and keeps the inherited
/// upgrade targeting and error checks.
/// </summary>
public class RBPlayHoldingRBUpgradeEitherCardCursorState : RBPlayHoldingRBUpgradeCardCursorState
{
    public RBPlayHoldingRBUpgradeEitherCardCursorState()
    {
    }

    public RBUpgradeEitherCardView Card
    {
        get
        {
            return context.heldInteractable as RBUpgradeEitherCardView;
        }
    }
}
