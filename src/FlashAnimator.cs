/*
 * Plays the Animator state named Release when Release is called, using the Animator fetched in
 * Start.
 */
using UnityEngine;

public class FlashAnimator : MonoBehaviour
{
	private Animator animator;
	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();
	}

		public void Release()
		{
			animator.Play("Release");
		}
}
