/*
 * Hack animation sub-state of RBHackState. About 0.15 s after entry it starts the mod through the
 * base Mod, which may first unlock the target slot or report it blocked. DoMod computes a new fuel
 * value and hacks the slot, then waits for OnHackEnd. That handler activates the modder's FreeHack
 * augment if equipped and unsubscribes. After a delay it returns the battle to RBPlayState and
 * dispatches the hack move's end.
 */
using System.Collections;

using UnityEngine;

public class RBHackAnimationState : RBModAnimationState<RBHackState>
{
    public override void Reason()
    {
        // hasToMod is cleared on Enter and set by Mod, so the mod starts once per entry.
        if(!hasToMod && elapsedTimeInState > 0.15f)
        {
            Mod(context.context, context.hackDefinition.hackMove, context.hackDefinition.targetSlot, context.hackDefinition.modder);
        }
        
        base.Reason();
    }
    
    protected override void DoMod()
    {
        RBFuelActionCard fuelCard = (RBFuelActionCard)context.hackDefinition.targetSlot.SlottedObject;
        // The value comes from RBHackManager using whether the slot is the opponent's, the hack
        // card's fuel and the slotted card's fuel.
        int fuelValue = RBHackManager.CalculateHackValue(context.hackDefinition.IsOpponentSlot, context.hackDefinition.hackCard.FuelValue, fuelCard.FuelValue);
        context.hackDefinition.targetSlot.OnHackEnd += OnHackEnd;
        context.hackDefinition.targetSlot.Hack(fuelValue);
    }

    private void OnHackEnd()
    {
        RRobot mod = context.hackDefinition.modder.robot;
        
        if(mod.augmentManager.HasEquippedAugmentById(AugmentId.FreeHack))
        {
            AugmentModel augment = mod.augmentManager.RetrieveEquippedAugment(AugmentId.FreeHack);
            augment.Activate();
        }
        
        context.hackDefinition.targetSlot.OnHackEnd -= OnHackEnd;
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(HackEndAnimation());
    }
    
    private IEnumerator HackEndAnimation()
    {
        // Only an AI modder hitting an opponent slot gets the 0.75 s pause; every other case waits
        // zero seconds.
        bool hasToPause = context.hackDefinition.modder.Controller.IsAI && context.hackDefinition.IsOpponentSlot;
        if (hasToPause)
        {
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(0);
        }
        
        context.context.StateMachine.ChangeState("RBPlayState");
        
        context.hackDefinition.hackMove.DispatchOnEnd();
    }
}
