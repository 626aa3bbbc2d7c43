/*
 * Base for robot animators. Init caches the Animator on this object, and the subclasses' play
 * calls need Init to have run first.
 */
using UnityEngine;
public abstract class RRobotAnimator : MonoBehaviour
{
    protected Animator spriteAnimator;
    public abstract void Speak();
    public abstract void EndSpeak();

    public void Init()
    {
        spriteAnimator = GetComponent<Animator>();
    }
}
