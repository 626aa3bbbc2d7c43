/*
 * Opening step of an attack. It makes the attacker speak, sets the attack screen title to the
 * localized attacking text in upper case and plays the start-attack sound. It then hands over to
 * the animation sub-state.
 */
using UnityEngine;

public class RBAttackIntroState : RBAttackSubState
{
    private RBPlayerController attacker;

    public override void Enter()
    {
        context.attackDefinition.attacker.Speak(true);
        context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attacking").ToUpper();
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.StartAttack, MonoSingleton<AudioDatabase>.Instance.StartAttackLevel);
        base.Enter();
    }

    public override void Reason()
    {
        base.Reason();
        // Reason runs each update after Enter, so the intro lasts just over 0.25 seconds of state
        // time before the animation takes over.
        if (elapsedTimeInState > 0.25f)
        {
            context.StateMachine.ChangeState<RBAttackAnimationState>();
        }
    }
}
