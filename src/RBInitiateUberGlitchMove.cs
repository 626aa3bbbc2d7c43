/*
 * An uber glitch move that targets every moddable attack and defence slot of a robot at once. The
 * first constructor builds a result for each slot, computed as if a glitch card of fuel 4 were
 * played on that slot. The second constructor takes a prepared list. UberGlitchMoveData pairs each
 * slot with its computed glitch value.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBInitiateUberGlitchMove : RBInitiateUberModMove
{
    public List<UberGlitchMoveData> moveDataList;

    public RBInitiateUberGlitchMove(RBPlayerController player, RBRobot targetRobot, RBUberGlitchCard uberGlitchCard, int energyCost,
        float weighting = 1f)
        :base (player, targetRobot, uberGlitchCard, energyCost, weighting)
	{
        moveDataList = new List<UberGlitchMoveData>();

        CalculateUberGlitchMove();
    }

    public RBInitiateUberGlitchMove(RBPlayerController player, RBRobot targetRobot, RBUberGlitchCard uberGlitchCard,
        List<UberGlitchMoveData> moveDataList, int energyCost)
			:base (player, targetRobot, uberGlitchCard, energyCost, weighting: 1f)
    {
        this.moveDataList = moveDataList;
    }

    public override UberModType uberModType
    {
        get { return UberModType.Glitch; }
    }

    public override string DebugInfo
    {
        get
        {
            return "UBER GLITCH - " + targetRobot.Character.Name + " - Weight: " + weight;
        }
    }

    /// <summary>
    /// Slots that cannot be modded are skipped, so the list is empty when none of the robot's slots
    /// qualify.
    /// </summary>
    void CalculateUberGlitchMove()
    {
        for (int i = 0; i < targetRobot.AttackAndDefenceSlotList.Count; i++)
        {
            RBCircuitLayoutSlot glitchSlot = targetRobot.AttackAndDefenceSlotList[i];

            if (glitchSlot.CanBeModded == true)
            {
                // Every slot is computed with the same fixed card fuel of 4, not a value read from
                // the uber card.
                int glitchCardFuelValue = 4;

                int glitchValue = RBGlitchManager.GetGlitchValue(IsTargetOpponent, glitchCardFuelValue, glitchSlot.FuelValue);

                UberGlitchMoveData uberGlitchSlotData = new UberGlitchMoveData(glitchSlot, glitchValue);
                moveDataList.Add(uberGlitchSlotData);
            }
        }
    }
}

public class UberGlitchMoveData
{
    public RBCircuitLayoutSlot glitchSlot;
    public int glitchValue;

    public UberGlitchMoveData(RBCircuitLayoutSlot glitchSlot, int glitchValue)
    {
        this.glitchSlot = glitchSlot;
        this.glitchValue = glitchValue;
    }
}
