/// <summary>
/// A state whose context is an RMModel, run by a StateMachineRMModel.
/// </summary>
public abstract class StateRMModel : State<RMModel>
{
}
