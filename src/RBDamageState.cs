/*
 * Plays out a damage card against a target robot as a timed coroutine. The card leaves the
 * player's hand, the damage panel shows and hides, and the damage is applied, with an effect and a
 * camera shake. The battle machine then moves to end-battle or back to play. damageMove must be
 * set before Enter, since every step reads it.
 */
using CardGame;
using System.Collections;
using UnityEngine;

public class RBDamageState : RBPanelAnimationState
{
    public RBInitiateDamageMove damageMove;

    public override void Enter()
    {
        base.Enter();

        // The sequence runs as a coroutine on the shared proxy object, so Enter returns at once
        // while the timed steps continue over later frames.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(InitDamageAnimation());
    }

    private IEnumerator InitDamageAnimation()
    {
        damageMove.player.model.hand.RemoveCard(damageMove.damageCard);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.UseDamageToken, MonoSingleton<AudioDatabase>.Instance.UseDamageTokenLevel, false);

        context.scene.view.view.uiPanels.damagePanel.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_damage").ToUpper());

        // The panel stays up 0.6 s, then a further 0.25 s passes, so damage lands about 0.85 s
        // after Enter.
        yield return new WaitForSeconds(0.6f);

        context.scene.view.view.uiPanels.damagePanel.Hide();

        yield return new WaitForSeconds(0.25f);
        
        damageMove.targetRobot.TakeDamage(damageMove.player.model, damageMove.damageCard.damageValue, false);

        GameObject damageCardFX = Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.damageCardFX);
        damageCardFX.transform.position = damageMove.targetRobot.viewTransform.position;

        context.scene.view.view.ShakeCamera(0.1f, 0.2f);

        // Health at or below zero after the hit ends the battle: a 1.5 s pause, the achievement,
        // the explosion, then the end-battle state.
        if (damageMove.targetRobot.robot.Health <= 0)
        {
            yield return new WaitForSeconds(1.5f);
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.InstaKiller, damageMove.player.model);
            damageMove.targetRobot.Explode();
            context.StateMachine.ChangeState("RBEndBattleState");
        }
        else
        {
            // AI damage moves wait an extra 0.75 s before returning to play, while a human's move
            // returns at once.
            if (damageMove.player.IsAI)
            {
                yield return new WaitForSeconds(0.75f);
                context.StateMachine.ChangeState("RBPlayState");
            }
            else
            {
                context.StateMachine.ChangeState("RBPlayState");
            }
        }

        // The end event fires only after the state change has been requested, on every branch.
        damageMove.DispatchOnEnd();
    }
}
