/// <summary>
/// Base for glitch sub-states, giving them RBGlitchState as their context.
/// </summary>
public abstract class RBGlitchSubState : State<RBGlitchState>
{
    
}
