/*
 * First hack step. On entry it removes the hack card from the modder's hand, shows the uppercased
 * hack label and plays the hack sound. Once more than 0.6 s have passed, it hides the mod panel
 * and moves to RBHackAnimationState.
 */
using UnityEngine;

public class RBHackIntroState : RBHackSubState
{
    public override void Enter()
    {
        base.Enter();
        
        context.hackDefinition.modder.hand.actionCards.RemoveCard(context.hackDefinition.hackCard);
        
        string hackText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_hack").ToUpper();
        context.context.scene.view.view.uiPanels.modPanel.Show(hackText);
        
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Hack,
            MonoSingleton<AudioDatabase>.Instance.HackLevel, false);
    }
    
    public override void Reason()
    {
        if(elapsedTimeInState > 0.6f)
        {
            context.context.scene.view.view.uiPanels.modPanel.Hide();
            context.StateMachine.ChangeState<RBHackAnimationState>();
        }
        
        base.Reason();
    }
}
