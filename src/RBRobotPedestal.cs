/*
 * Drives a robot pedestal's Animator: it plays AttackReady while the model reports that the robot
 * can attack and Idle otherwise, and SetAsTarget toggles the IsTarget flag. The outline renderer
 * is found lazily.
 */
using CardGame;
using UnityEngine;

public class RBRobotPedestal : RBMVCView<RBRobot>, IContainsOutline
{
	private Animator animator;

	public SpriteRenderer spriteRenderer;

	private bool canAttack;

	private OutlineRenderer outlineRenderer;

	public OutlineRenderer OutlineRenderer
	{
		get
		{
			// The lookup repeats while the field is null. Init runs only on a renderer found here,
			// not on one assigned through the setter.
			if (outlineRenderer == null)
			{
				outlineRenderer = GetComponentInChildren<OutlineRenderer>();
				if (outlineRenderer != null)
				{
					outlineRenderer.Init();
				}
			}
			return outlineRenderer;
		}
		set
		{
			outlineRenderer = value;
		}
	}

	public override void Init()
	{
		animator = GetComponent<Animator>();
		canAttack = false;
		animator.SetBool("IsActive", canAttack);
		animator.Play("Idle");
		model.onCanAttackChange += onCanAttackChange;
	}

	private void onCanAttackChange(bool canAttack)
	{
		// A repeated report of the same value is ignored, so the animation state already playing
		// is not restarted.
		if (this.canAttack != canAttack)
		{
			this.canAttack = canAttack;
			animator.SetBool("IsActive", canAttack);
			if (canAttack)
			{
				animator.Play("AttackReady");
			}
			else
			{
				animator.Play("Idle");
			}
		}
	}

	public void SetAsTarget(bool isTarget)
	{
		animator.SetBool("IsTarget", isTarget);
		animator.Play("Idle");
	}
}
