/// <summary>
/// Holding a defence upgrade card: once the inherited upgrade checks pass, dropping on one of the
/// owner's attack circuit slots reports the attack-slot error; otherwise the base message or an
/// empty string is returned.
/// </summary>
public class RBPlayHoldingRBUpgradeDefenceCardCursorState : RBPlayHoldingRBUpgradeCardCursorState
{
    public RBPlayHoldingRBUpgradeDefenceCardCursorState()
    {
    }

    public RBUpgradeDefenceCardView Card
    {
        get
        {
            return context.heldInteractable as RBUpgradeDefenceCardView;
        }
    }

    protected override string GetMoveErrorFromHit(RaycastResult _hit)
    {
        var baseError = base.GetMoveErrorFromHit(_hit);
        if (baseError == string.Empty)
        {
            var circuitSlotView = GetCircuitSlotViewFromHit(_hit);
            if (circuitSlotView != null && circuitSlotView.robotSlotView.robot.model == context.owner.model && circuitSlotView.isAttack == true)
            {
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_attack_slot_with_upgrade_defence");
            }
        }
        else
        {
            return baseError;
        }

        return string.Empty;
    }
}
