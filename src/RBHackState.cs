/*
 * Outer battle state that runs an inner machine of hack sub-states. Init registers the idle, intro
 * and animation states, and Enter jumps to the intro. Update ticks the inner machine first. The
 * machine can be set only from inside this class, and the sub-states read hackDefinition.
 */
using UnityEngine.UI;

public class RBHackState : RBPanelAnimationState
{
    public HackDefinition hackDefinition;
    
    public StateMachine<RBHackState> StateMachine { get; private set; }
    
    public override void Init()
    {
        StateMachine = new StateMachine<RBHackState>(this, new RBHackIdleState());
        StateMachine.AddState(new RBHackIntroState());
        StateMachine.AddState(new RBHackAnimationState());
        
        base.Init();
    }
    
    public override void Enter()
    {
        StateMachine.ChangeState<RBHackIntroState>();
        
        base.Enter();
    }
    
    public override void Update(float deltaTime)
    {
        StateMachine.Update(deltaTime);
        
        base.Update(deltaTime);
    }
}
