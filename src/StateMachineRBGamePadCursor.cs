/// <summary>
/// State machine of an RBGamePadCursor; currentState and GetState give its typed state, StateRBGamePadCursor.
/// </summary>
public class StateMachineRBGamePadCursor : StateMachine<RBGamePadCursor>
{
	public StateMachineRBGamePadCursor(RBGamePadCursor context, StateRBGamePadCursor initialState) : base(context, initialState)
	{
	}

	public new StateRBGamePadCursor currentState
	{
		get { return (StateRBGamePadCursor)base.currentState; }
	}

	public new StateRBGamePadCursor GetState(string stateName)
	{
		return (StateRBGamePadCursor)base.GetState(stateName);
	}
}
