/*
 * Plays teleport animations on a map robot. Init subscribes to the controller's teleport event and
 * hides the effect. Each event zeroes the stealth layer weight, plays the intro or outro and shows
 * the effect. The next animation end hides the effect and unsubscribes, and after the outro it
 * sets the stealth weight back to 1.
 */
using UnityEngine;

public class RBRobotTeleportAnimator : MonoBehaviour
{
    private AnimationHandler2 robotAnimationHandler;
    private RMRobotController robotController;
    public GameObject teleport;

    public void Init(RMRobotController robotController, AnimationHandler2 robotAnimationHandler)
    {
        this.robotAnimationHandler = robotAnimationHandler;
        this.robotController = robotController; 
        robotController.OnTeleport += OnTeleport;
        teleport.SetActive(false);
    }

    private void OnTeleport(bool isActive)
    {
        if (isActive)
        {
            //Sound						
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.Teleport);
        }

        // At weight 0 the stealth layer has no effect on the pose while the teleport plays.
        robotAnimationHandler.animator.SetLayerWeight(RMRobotAnimationLayer.Stealth, 0);
        robotAnimationHandler.Play(isActive ? AnimationNames.TeleportIntro:AnimationNames.TeleportOutro);
        robotAnimationHandler.OnAnimationEnd += OnAnimationEnd;

        teleport.SetActive(true);
    }

    private void OnAnimationEnd(string animationName)
    {
        // The handler is removed on the first end event of any name. The stealth weight is
        // restored only when that event is the outro.
        robotAnimationHandler.OnAnimationEnd -= OnAnimationEnd;
        teleport.SetActive(false);
        
        if (animationName == AnimationNames.TeleportOutro)
        {
            robotAnimationHandler.animator.SetLayerWeight(RMRobotAnimationLayer.Stealth, 1);
        }
    }

    private class AnimationNames
    {
        public static string TeleportIntro = "Teleport_Intro";
        public static string TeleportOutro = "Teleport_Outro";
    }
}
