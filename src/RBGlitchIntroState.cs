/*
 * First glitch step. On entry it removes the glitch card from the modder's hand, shows the
 * uppercased glitch label on the mod panel and plays the glitch sound. Once more than 0.6 s have
 * passed, it hides the panel and moves to RBGlitchAnimationState.
 */
using UnityEngine;

public class RBGlitchIntroState : RBGlitchSubState
{
    public override void Enter()
    {
        base.Enter();
        
        context.glitchDefinition.modder.hand.actionCards.RemoveCard(context.glitchDefinition.glitchCard);
        
        string glitchText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_glitch").ToUpper();
        context.context.scene.view.view.uiPanels.modPanel.Show(glitchText);
        
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Glitch,
            MonoSingleton<AudioDatabase>.Instance.GlitchLevel, false);
    }
    
    public override void Reason()
    {
        if(elapsedTimeInState > 0.6f)
        {
            context.context.scene.view.view.uiPanels.modPanel.Hide();
            context.StateMachine.ChangeState<RBGlitchAnimationState>();
        }
        
        base.Reason();
    }
}
