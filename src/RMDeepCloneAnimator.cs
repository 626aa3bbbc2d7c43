/*
 * Plays deep-clone and revive animations on a map robot. A deep clone zeroes the stealth layer
 * weight and holds the teleport idle state. A revive plays the teleport outro and waits for the
 * next animation end. That end event unsubscribes and, if it is the outro, sets the stealth weight
 * back to 1.
 */
using UnityEngine;

public class RMDeepCloneAnimator : MonoBehaviour
{
    private AnimationHandler2 robotAnimationHandler;
    private RMRobotController robotController;

    public void Init(RMRobotController robotController, AnimationHandler2 robotAnimationHandler)
    {
        this.robotAnimationHandler = robotAnimationHandler;
        this.robotController = robotController;
        robotController.OnDeepClone += HandleOnDeepClone;
        robotController.OnRevive += HandleOnRevive;
    }

    private void HandleOnDeepClone()
    {
        robotAnimationHandler.animator.SetLayerWeight(RMRobotAnimationLayer.Stealth, 0);
        robotAnimationHandler.Play(AnimationNames.TeleportIdle);
    }

    private void HandleOnRevive()
    {
        robotAnimationHandler.animator.SetLayerWeight(RMRobotAnimationLayer.Stealth, 0);
        robotAnimationHandler.Play(AnimationNames.TeleportOutro);
        robotAnimationHandler.OnAnimationEnd += OnAnimationEnd;
    }

    private void OnAnimationEnd(string animationName)
    {
        // The handler is removed on the first end event whatever its name; the weight is restored
        // only when that name is the outro.
        robotAnimationHandler.OnAnimationEnd -= OnAnimationEnd;

        if (animationName == AnimationNames.TeleportOutro)
        {
            robotAnimationHandler.animator.SetLayerWeight(RMRobotAnimationLayer.Stealth, 1);
        }
    }

    private class AnimationNames
    {
        public static string TeleportIdle = "Teleport_Idle";
        public static string TeleportOutro = "Teleport_Outro";
    }
}
