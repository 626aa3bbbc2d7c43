/*
 * On Awake, replays the Animator's current layer-0 state starting at NormalizedOffset (0 to 1 of
 * the clip); skipped when there is no Animator.
 */
using UnityEngine;

public class AnimatonOffset : MonoBehaviour
{
	[Range(0f, 1f)]
	public float NormalizedOffset = 0f;
	
	void Awake()
	{
		Animator animator = GetComponent<Animator>();
		
		if (animator != null)
		{
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			animator.Play(state.fullPathHash, 0, NormalizedOffset);
		}
	}
}
