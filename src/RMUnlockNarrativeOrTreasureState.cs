/*
 * Shows a newly unlocked narrative or treasure hex with the camera, then resumes play. The caller
 * sets comesFromNarrative and unlockHexCoord before entering. The camera pans to the hex, the icon
 * pulses for 1.5 seconds and the camera pans back to the current turn robot. On arrival the state
 * goes to RMCheckNarrativeOutcomeState for narratives, or back to RMRobotMoveState otherwise.
 */
using System.Collections;
using UnityEngine;

public class RMUnlockNarrativeOrTreasureState : RMState {
    public bool comesFromNarrative;
    public AxCoord unlockHexCoord;
        
    HexData hexData;
        
    public RMUnlockNarrativeOrTreasureState() {
    }

    public override void Enter() {
        Debug.Log("RMUnlockNarrativeOrTreasureState: Enter");
        base.Enter();

        hexData = context.grid.model.RetrieveHexData(unlockHexCoord);
        context.scene.view.gameCamera.OnEndMove += HandleOnCameraMoveToNarrative;
        var cameraPosition = context.grid.model.RetrieveHexPosition(unlockHexCoord);
        context.scene.view.gameCamera.MoveTo(cameraPosition, 0.5f);
    }

    /// <summary>
    /// Both camera handlers are removed, so a state change in the middle of a pan leaves none
    /// attached; each handler also removes itself so it runs once.
    /// </summary>
    public override void Exit() {
        context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveToNarrative;
        context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveToUser;
        Debug.Log("RMUnlockNarrativeOrTreasureState: Exit");

        base.Exit();
    }

    void HandleOnCameraMoveToNarrative() {
        context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveToNarrative;
        
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowAnimation());
    }

    IEnumerator ShowAnimation() {
        hexData.PulseNarrativeOrTreasureIcon(true);
        yield return new WaitForSeconds(1.5f);
        
        var robotPosition = context.grid.model.RetrieveHexPosition(context.scene.model.CurrentTurnRobot.model.hexCoord);
        context.scene.view.gameCamera.OnEndMove += HandleOnCameraMoveToUser;
        context.scene.view.gameCamera.MoveTo(robotPosition, 0.5f);
        hexData.PulseNarrativeOrTreasureIcon(false);
    }

    /// <summary>
    /// Treasure unlocks resume the move state and signal the controller ready, in the same order
    /// RMTreasureState uses.
    /// </summary>
    void HandleOnCameraMoveToUser() {
        context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveToUser;

        if (comesFromNarrative) {
            context.stateMachine.ChangeState("RMCheckNarrativeOutcomeState");
        }
        else {
            context.stateMachine.ChangeState("RMRobotMoveState");
            Debug.Log("DispatchOnReady called from HandleOnCameraMoveToUser");
            context.scene.model.CurrentTurnRobot.controller.DispatchOnReady();
        }
    }
}
