/// <summary>
/// Base for lock sub-states, giving them RBLockState as their context.
/// </summary>
public abstract class RBLockSubState : State<RBLockState>
{
    
}
