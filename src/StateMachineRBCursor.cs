/// <summary>
/// State machine of an RBCursor; currentState and GetState give its typed state, StateRBCursor.
/// </summary>
public class StateMachineRBCursor : StateMachine<RBCursor>
{
	public StateMachineRBCursor(RBCursor context, StateRBCursor initialState) : base(context, initialState)
	{
	}

	public new StateRBCursor currentState
	{
		get { return (StateRBCursor)base.currentState; }
	}

	public new StateRBCursor GetState(string stateName)
	{
		return (StateRBCursor)base.GetState(stateName);
	}
}
