/*
 * Wraps the lock icon's AnimationHandler2 and plays the Visible state on the Stealth layer when
 * stealth is turned off. Layer indices and state names live in two small static holders.
 */
using UnityEngine;

public class RBCircuitSlotLockAnimator : MonoBehaviour
{
	public AnimationHandler2 animationHandler { get; private set; }
	public SpriteRenderer lockIcon;

	public void Init()
	{
		// Must run before SetStealth, which reads animationHandler.
		this.animationHandler = base.GetComponent<AnimationHandler2>();
	}

	public void SetStealth(bool hasStealth)
	{
		if (hasStealth)
		{
		}
		else
		{
			// Activate visible animations
			this.animationHandler.animator.Play(RBCircuitSlotLockName.Visible, RBCircuitSlotLockLayer.Stealth);
		}
	}
}

public class RBCircuitSlotLockLayer
{
	public static int Base = 0;
	public static int Stealth = 1;
}

public class RBCircuitSlotLockName
{
	public static string Visible = "Visible";
	public static string Invisible = "Invisible";
}
