/// <summary>
/// A state whose context is an RBGamePadCursor, run by a StateMachineRBGamePadCursor.
/// </summary>
public abstract class StateRBGamePadCursor : State<RBGamePadCursor>
{
}
