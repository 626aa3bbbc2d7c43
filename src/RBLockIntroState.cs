/// <summary>
/// First lock step. It removes the lock card from the modder's hand, then shows the lock label on
/// the mod panel with the lock sound. Once more than 0.6 s have passed, it hides the panel and
/// moves to RBLockAnimationState.
/// </summary>
public class RBLockIntroState : RBLockSubState
{
    public override void Enter()
    {
        base.Enter();
        
        context.lockDefinition.modder.hand.actionCards.RemoveCard(context.lockDefinition.lockCard);
        
        ShowLockModPanel();
    }
    
    public override void Reason()
    {
        if(elapsedTimeInState > 0.6f)
        {
            context.context.scene.view.view.uiPanels.modPanel.Hide();
            context.StateMachine.ChangeState<RBLockAnimationState>();
        }
        
        base.Reason();
    }
    
    private void ShowLockModPanel()
    {
        // An opponent slot shows the unlock label and an own slot the lock label, matching what
        // the animation state then does.
        string lockText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(context.lockDefinition.IsOpponentSlot ? "rb_unlock" : "rb_lock").ToUpper();
        context.context.scene.view.view.uiPanels.modPanel.Show(lockText);
        
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Lock,
            MonoSingleton<AudioDatabase>.Instance.LockLevel, false);
    }
}
