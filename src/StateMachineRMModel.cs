/// <summary>
/// State machine of an RMModel; currentState and GetState give its typed state, StateRMModel.
/// </summary>
public class StateMachineRMModel : StateMachine<RMModel>
{
	public StateMachineRMModel(RMModel context, StateRMModel initialState) : base(context, initialState)
	{
	}

	public new StateRMModel currentState
	{
		get { return (StateRMModel)base.currentState; }
	}

	public new StateRMModel GetState(string stateName)
	{
		return (StateRMModel)base.GetState(stateName);
	}
}
