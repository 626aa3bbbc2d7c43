/*
 * Outer battle state that runs an inner machine of lock sub-states. Init registers the idle, intro
 * and animation states, and Enter jumps to the intro. Update ticks the inner machine before the
 * base update. The sub-states read lockDefinition.
 */
using UnityEngine.UI;

public class RBLockState : RBPanelAnimationState
{
    public LockDefinition lockDefinition;
    
    public StateMachine<RBLockState> StateMachine { get; set; }
    
    public override void Init()
    {
        StateMachine = new StateMachine<RBLockState>(this, new RBLockIdleState());
        StateMachine.AddState(new RBLockIntroState());
        StateMachine.AddState(new RBLockAnimationState());
        
        base.Init();
    }
    
    public override void Enter()
    {
        StateMachine.ChangeState<RBLockIntroState>();
        
        base.Enter();
    }
    
    public override void Update(float deltaTime)
    {
        StateMachine.Update(deltaTime);
        
        base.Update(deltaTime);
    }
}
