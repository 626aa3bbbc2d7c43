/*
 * Outer battle state that runs an inner machine of swap sub-states. Init registers the idle, intro
 * and animation states, and Enter jumps to the intro. Update ticks the inner machine before the
 * base update. The sub-states read swapDefinition.
 */
using UnityEngine.UI;

public class RBSwapState : RBPanelAnimationState
{
    public SwapDefinition swapDefinition;
    
    public StateMachine<RBSwapState> StateMachine { get; set; }
    
    public override void Init()
    {
        StateMachine = new StateMachine<RBSwapState>(this, new RBSwapIdleState());
        StateMachine.AddState(new RBSwapIntroState());
        StateMachine.AddState(new RBSwapAnimationState());
        
        base.Init();
    }
    
    public override void Enter()
    {
        StateMachine.ChangeState<RBSwapIntroState>();
        
        base.Enter();
    }
    
    public override void Update(float deltaTime)
    {
        StateMachine.Update(deltaTime);
        
        base.Update(deltaTime);
    }
}
