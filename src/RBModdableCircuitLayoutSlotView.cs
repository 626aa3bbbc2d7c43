/*
 * Adds mod effects to a circuit slot. Hack, swap and glitch each store the incoming fuel value,
 * play their intro animations, and after one second write that value into the slotted fuel card
 * and tell the model the effect ended. Lock plays lock or unlock animations and calls EndLock
 * either after a one-second wait or when the unlock Outro finishes. Rewire shows a two-second
 * effect. Stealth and semi-transparency events toggle the stealth overlay, the renderer and the
 * lock icon.
 */
using System.Collections;
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public abstract class RBModdableCircuitLayoutSlotView : RBCircuitLayoutSlotView
{
	public SlotStealthView stealth;

	public GameObject shortCircuitEmitter;

	public AnimationHandler2 hackAnimator;
	public AnimationHandler2 glitchAnimator;
	public AnimationHandler2 swapAnimator;
	public RBCircuitSlotLockAnimator lockAnimator;
	private bool lockIsSemiTransparent;
	public AnimationHandler2 modAnimator;
	public AnimationHandler2 rewireAnimator;
	public List<Transform> modIconList;

	private int hackValue;
	private int swapValue;
	private int glitchValue;

	/// <summary>
	/// Calls base.Awake first so robotSlotView and the fill renderer are set up before the mod
	/// setup.
	/// </summary>
	private void Awake()
	{
		base.Awake();
		// Lock and rewire effects start hidden and the stealth overlay off; Init fills
		// lockAnimator.animationHandler, which OnLock needs.
		this.lockAnimator.gameObject.SetActive(false);
		this.rewireAnimator.gameObject.SetActive(false);
		this.stealth.SetActive(false, true);
		this.lockAnimator.Init();

		// Appended on every Awake, after any entries already assigned to modIconList.
		this.modIconList.Add(hackAnimator.transform);
		this.modIconList.Add(glitchAnimator.transform);
		this.modIconList.Add(swapAnimator.transform);
		this.modIconList.Add(lockAnimator.transform);

	}

	protected override void SubscribeToModel()
	{
		base.SubscribeToModel();
		this.model.OnHack += this.OnHack;
		this.model.OnGlitch += this.OnGlitch;
		this.model.OnSwap += this.OnSwap;
		this.model.OnLock += this.OnLock;
		this.model.OnRewire += this.OnRewire;
		this.model.OnSetLocksVisible += this.OnSetLocksVisible;
		this.model.OnSetStealthSlotVisible += this.OnSetStealthActive;
		this.model.OnSetLockSemiTransparent += this.HandleOnSetLockSemiTransparent;
		this.model.OnSetSlotSemiTransparent += this.HandleOnSetSlotSemiTransparent;
		// Short-circuit state is read once at bind time; no event here updates it later.
		this.shortCircuitEmitter.SetActive(this.model.HasShortCircuit);
	}

	private void OnSetStealthActive(bool isActive)
	{
		// While stealth is active the overlay shows its empty or filled variant and the normal
		// renderer is hidden.
		this.stealth.SetActive(isActive, this.model.IsEmpty);
		this.renderer.gameObject.SetActive(!isActive);
	}

	protected override void UnsubscribeFromModel()
	{
		base.UnsubscribeFromModel();
		this.model.OnHack -= this.OnHack;
		this.model.OnGlitch -= this.OnGlitch;
		this.model.OnSwap -= this.OnSwap;
		this.model.OnLock -= this.OnLock;
		this.model.OnRewire -= this.OnRewire;
		this.model.OnSetLocksVisible -= this.OnSetLocksVisible;
		this.model.OnSetLockSemiTransparent -= this.HandleOnSetLockSemiTransparent;
		this.model.OnSetSlotSemiTransparent -= this.HandleOnSetSlotSemiTransparent;
		this.model.OnSetStealthSlotVisible -= this.OnSetStealthActive;
	}

	private void OnHack(int hackValue)
	{
		// Stored for EndHack; a second hack before the first ends overwrites the value that both
		// coroutines will write.
		this.hackValue = hackValue;
		this.modAnimator.Play("HackIntro");
		this.hackAnimator.Play("Intro");
		// Ends after a fixed one second, independent of the animation's length.
		StartCoroutine(this.HackAnimationCoroutine());
	}

	private IEnumerator HackAnimationCoroutine()
	{
		yield return new WaitForSeconds(1f);
		this.EndHack();
	}

	private void OnHackAnimationEnd(string animationName)
	{
		// Only an Outro end counts; the handler then removes itself, so it fires once per
		// subscription.
		if (animationName == "Outro")
		{
			this.EndHack();
			this.hackAnimator.OnAnimationEnd -= this.OnHackAnimationEnd;
		}
	}

	private void EndHack()
	{
		// Requires the slotted object to be an RBFuelActionCard; its fuel value is written before
		// model.EndHack runs.
		RBFuelActionCard actionCard = (RBFuelActionCard)this.model.SlottedObject;
		actionCard.FuelCard.FuelValue = this.hackValue;
		this.model.EndHack();
	}

	private void OnSwap(int swapValue)
	{
		// Same flow as hack: value stored, intros played, and EndSwap after one second.
		this.swapValue = swapValue;
		this.modAnimator.Play("SwapIntro");
		this.swapAnimator.Play("Intro");
		StartCoroutine(this.SwapAnimationCoroutine());
	}

	private IEnumerator SwapAnimationCoroutine()
	{
		yield return new WaitForSeconds(1f);
		this.EndSwap();
	}

	private void OnSwapAnimationEnd(string animationName)
	{
		if (animationName == "Outro")
		{
			this.EndSwap();
			this.swapAnimator.OnAnimationEnd -= this.OnSwapAnimationEnd;
		}
	}

	private void EndSwap()
	{
		RBFuelActionCard actionCard = (RBFuelActionCard)this.model.SlottedObject;
		actionCard.FuelCard.FuelValue = this.swapValue;
		this.model.EndSwap();
	}

	private void OnGlitch(int glitchValue)
	{
		// Same flow as hack: value stored, intros played, and EndGlitch after one second.
		this.glitchValue = glitchValue;
		this.modAnimator.Play("GlitchIntro");
		this.glitchAnimator.Play("Intro");
		StartCoroutine(this.GlitchAnimationCoroutine());
	}

	private IEnumerator GlitchAnimationCoroutine()
	{
		yield return new WaitForSeconds(1f);
		this.EndGlitch();
	}

	private void OnGlitchAnimationEnd(string animationName)
	{
		if (animationName == "Outro")
		{
			this.EndGlitch();
			this.glitchAnimator.OnAnimationEnd -= this.OnGlitchAnimationEnd;
		}
	}

	private void EndGlitch()
	{
		RBFuelActionCard actionCard = (RBFuelActionCard)this.model.SlottedObject;
		actionCard.FuelCard.FuelValue = this.glitchValue;
		this.model.EndGlitch();
	}

	private void OnLock(bool isBeingLocked, bool showLock)
	{
		// Every lock event first plays the lock's visible state.
		this.lockAnimator.SetStealth(false);
		if (isBeingLocked)
		{
			// Locking without display ends at once; with display, the icon appears and EndLock
			// follows after one second.
			if (!showLock)
			{
				this.EndLock();
			}
			else
			{
				this.lockAnimator.gameObject.SetActive(true);
				this.lockAnimator.animationHandler.Play("Intro");
				StartCoroutine(this.LockAnimationCoroutine());
			}
		}
		else
		{
			this.lockAnimator.gameObject.SetActive(true);
			// Unlocking waits for Outro through OnLockAnimationEnd; if the model still reports
			// locked, Intro_Break is passed ahead of Outro.
			this.lockAnimator.animationHandler.OnAnimationEnd += this.OnLockAnimationEnd;
			if (this.model.isLocked)
			{
				this.lockAnimator.animationHandler.Play("Intro_Break", "Outro");
			}
			else
			{
				this.lockAnimator.animationHandler.Play("Outro");
			}
		}
	}

	private IEnumerator LockAnimationCoroutine()
	{
		// Wait until the lock animation completes
		yield return new WaitForSeconds(1f);
		this.EndLock();
	}

	private void OnLockAnimationEnd(string animationName)
	{
		if (animationName == "Outro")
		{
			// After unlocking, the icon is hidden and its stealth state reapplied from the last
			// semi-transparent setting.
			this.EndLock();
			this.lockAnimator.animationHandler.OnAnimationEnd -= this.OnLockAnimationEnd;
			this.lockAnimator.gameObject.SetActive(false);
			this.lockAnimator.SetStealth(this.lockIsSemiTransparent);
		}
	}

	private void EndLock()
	{
		this.model.EndLock();
	}

	private void OnSetLocksVisible(bool isVisible)
	{
		// The lock icon shows only when the model is locked and locks are visible.
		bool shouldSbowLock =  this.model.isLocked && isVisible;
		this.lockAnimator.gameObject.SetActive(shouldSbowLock);
	}

	// Handle Events
	private void HandleOnSetLockSemiTransparent(bool isSemiTransparent)
	{
		this.lockAnimator.SetStealth(isSemiTransparent);
		// Remembered so OnLockAnimationEnd can reapply it after an unlock.
		this.lockIsSemiTransparent = isSemiTransparent;
	}

	private void HandleOnSetSlotSemiTransparent(bool isSemiTransparent)
	{
		this.renderer.SetStealth(isSemiTransparent);
	}

	private void OnRewire()
	{
		// Play vfx
		this.rewireAnimator.gameObject.SetActive(true);
		this.rewireAnimator.Play("Intro");
		StartCoroutine(this.RewireAnimationCoroutine());
	}

	private IEnumerator RewireAnimationCoroutine()
	{
		// Rewire reports nothing back to the model; the effect object is just hidden after two
		// seconds.
		yield return new WaitForSeconds(2f);
		this.rewireAnimator.gameObject.SetActive(false);
	}
}
