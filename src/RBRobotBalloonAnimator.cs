/*
 * Plays a balloon effect on a map robot. Init stores the robot's animation handler, subscribes to
 * the controller's balloon event and sets the balloon inactive. An event that changes the active
 * flag plays the sound and both intro animations on start, or both outro animations on stop.
 */
using UnityEngine;

public class RBRobotBalloonAnimator : MonoBehaviour
{
    private bool isBalloonActive;
    public Animator balloonAnimationHandler;
    private RMRobotController robotController;
    private AnimationHandler2 robotAnimationHandler;

    public void Init(RMRobotController robotController, AnimationHandler2 robotAnimationHandler)
    {
        this.robotAnimationHandler = robotAnimationHandler; 
        this.robotController = robotController; 
        robotController.OnBalloon += OnBalloon;
        balloonAnimationHandler.Play("Inactive");
    }

    private void OnBalloon(bool isActive)
    {
        // Repeated events carrying the same flag are ignored, so the intro and outro are not
        // replayed.
        if (isBalloonActive != isActive)
        {
            isBalloonActive = isActive;

            if (isActive)
            {
                //Sound						
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.Balloon);

                //Animation
                balloonAnimationHandler.Play("Intro");
                robotAnimationHandler.Play("LongHover_Intro");
            }
            else
            {
                balloonAnimationHandler.Play("Outro");

                robotAnimationHandler.Play("LongHover_Outro");
            }
        }
    }


}
