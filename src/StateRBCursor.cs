/// <summary>
/// A state whose context is an RBCursor, run by a StateMachineRBCursor.
/// </summary>
public abstract class StateRBCursor : State<RBCursor>
{
}
