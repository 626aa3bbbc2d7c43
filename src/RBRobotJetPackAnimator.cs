/*
 * Shows a jet pack on a map robot and plays hover animations on the robot's handler. Init
 * subscribes to the controller's jet pack event and hides the pack. An event that changes the
 * active flag shows or hides the pack. Moves over more than one hex play the long hover intro, and
 * the outro on deactivation. A one-hex move plays a quick hover and hides the pack itself when
 * that animation ends.
 */
using UnityEngine;

public class RBRobotJetPackAnimator : MonoBehaviour
{
    private AnimationHandler2 robotAnimationHandler;
    private RMRobotController robotController;
    private bool isJetPackActive;
    public GameObject jetPack;
    /// <summary>
    /// Set when the pack activates; decides whether deactivation plays the long hover outro.
    /// </summary>
    private bool isLong;

    public void Init(RMRobotController robotController, AnimationHandler2 robotAnimationHandler)
    {
        this.robotAnimationHandler = robotAnimationHandler; 
        this.robotController = robotController; 
        robotController.OnJetPack += OnJetPack;
        isJetPackActive = false;
        jetPack.SetActive(isJetPackActive);
    }

    private void OnJetPack(int hexCount, bool isActive)
    {
        if (isJetPackActive != isActive)
        {
            isJetPackActive = isActive;
            jetPack.SetActive(isJetPackActive);

            if (isActive)
            {
                //Sound						
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.JetPack);
                isLong = hexCount > 1;
                if (isLong)
                {
                    robotAnimationHandler.Play("LongHover_Intro");
                }
                else
                {
                    robotAnimationHandler.Play("QuickHover");
                    robotAnimationHandler.OnAnimationEnd += OnAnimationEnd;
                }
            }
            else if (isLong)
            {
                robotAnimationHandler.Play("LongHover_Outro");
            }
        }

    }

    private void OnAnimationEnd(string animationName)
    {
        // Only the end of the quick hover unsubscribes and clears the flag, so the next activation
        // is not skipped as a repeat.
        if (animationName == "QuickHover")
        {
            robotAnimationHandler.OnAnimationEnd -= OnAnimationEnd;

            isJetPackActive = false;
            jetPack.SetActive(isJetPackActive);
        }
    }
}
