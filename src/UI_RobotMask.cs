/*
 * Plays named animations and can switch every child sprite, including inactive ones, to a mask
 * material.
 */
using UnityEngine;
using CardGame;

public class UIRobotMask : MonoBehaviour
{
    public Animator animator;
    public Material maskedSpriteMaterial;

    public void Play(string animationName)
    {
        animator.Play(animationName);
    }

    public void SetMaskActive()
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sprites.Length; i++)
        {
            UIRobotMask_DontMask dontMask = sprites[i].GetComponent<UIRobotMask_DontMask>();
            // Sprites that carry UIRobotMask_DontMask keep their own material; that marker class
            // has no members.
            if (dontMask == null)
                sprites[i].sharedMaterial = maskedSpriteMaterial;
        }
    }
}

public class UIRobotMask_DontMask : MonoBehaviour
{

}
