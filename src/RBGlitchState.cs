/*
 * Outer battle state that runs its own machine of glitch sub-states. Init registers the idle,
 * intro and animation states, and Enter jumps straight to the intro. Update ticks the inner
 * machine before the base update. The sub-states read glitchDefinition through their context.
 */
using UnityEngine.UI;

public class RBGlitchState : RBPanelAnimationState
{
    public GlitchDefinition glitchDefinition;
    
    public StateMachine<RBGlitchState> StateMachine { get; set; }
    
    public override void Init()
    {
        StateMachine = new StateMachine<RBGlitchState>(this, new RBGlitchIdleState());
        StateMachine.AddState(new RBGlitchIntroState());
        StateMachine.AddState(new RBGlitchAnimationState());
        
        base.Init();
    }
    
    public override void Enter()
    {
        StateMachine.ChangeState<RBGlitchIntroState>();
        
        base.Enter();
    }
    
    public override void Update(float deltaTime)
    {
        StateMachine.Update(deltaTime);
        
        base.Update(deltaTime);
    }
}
