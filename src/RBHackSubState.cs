/// <summary>
/// Base for hack sub-states, giving them RBHackState as their context.
/// </summary>
public abstract class RBHackSubState : State<RBHackState>
{
    
}
