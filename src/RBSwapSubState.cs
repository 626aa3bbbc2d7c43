/// <summary>
/// Base for swap sub-states, giving them RBSwapState as their context.
/// </summary>
public abstract class RBSwapSubState : State<RBSwapState>
{
    
}
