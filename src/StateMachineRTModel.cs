/// <summary>
/// State machine of an RTModel; currentState and GetState give its typed state, StateRTModel.
/// </summary>
public class StateMachineRTModel : StateMachine<RTModel>
{
	public StateMachineRTModel(RTModel context, StateRTModel initialState) : base(context, initialState)
	{
	}

	public new StateRTModel currentState
	{
		get { return (StateRTModel)base.currentState; }
	}

	public new StateRTModel GetState(string stateName)
	{
		return (StateRTModel)base.GetState(stateName);
	}
}
