/// <summary>
/// Empty sub-state used as the starting state of RBSwapState's inner machine.
/// </summary>
public class RBSwapIdleState : RBSwapSubState
{
    
}
