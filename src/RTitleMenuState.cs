/*
 * Game state for the title menu scene. Once the scene loads, OnLoad finds its RTScene and starts
 * it. Update then loops it only while sceneLoaded is set, and Exit tears it down. Disconnection
 * and invitation hooks from RGameState are answered by switching the scene model's state machine.
 */
using UnityEngine;

public class RTitleMenuState : RGameState
{
    #region Variables
    public RTScene scene;
    public MenuId startFromMenuId;
    #endregion

    #region Properties
    public override string sceneName { get { return GameStateId.TitleMenu; } }
    #endregion

    #region StateInterface
    public override void OnLoad()
    {
        // The scene reference is kept, so the setup runs only once and later loads reuse the same
        // RTScene.
        if (scene != null)
        {
            return;
        }

        scene = ObjectX.FindObjectOfType<RTScene>();

        if (scene == null)
        {
            Debug.LogError(DebugX.LogString(scene));
        }

        scene.Init(this);
        scene.Begin();

        base.OnLoad();
    }

    public override void Update(float deltaTime) // IState
    {
        if (sceneLoaded)
        {
            scene.Loop(deltaTime);
        }

        base.Update(deltaTime);
    }

    public override void Exit()
    {
        if (sceneLoaded)
        {
            scene.Die();
        }

        base.Exit();
    }

    public override void OnDisconnectedFromServer()
    {
        Debug.Log("OnDisconnectedFromServer - OnHandleDisconnection");
        // Moves to the disconnected menu state; OnHandleDisconnection, run when the popup's OK is
        // pressed, returns to RTTitleMenuState.
        scene.model.stateMachine.ChangeState("RTDisconnectedState");
    }

    public override void OnHandleDisconnection()
    {
        Debug.Log("RTitleMenuState - OnHandleDisconnection");
        scene.model.stateMachine.ChangeState("RTTitleMenuState");
    }

    public override void OnHandleInvitationAccepted(string invitationMessage)
    {
        // Invitations are ignored while the menu is in a boot, check or press-A state. In any
        // other state the message is stored on the accept state before switching, so it is already
        // set when that state becomes current.
        switch (scene.model.stateMachine.currentState.StateId)
        {
            case "RTChangeUserState":
            case "RTPreSceneState":
            case "RTForceInviteState":
            case "RTCheckIsTrialState":
            case "RTCheckIsBetaState":
            case "RTCheckGameSaveCorruptionState":
            case "RTPressAState":
            case "RTAcceptInviteFromBootState":
                break;

            default:
                Debug.LogWarning("**** Invitation Received ****");
                RT2POnlineAcceptFriendInvitationState acceptFriendInvitationState = (RT2POnlineAcceptFriendInvitationState)scene.model.stateMachine.GetState("RT2POnlineAcceptFriendInvitationState");
                acceptFriendInvitationState.invitationMessage = invitationMessage;
                OnScreenLog.Add("Invitation Message: " + invitationMessage);
                scene.model.stateMachine.ChangeState("RT2POnlineAcceptFriendInvitationState");
                break;
        }
    }
    #endregion
}
