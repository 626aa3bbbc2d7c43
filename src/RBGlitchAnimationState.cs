/*
 * Glitch animation sub-state of RBGlitchState. About 0.15 s after entry it starts the mod through
 * the base Mod, which may first unlock the target slot or report it blocked. DoMod glitches the
 * slot and waits for its OnGlitchEnd. OnGlitchEnd activates the modder's FreeGlitch augment if one
 * is equipped and unsubscribes. After a delay it returns the battle to RBPlayState and dispatches
 * the glitch move's end.
 */
using System.Collections;

using UnityEngine;

public class RBGlitchAnimationState : RBModAnimationState<RBGlitchState>
{
    public override void Reason()
    {
        // hasToMod is false from Enter until Mod sets it, so the mod is started only once per
        // entry.
        if(!hasToMod && elapsedTimeInState > 0.15f)
        {
            Mod(context.context, context.glitchDefinition.glitchMove, context.glitchDefinition.targetSlot, context.glitchDefinition.modder);
        }
        
        base.Reason();
    }
    
    protected override void DoMod()
    {
        RBActionCard glitchedActionCard = (RBActionCard)context.glitchDefinition.targetSlot.SlottedObject;
        // Subscribing before Glitch lets OnGlitchEnd receive the end signal even if the slot
        // raises it at once.
        context.glitchDefinition.targetSlot.OnGlitchEnd += OnGlitchEnd;
        context.glitchDefinition.targetSlot.Glitch(context.glitchDefinition.glitchValue);
    }
    
    private void OnGlitchEnd()
    {
        RRobot mod = context.glitchDefinition.modder.robot;
        
        if(mod.augmentManager.HasEquippedAugmentById(AugmentId.FreeGlitch))
        {
            AugmentModel augment = mod.augmentManager.RetrieveEquippedAugment(AugmentId.FreeGlitch);
            augment.Activate();
        }
        
        context.glitchDefinition.targetSlot.OnGlitchEnd -= OnGlitchEnd;
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(GlitchEndAnimation());
    }
    
    private IEnumerator GlitchEndAnimation()
    {
        // The 0.75 s pause applies only when an AI modder targets an opponent slot; otherwise the
        // wait is zero seconds.
        bool hasToPause = context.glitchDefinition.modder.Controller.IsAI && context.glitchDefinition.IsOpponentSlot;
        if (hasToPause)
        {
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(0);
        }
        
        // The parent machine returns to RBPlayState before the move's end is dispatched.
        context.context.StateMachine.ChangeState("RBPlayState");
        
        context.glitchDefinition.glitchMove.DispatchOnEnd();
    }
}
