/*
 * Lock animation sub-state of RBLockState. About 0.15 s after entry it asks the target slot to
 * lock or unlock and waits for the slot's OnLockEnd. That handler activates the modder's FreeLock
 * augment if equipped and unsubscribes. After a delay it returns the battle to RBPlayState and
 * dispatches the lock move's end.
 */
using System.Collections;

using UnityEngine;

public class RBLockAnimationState : RBLockSubState
{
    /// <summary>
    /// Set on Enter and cleared when the request fires, so the slot is asked only once per entry.
    /// </summary>
    private bool hasToLock;
    
    public override void Enter()
    {
        hasToLock = true;
        
        base.Enter();
    }
    
    public override void Reason()
    {
        if(hasToLock && elapsedTimeInState > 0.15f)
        {
            hasToLock = false;
            
            // An opponent slot is unlocked and always animated. An own slot is locked, and
            // animated only if RBSlotManager.IsLockVisible allows it for the slot's owner.
            if(context.lockDefinition.IsOpponentSlot)
            {
                Lock(false, true);
            }
            else
            {
                bool showLockAnimation = RBSlotManager.IsLockVisible(context.lockDefinition.targetSlot.RobotOwner);
                Lock(true, showLockAnimation);
            }
        }
        
        base.Reason();
    }
    
    private void Lock(bool isLocked, bool showLockAnimation)
    {
        // Subscribing before Lock lets OnLockEnd catch the end signal even if the slot raises it
        // at once.
        context.lockDefinition.targetSlot.OnLockEnd += OnLockEnd;
        context.lockDefinition.targetSlot.Lock(isLocked, true, showLockAnimation);
    }
    
    private void OnLockEnd()
    {
        RRobot mod = context.lockDefinition.modder.robot;
        
        if(mod.augmentManager.HasEquippedAugmentById(AugmentId.FreeLock))
        {
            AugmentModel augment = mod.augmentManager.RetrieveEquippedAugment(AugmentId.FreeLock);
            augment.Activate();
        }
        
        context.lockDefinition.targetSlot.OnLockEnd -= OnLockEnd;
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(LockEndAnimation());
    }
    
    private IEnumerator LockEndAnimation()
    {
        // The 0.75 s pause applies only to an AI modder acting on an opponent slot; otherwise the
        // wait is zero seconds.
        bool hasToPause = context.lockDefinition.modder.Controller.IsAI && context.lockDefinition.IsOpponentSlot;
        if (hasToPause)
        {
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(0);
        }
        
        context.context.StateMachine.ChangeState("RBPlayState");
        
        context.lockDefinition.lockMove.DispatchOnEnd();
    }
}
