/*
 * Drives the gamepad attack arrow beside the robot whose turn it is. Visibility depends on the
 * input mode reported by UIInputManager's event, and the active request comes from outside through
 * SetArrowActive. Only one arrow is updated: the right one for a robot on the left, otherwise the
 * left one. It appears when visible, active and the attack circuit is complete, and shows its
 * disabled look when energy is below the attack cost.
 */
using UnityEngine;

public class RBRobotSlotAttackArrowHandler : MonoBehaviour
{
    public RBRobotSlotAttackArrowView leftArrow;
    public RBRobotSlotAttackArrowView rightArrow;

    private RBRobotSlotView robotSlotView;

    /// <summary>
    /// Determines whether the arrows should appear based on input method.
    /// </summary>
    private bool isVisible;
    
    /// <summary>
    /// Determines whether the arrow should be active at all.
    /// </summary>
    private bool isActive;
 
    public void Init(RBRobotSlotView robotSlotView)
    {
        leftArrow.Init(robotSlotView.model);
        rightArrow.Init(robotSlotView.model);
        
        leftArrow.SetArrowVisible(false);
        rightArrow.SetArrowVisible(false);

        this.robotSlotView = robotSlotView;

        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        // Removing before adding keeps a repeated Init from registering the handler twice.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    private void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    private RBRobotSlotAttackArrowView ArrowView
    {
        get =>  robotSlotView.model.isOnLeft ? rightArrow : leftArrow;
    }

    public void SetArrowActive(bool isActive)
    {
        // Calls made off-turn are ignored entirely, and the stored isActive flag is not updated
        // either.
        if (!robotSlotView.model.IsCurrentTurn)
        {
            return;
        }

        this.isActive = isActive;

        bool isComplete = robotSlotView.model.attackCircuit.IsComplete;
        bool isEnoughEnergy = robotSlotView.model.Energy >= robotSlotView.model.moveCostManager.AttackEnergyCost;
        
        ArrowView.SetArrowVisible(isActive && isVisible);
        ArrowView.SetArrowActive(isComplete);
        ArrowView.SetArrowEnabled(isEnoughEnergy);
    }

    private void HandleOnInputMethodChange(InputMode inputMode)
    {
        // Input changes reuse the last isActive request, so the arrow refreshes without a new
        // outside call.
        isVisible = (inputMode == InputMode.Gamepad) && !GameConfig.isVideoCaptureMode;
        
        SetArrowActive(isActive);
    }
}
