/*
 * A move that plays a lock card on a circuit slot, which may belong to the player or to another
 * robot. It is valid when the base check passes and the slot is filled. Applying it runs the base
 * move, records mod-card use and advances the lock achievement and stat.
 */
using UnityEngine;

public class RBInitiateLockMove : RBMove
{
    public RBCircuitLayoutSlot targetSlot;
    public RBLockCard lockCard;

    public RBInitiateLockMove(RBPlayerController _player, RBCircuitLayoutSlot targetSlot, RBLockCard lockCard, int _energyCost, float _weighting = 1f)
        : base(_player, _energyCost, _weighting)
    {
        chainMoveType = ChainMoveType.Lock;
        this.targetSlot = targetSlot;
        this.lockCard = lockCard;
    }

    public override string DebugInfo
    {
        get
        {
            string whose = (targetSlot.RobotOwner.Controller == player) ? "MINE" : "THEIRS";
            return "LOCK " + targetSlot.CircuitOwner.robot.Character.Name + " SLOT: " + targetSlot.type + "(IsLocked: " + targetSlot.isLocked + ") - Weight: " + weight;
        }
    }

    protected override bool GetValidState()
    {
        return base.GetValidState() &&
            targetSlot.Filled == true;
    }

    /// <summary>
    /// Only too little energy gets a specific reason here. An empty slot makes the move invalid
    /// without a message of its own.
    /// </summary>
    protected override void CreateInvalidReasons()
    {
        if (player.model.Energy < energyCost)
        {
            invalidReasons.Add(new RBMoveError(1, "Locking costs " + energyCost));
        }

        base.CreateInvalidReasons();
    }

    public override void ApplyMove()
    {
        base.ApplyMove();

        player.model.UsedModCard();

        PlatformManager.Instance.UpdateAchievementProgress(Achievements.LockMaster, 1, player.model);
        PlatformManager.Instance.UpdateStatValue("Locks", 1, true, player.model);
    }
}
