/// <summary>
/// Holding an attack upgrade card: once the inherited upgrade checks pass, dropping on one of the
/// owner's circuit slots that is not an attack slot reports the defence-slot error; otherwise the
/// base message or an empty string is returned.
/// </summary>
public class RBPlayHoldingRBUpgradeAttackCardCursorState : RBPlayHoldingRBUpgradeCardCursorState
{
    public RBPlayHoldingRBUpgradeAttackCardCursorState()
    {
    }

    public RBUpgradeAttackCardView Card
    {
        get
        {
            return context.heldInteractable as RBUpgradeAttackCardView;
        }
    }

    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        var baseError = base.GetMoveErrorFromHit(_hit);
        if (baseError == string.Empty)
        {
            var circuitSlotView = GetCircuitSlotViewFromHit(_hit);
            if (circuitSlotView != null && circuitSlotView.robotSlotView.robot.model == context.owner.model && circuitSlotView.isAttack == false)
            {
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_defence_slot_with_upgrade_attack");
            }
        } else
        {
            return baseError;
        }

        return string.Empty;
    }
}
