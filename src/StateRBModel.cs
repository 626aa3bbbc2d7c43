/// <summary>
/// A state whose context is an RBModel, run by a StateMachineRBModel.
/// </summary>
public abstract class StateRBModel : State<RBModel>
{
}
