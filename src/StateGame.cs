/// <summary>
/// A state whose context is a Game, run by a StateMachineGame.
/// </summary>
public abstract class StateGame : State<Game>
{
}
