/*
 * End-turn button whose glow and animation show when the turn is ready to end. The glow image
 * follows the input mode, the extended one for gamepad and the standard one otherwise, and stays
 * standard in video capture mode. The ready glow only appears while the button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class MapUIEndTurnButton : MonoBehaviour 
{
	public UIButton button;
	public GameObject glow;
	public Image StandardGlow;
	public Image ExtendedGlow;
	public Animator animator;

	private bool isReady;

	void Awake() {
		SetEnabled(true);
		SetReady(false);
		UpdateGlows();
		// Removing the handler before adding it leaves exactly one subscription even if this one
		// was already attached.
		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChange;
		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleInputMethodChange;

		if (GameConfig.isVideoCaptureMode) {
			StandardGlow.enabled = true;
			ExtendedGlow.enabled = false;
		}
	}
	
	void OnDestroy() {
		// Guards against the singleton being absent during teardown.
		if (PersistentMonoSingleton<UIInputManager>.Instance != null) {
			PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChange;
		}
	}
	
	void HandleInputMethodChange(InputMode inputMode)
	{
		if (!GameConfig.isVideoCaptureMode) {
			UpdateGlows();
		}
	}
	
	void UpdateGlows()
	{
		bool isGamepad = PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode;
		StandardGlow.enabled = !isGamepad;
		ExtendedGlow.enabled = isGamepad;
	}
	
	public void SetReady(bool isReady)
	{
		this.isReady = isReady;
		SetGlow(isReady);
	}

	void SetGlow(bool shouldShow)
	{
        // Without an animator, neither the animation state nor the glow object changes.
        if (animator != null)
        {
            if (!shouldShow)
                animator.Play("Idle");
            else
                animator.Play("Ready");

            glow.SetActive(shouldShow);
        }
	}

	public void SetEnabled(bool isEnabled)
	{
		button.SetButtonActive(isEnabled);
		// isReady is kept, so disabling hides the glow without clearing readiness. Re-enabling a
		// ready button shows the glow again.
		SetGlow(isEnabled && isReady);
	}
}
