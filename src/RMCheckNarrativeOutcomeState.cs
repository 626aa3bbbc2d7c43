/*
 * Applies the outcomes of a chosen narrative option one at a time. Each Enter takes the first
 * unchecked outcome the option carries, in the order flee, treasure cash, child narrative unlock,
 * hazard on, hazard off. It marks that outcome checked, configures the matching state and switches
 * to it, so further outcomes run on later Enters. When none remain, the flags are reset and the
 * turn goes on in the miss-turn state if turns are missed, or in move planning otherwise.
 */
using UnityEngine;

public class RMCheckNarrativeOutcomeState : RMState
{
    /// <summary>
    /// The option whose outcomes are applied; it must be set before Enter, which reads it at once.
    /// </summary>
    public NarrativeOptionData optionData;
    /// <summary>
    /// Passed to the unlock state as its target hex when the option has an outcomeUnlockId.
    /// </summary>
    public AxCoord unlockedNarrativeCoord;

    /// <summary>
    /// One flag per outcome; a set flag skips that outcome on later Enters until ResetCheckList
    /// clears them all.
    /// </summary>
    bool hasCheckedFlee;
    bool hasCheckedHazardOnId;
    bool hasCheckedHazardOffId;
    bool hasCheckedUnlockNarrative;
    bool hasCheckedTreasureCash;
    #region State Methods
    public RMCheckNarrativeOutcomeState()
    {

    }

    public override void Init()
    {
        // Every outcome starts unchecked.
        ResetCheckList();
        base.Init();
    }

    public override void Enter()
    {
        Debug.Log("RMCheckNarrativeOutcomeState: Enter");
        CheckForOutcome();
        base.Enter();
    }

    public override void Exit()
    {
        Debug.Log("RMCheckNarrativeOutcomeState: Exit");
        base.Exit();
    }

    void CheckForOutcome()
    {
        if (optionData.flee == true && hasCheckedFlee == false)
        {
            Debug.Log("RMCheckNarrativeOutcomeState: Check flee");
            hasCheckedFlee = true;
            // The current robot's move hexes are hidden before the switch to the flee state.
            context.scene.model.CurrentTurnRobot.controller.hideMoveHexList();

            RMFleeState state = (RMFleeState)context.stateMachine.GetState("RMFleeState");
            state.comesFromNarrative = true;
            context.stateMachine.ChangeState("RMFleeState");
        }
        else if (optionData.treasureCash == true && hasCheckedTreasureCash == false)
        {
            Debug.Log("RMCheckNarrativeOutcomeState: Check add treasure");
            hasCheckedTreasureCash = true;

            // Places a cash treasure on a random hex and passes its coordinate on as the unlock
            // target.
            AxCoord unlockedCoord = context.grid.model.AddTreasureDataOnRandomHex(TreasureData.Type.Cash, false);

            RMUnlockNarrativeOrTreasureState state = (RMUnlockNarrativeOrTreasureState)context.stateMachine.GetState("RMUnlockNarrativeOrTreasureState");
            state.comesFromNarrative = true;
            state.unlockHexCoord = unlockedCoord;
            context.stateMachine.ChangeState("RMUnlockNarrativeOrTreasureState");
        }
        else if (optionData.outcomeUnlockId.IsNullOrEmpty() == false && hasCheckedUnlockNarrative == false)
        {
            Debug.Log("RMCheckNarrativeOutcomeState: Check unlock child narrative");
            hasCheckedUnlockNarrative = true;
            RMUnlockNarrativeOrTreasureState state = (RMUnlockNarrativeOrTreasureState)context.stateMachine.GetState("RMUnlockNarrativeOrTreasureState");
            state.comesFromNarrative = true;
            state.unlockHexCoord = unlockedNarrativeCoord;
            context.stateMachine.ChangeState("RMUnlockNarrativeOrTreasureState");
        }
        else if (optionData.hazardOnId.IsNullOrEmpty() == false && hasCheckedHazardOnId == false)
        {
            Debug.Log("RMCheckNarrativeOutcomeState: Check hazard on");
            hasCheckedHazardOnId = true;
            RMAddOrRemoveHazardState state = (RMAddOrRemoveHazardState)context.stateMachine.GetState("RMAddOrRemoveHazardState");
            // Both hazard cases use the same state, and hasToRemove selects adding or removing the
            // hazard.
            state.hasToRemove = false;
            state.hazardId = optionData.hazardOnId;
            context.stateMachine.ChangeState("RMAddOrRemoveHazardState");
        }
        else if (optionData.hazardOffId.IsNullOrEmpty() == false && hasCheckedHazardOffId == false)
        {
            Debug.Log("RMCheckNarrativeOutcomeState: Check hazard off");
            hasCheckedHazardOffId = true;
            RMAddOrRemoveHazardState state = (RMAddOrRemoveHazardState)context.stateMachine.GetState("RMAddOrRemoveHazardState");
            state.hasToRemove = true;
            state.hazardId = optionData.hazardOffId;
            context.stateMachine.ChangeState("RMAddOrRemoveHazardState");
        }
        else
        {
            Debug.Log("RMCheckNarrativeOutcomeState: Nothing else to check");
            context.scene.view.sceneUIView.UpdateAugmentList();
            // Cleared here so the next option handled starts its checks from the beginning.
            ResetCheckList();
            if (optionData.numTurnsMissed > 0)
            {
                Debug.Log("RMCheckNarrativeOutcomeState: go to RMMissTurnState");
                context.stateMachine.ChangeState("RMMissTurnState");
            }
            else
            {
                Debug.Log("RMCheckNarrativeOutcomeState: go to RMRobotMoveState");
                context.stateMachine.ChangeState("RMPlanMoveState");

                // The extra-turn flag is set on the human controller after the switch to move
                // planning and before DispatchOnReady and the move-hex recalculation.
                if (optionData.extraTurn == true)
                {
                    RMRobotHumanUserController controller = (RMRobotHumanUserController)context.scene.model.CurrentTurnRobot.controller.unitController;
                    if (controller != null)
                        controller.extraTurn = true;
                }
                
                Debug.Log("DispatchOnReady called from CheckForOutcome");
                context.scene.model.CurrentTurnRobot.controller.DispatchOnReady();
                context.scene.model.CurrentTurnRobot.controller.RecalculateMoveHexList();
            }
        }
    }

    void ResetCheckList()
    {
        hasCheckedFlee = false;
        hasCheckedHazardOnId = false;
        hasCheckedHazardOffId = false;
        hasCheckedTreasureCash = false;
        hasCheckedUnlockNarrative = false;
    }
    #endregion
}
