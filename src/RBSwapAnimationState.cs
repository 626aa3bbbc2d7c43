/*
 * Swap animation sub-state of RBSwapState. About 0.15 s after entry it starts the swap through the
 * base SwapMod, which checks both slots for locks. DoMod exchanges the two slots' fuel values and
 * waits on fromSlot's OnSwapEnd. That handler activates the modder's FreeSwap augment if equipped,
 * then returns the battle to RBPlayState and dispatches the move's end.
 */
using System.Collections;

using UnityEngine;

public class RBSwapAnimationState : RBModAnimationState<RBSwapState>
{
    public override void Reason()
    {
        // hasToMod is false from Enter until SwapMod sets it, so the swap starts once per entry.
        if(!hasToMod && elapsedTimeInState > 0.15f)
        {
            SwapMod(context.context, context.swapDefinition);
        }
        
        base.Reason();
    }
    
    protected override void DoMod()
    {
        // Both values are read before either Swap call, so each slot gets the other's original
        // value; for example, 3 and 5 become 5 and 3.
        int fromFuelValue = context.swapDefinition.fromSlot.FuelValue;
        int toFuelValue = context.swapDefinition.toSlot.FuelValue;

        // Only fromSlot's end event is watched, so its swap finishing drives the rest of the
        // sequence.
        context.swapDefinition.fromSlot.OnSwapEnd += OnSwapEnd;
        context.swapDefinition.fromSlot.Swap(toFuelValue);
        context.swapDefinition.toSlot.Swap(fromFuelValue);
    }

    private void OnSwapEnd()
    {
        RRobot mod = context.swapDefinition.modder.robot;
        
        if(mod.augmentManager.HasEquippedAugmentById(AugmentId.FreeSwap))
        {
            AugmentModel augment = mod.augmentManager.RetrieveEquippedAugment(AugmentId.FreeSwap);
            augment.Activate();
        }
        
        context.swapDefinition.fromSlot.OnSwapEnd -= OnSwapEnd;		
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(SwapEndAnimation());
    }

    private IEnumerator SwapEndAnimation()
    {
        // Here the pause depends only on the modder being AI, with no check of which slot was
        // targeted.
        bool hasToPause = context.swapDefinition.modder.Controller.IsAI;
        if(hasToPause)
        {
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(0);
        }
        
        context.context.StateMachine.ChangeState("RBPlayState");
        
        context.swapDefinition.swapMove.DispatchOnEnd();
    }
}
