/*
 * Plays Animator states by name and raises OnAnimationEnd once the tracked state on layer 0 is at
 * least 95% through. Play records the short-name hash of the state to wait for, and FixedUpdate
 * compares it with the current state on every physics step. The event is raised again on each step
 * while that condition holds.
 */
using System;
using UnityEngine;

public class AnimationHandler2 : MonoBehaviour
{
	public event Action<string> OnAnimationEnd;

	private int currentAnimationHash;
	private string currentAnimationName;
	
	private Animator _animator;
	public Animator animator 
	{
		get
		{
			if(_animator == null)
			{
				_animator = GetComponent<Animator>();
			}
			return _animator;
		}
	}

	void FixedUpdate ()
	{
		var animatorState = animator.GetCurrentAnimatorStateInfo(0);
		if(animatorState.shortNameHash == currentAnimationHash 
			&& animatorState.normalizedTime >= 0.95f 
			&& OnAnimationEnd != null)
		{
			OnAnimationEnd(currentAnimationName);
		}
	}
	
	public void Play(string animationName)
    {
        Play(animationName, animationName, false);
    }

    public void Play(string animationName, string endAnimationName)
    {
        Play(animationName, endAnimationName, false);
    }

    public void Play(string animationName, bool forceRestart)
    {
        Play(animationName, animationName, forceRestart);
    }

	/// <summary>
	/// endAnimationName can differ from the state being played, so the event can wait for a later
	/// state. forceRestart replays the state from normalized time 0 on layer
	/// RBRobotAnimationLayer.Base.
	/// </summary>
	public void Play(string animationName, string endAnimationName, bool forceRestart)
	{
        if (forceRestart)
        {
            animator.Play(animationName, RBRobotAnimationLayer.Base, 0f);
        }
        else
        {
            animator.Play(animationName);
        }
        currentAnimationName = endAnimationName;
        currentAnimationHash = Animator.StringToHash(endAnimationName);
    }

	public void AnimationEnd(string animationName)
	{

	}
}
