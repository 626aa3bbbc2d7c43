/*
 * An uber lock move that lists the moddable attack and defence slots of a target robot whose lock
 * state would change. The wanted state is locked for the player's own robot and unlocked for
 * another robot. Only slots not already in that state are recorded. The second constructor takes a
 * prepared list instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBInitiateUberLockMove : RBInitiateUberModMove
{
    public List<UberLockMoveData> moveDataList;

    public RBInitiateUberLockMove(RBPlayerController player, RBRobot targetRobot, RBUberLockCard uberLockCard, int energyCost,
        float weighting = 1f)
        :base (player, targetRobot, uberLockCard, energyCost, weighting)
	{
        moveDataList = new List<UberLockMoveData>();

        CalculateUberLockMove();
    }

    public RBInitiateUberLockMove(RBPlayerController player, RBRobot targetRobot, RBUberLockCard uberLockCard,
        List<UberLockMoveData> moveDataList, int energyCost)
			:base (player, targetRobot, uberLockCard, energyCost, weighting: 1f)
    {
        this.moveDataList = moveDataList;
    }

    public override UberModType uberModType
    {
        get { return UberModType.Lock; }
    }

    public override string DebugInfo
    {
        get
        {
            return "UBER LOCK: " + targetRobot.Character.Name + " - Weight: " + weight;
        }
    }

    void CalculateUberLockMove()
    {
        for (int i = 0; i < targetRobot.AttackAndDefenceSlotList.Count; i++)
        {
            RBCircuitLayoutSlot lockSlot = targetRobot.AttackAndDefenceSlotList[i];

            if (lockSlot.CanBeModded == true)
            {
                // Example: on an opponent's robot shouldLock is false, so only slots that are
                // currently locked are added. On the player's own robot, only unlocked slots are
                // added.
                bool shouldLock = !IsTargetOpponent;
                if(lockSlot.isLocked != shouldLock)
                {
                    UberLockMoveData uberLockSlotData = new UberLockMoveData(lockSlot);
                    moveDataList.Add(uberLockSlotData);
                }
            }
        }
    }
}

public class UberLockMoveData
{
    /// <summary>
    /// Only the slot is stored. The lock change is implied by the slot's state when the list was
    /// built.
    /// </summary>
    public RBCircuitLayoutSlot lockSlot;

    public UberLockMoveData(RBCircuitLayoutSlot lockSlot)
    {
        this.lockSlot = lockSlot;
    }
}
