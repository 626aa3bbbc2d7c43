/// <summary>
/// State machine of an RBModel; currentState and GetState give its typed state, StateRBModel.
/// </summary>
public class StateMachineRBModel : StateMachine<RBModel>
{
	public StateMachineRBModel(RBModel context, StateRBModel initialState) : base(context, initialState)
	{
	}

	public new StateRBModel currentState
	{
		get { return (StateRBModel)base.currentState; }
	}

	public new StateRBModel GetState(string stateName)
	{
		return (StateRBModel)base.GetState(stateName);
	}
}
