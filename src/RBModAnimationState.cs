/*
 * Shared base for the glitch, hack and swap animation sub-states. Mod and SwapMod mark the mod as
 * started and choose whether to apply it now, unlock a locked slot first, or report it blocked.
 * Applying ends in the subclass's DoMod. The blocked path instead unlocks the slot, returns the
 * battle to RBPlayState and dispatches the move's end itself.
 */
using System;
using System.Collections;

using UnityEngine;

public abstract class RBModAnimationState<T> : State<T>
{
    /// <summary>
    /// Cleared on Enter and set by Mod or SwapMod, so subclasses start the mod only once per entry.
    /// </summary>
    protected bool hasToMod;
    
    /// <summary>
    /// Kept so the coroutines can reach the scene view and the battle's state machine.
    /// </summary>
    private RBModel rbModel;
    
    private RBRobot modder;
    
    protected abstract void DoMod();
    
    public override void Enter()
    {
        hasToMod = false;
        
        base.Enter();
    }
    
    //Normal Mods
    protected void Mod(RBModel rbModel, RBMove modMove, RBCircuitLayoutSlot targetSlot, RBRobot modder)
    {
        hasToMod = true;
        this.rbModel = rbModel;
        this.modder = modder;
        
        // Whether a locked slot's layout belongs to the modder decides the path: a lock on another
        // robot's layout blocks the mod, while the modder's own lock is removed first.
        RBCircuitLayout layout = (RBCircuitLayout)targetSlot.owner;
        
        if(targetSlot.isLocked)
        {
            if(layout.robot != modder)
            {
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowBlockedUIOverlay(modMove, targetSlot));
            }
            else
            {
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UnlockSlot(targetSlot)); 
            }
        }
        else
        {
            DoMod();
        }
    }
    
    //Swap Mods
    protected void SwapMod(RBModel rbModel, SwapDefinition swapDefinition)
    {
        hasToMod = true;
        this.rbModel = rbModel;
        this.modder = modder;
        
        // The slots are reordered so CheckForLockOnSwap always receives the slot marked as mine
        // first and the other slot second.
        if(swapDefinition.IsFromSlotMine)
        {
            CheckForLockOnSwap(swapDefinition.swapMove, swapDefinition.fromSlot, swapDefinition.toSlot);
        }
        else
        {
            CheckForLockOnSwap(swapDefinition.swapMove, swapDefinition.toSlot, swapDefinition.fromSlot);
        }
    }
    
    private void CheckForLockOnSwap(RBMove move, RBCircuitLayoutSlot mine, RBCircuitLayoutSlot theirs)
    {
        // A lock on their slot blocks the swap and wins over a lock on mine, which is only removed
        // before swapping.
        if(theirs.isLocked)
        {
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowBlockedUIOverlay(move, theirs));
        }
        else if(mine.isLocked)
        {
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UnlockSlot(mine));
        }
        else
        {
            DoMod();
        }
    }
    
    /// <summary>
    /// Shows the uppercased blocked label for 0.9 s, unlocks the slot, then ends the move without
    /// DoMod being called.
    /// </summary>
    private IEnumerator ShowBlockedUIOverlay(RBMove move, RBCircuitLayoutSlot unlockSlot)
    {
        string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_blocked").ToUpper();
        
        rbModel.scene.view.view.uiPanels.modPanel.Show(title);
        yield return new WaitForSeconds(0.9f);
        rbModel.scene.view.view.uiPanels.modPanel.Hide();
        
        unlockSlot.Lock(false, true);
        
        rbModel.StateMachine.ChangeState("RBPlayState");
        move.DispatchOnEnd();
    }
    
    /// <summary>
    /// Unlocks the slot, waits 0.6 s, then applies the mod.
    /// </summary>
    private IEnumerator UnlockSlot(RBCircuitLayoutSlot unlockSlot)
    {
        unlockSlot.Lock(false, true);
        yield return new WaitForSeconds(0.6f);
        
        DoMod();
    }
}
