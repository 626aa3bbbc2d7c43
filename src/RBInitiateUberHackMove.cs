/*
 * An uber hack move that computes a hack result for each moddable attack and defence slot of a
 * target robot. The first constructor rolls a random strength for each slot and asks RBHackManager
 * for the new value. The second constructor accepts a list built elsewhere. UberHackMoveData pairs
 * each slot with its computed hack value.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBInitiateUberHackMove : RBInitiateUberModMove
{
    public List<UberHackMoveData> moveDataList;

    public RBInitiateUberHackMove(RBPlayerController player, RBRobot targetRobot, RBUberHackCard uberHackCard, int energyCost,
        float weighting = 1f)
        :base (player, targetRobot, uberHackCard, energyCost, weighting)
	{
        moveDataList = new List<UberHackMoveData>();

        CalculateUberHackMove();
    }

    public RBInitiateUberHackMove(RBPlayerController player, RBRobot targetRobot, RBUberHackCard uberHackCard,
        List<UberHackMoveData> moveDataList, int energyCost)
			:base (player, targetRobot, uberHackCard, energyCost, weighting: 1f)
    {
        this.moveDataList = moveDataList;
    }

    public override UberModType uberModType
    {
        get { return UberModType.Hack; }
    }

    public override string DebugInfo
    {
        get
        {
            return "UBER HACK - " + targetRobot.Character.Name + " - Weight: " + weight;
        }
    }

    void CalculateUberHackMove()
    {
        int totalHackDelta = 0;

        for (int i = 0; i < targetRobot.AttackAndDefenceSlotList.Count; i++)
        {
            RBCircuitLayoutSlot hackSlot = targetRobot.AttackAndDefenceSlotList[i];

            if (hackSlot.CanBeModded == true)
            {
                // Unity's integer Random.Range excludes its upper bound, so each slot rolls 1 or
                // 2, and different slots can get different rolls.
                int rand = Random.Range(1, 3);
                
                int hackValue = RBHackManager.CalculateHackValue(IsTargetOpponent, rand, hackSlot.FuelValue);

                int deltaValue = hackValue - hackSlot.FuelValue;

                UberHackMoveData uberHackSlotData = new UberHackMoveData(hackSlot, hackValue);
                moveDataList.Add(uberHackSlotData);
            }
        }
    }
}

public class UberHackMoveData
{
    public RBCircuitLayoutSlot hackSlot;
    /// <summary>
    /// The value computed for hackSlot when the move was built.
    /// </summary>
    public int hackValue;

    public UberHackMoveData(RBCircuitLayoutSlot hackSlot, int hackValue)
    {
        this.hackSlot = hackSlot;
        this.hackValue = hackValue;
    }
}
