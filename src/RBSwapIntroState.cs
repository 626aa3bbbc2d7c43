/// <summary>
/// First swap step. It removes the swap card from the modder's hand, shows the uppercased swap
/// label and plays the swap sound. Once more than 0.6 s have passed, it hides the mod panel and
/// moves to RBSwapAnimationState.
/// </summary>
public class RBSwapIntroState : RBSwapSubState
{
    public override void Enter()
    {
        base.Enter();
        
        context.swapDefinition.modder.hand.actionCards.RemoveCard(context.swapDefinition.swapCard);
        
        string swapText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_swap").ToUpper();
        context.context.scene.view.view.uiPanels.modPanel.Show(swapText);
        
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Swap,
            MonoSingleton<AudioDatabase>.Instance.SwapLevel, false);
    }
    
    public override void Reason()
    {
        if(elapsedTimeInState > 0.6f)
        {
            context.context.scene.view.view.uiPanels.modPanel.Hide();
            context.StateMachine.ChangeState<RBSwapAnimationState>();
        }
        
        base.Reason();
    }
}
