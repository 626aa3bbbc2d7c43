/// <summary>
/// State machine of a Game; currentState and GetState give its typed state, StateGame.
/// </summary>
public class StateMachineGame : StateMachine<Game>
{
	public StateMachineGame(Game context, StateGame initialState) : base(context, initialState)
	{
	}

	public new StateGame currentState
	{
		get { return (StateGame)base.currentState; }
	}

	public new StateGame GetState(string stateName)
	{
		return (StateGame)base.GetState(stateName);
	}
}
