/// <summary>
/// Game state for the map scene. OnLoad runs its setup once: it finds the RMScene, initialises and
/// begins it, then either enters the flee state for a pending fleeing user (clearing that request)
/// or starts the map. Update ticks the scene only once the base reports it loaded. Exit clears the
/// map message bus and view listeners before killing the scene. Online invitations are accepted
/// only during a human player's move-planning state.
/// </summary>
public class RMapState : RGameState
{
	public override string sceneName { get { return GameStateId.Map; } }

	public bool hasToFlee = false;
	public RUser currentFleeRobot = null;

	public RMScene scene;

	public override void OnLoad()
	{
		if (scene != null)
		{
			return;
		}
		scene = ObjectX.FindObjectOfType<RMScene>();
		if (scene == null)
		{
			UnityEngine.Debug.LogError(DebugX.LogString(scene));
		}
		scene.Init(this);
		scene.Begin();

		if (hasToFlee == true)
		{
			hasToFlee = false;
			ChangeToFleeState(currentFleeRobot);
			currentFleeRobot = null;
		}
		else
		{
			scene.StartMap();
		}

		base.OnLoad();
	}

	public override void Update(float deltaTime)
	{
		if (sceneLoaded)
		{
			scene.Loop(deltaTime);
		}

		base.Update(deltaTime);
	}	

	public override void Exit()
	{
		RMapMessageBus.ClearActionList();

        scene.view.RemoveListeners();

		if (sceneLoaded)
		{
			scene.Die();
		}

		base.Exit();
	}

    public void ChangeToFleeState(RUser currentFleeRobot)
    {
        RMFleeState fleeState = (RMFleeState)scene.model.stateMachine.GetState("RMFleeState");
        fleeState.comesFromNarrative = false;
        fleeState.robot = currentFleeRobot;
        scene.model.stateMachine.ChangeState("RMFleeState");
    }

	public override void OnHandleInvitationAccepted(string invitationMessage)
	{
		if(scene.model.stateMachine.currentState.StateId == "RMPlanMoveState" && !scene.game.turnManager.CurrentUser.IsAI)
		{
			scene.model.stateMachine.ChangeState("RMAcceptOnlineInvitationState");
		}
		else
		{
			UnityEngine.Debug.LogWarning("Can't accept an online invitation during this map state.");
		}
	}
}
