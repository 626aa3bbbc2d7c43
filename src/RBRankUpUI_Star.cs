/*
 * Switches a star between lit and unlit by playing a named animation state: Activate or Deactivate
 * when the change should animate, Active or Inactive to jump straight to the end state.
 */
using UnityEngine;

public class RBRankUpUI_Star : MonoBehaviour {

    public GameObject active;
    public GameObject inactive;

    public AnimationHandler2 animationHandler;

    public void SetStarActive(bool isActive, bool playAnimation)
    {
        if (isActive)
        {
            if(playAnimation)
            {
                animationHandler.Play("Activate");
            }
            else
            {
                animationHandler.Play("Active");
            }
        }
        else
        {
            if(playAnimation)
            {
                animationHandler.Play("Deactivate");
            }
            else
            {
                animationHandler.Play("Inactive");
            }
        }
    }
}
