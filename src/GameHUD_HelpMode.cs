/*
 * A help-mode toggle for the battle HUD. Its button switches the scene's state machine between the
 * help-mode and play states and swaps the button's sprite and label. The help panel shown follows
 * the current input method. Init must run before use, because it stores the scene and subscribes
 * to input changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class GameHUD_HelpMode : MonoBehaviour {
	public GameObject titleHolder;
	public GameObject mouse;
	public GameObject gamepad;

	public Text mouseHelpMessageLabel;
	public Text gamepadHelpMessageLabel;

	public UIPadButton helpModeButton;

	private Boolean isOn = false;
	private RBScene scene;

	public Sprite onSprite;
	public Sprite offSprite;

	public Boolean isTitleVisible = false;

	public void Init(RBScene scene) {
		this.scene = scene;
		SetOff();
		helpModeButton.gameObject.SetActive(!Main.Instance.useTutorial);
		helpModeButton.OnClick += HandleOnHelpModeButtonClick;
		HandleOnInputMethodChange(UIInputManager.Instance.currentInputMode);
		UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
		UIInputManager.Instance.OnInputMethodChange += HandleOnInputMethodChange;
		if (GameConfig.isVideoCaptureMode) {
			helpModeButton.enabled = false;
		}
	}

	/// <summary>
	/// While the title is shown, the object's own active state is left alone and only the title is
	/// enabled, so hiding the HUD does not hide help mode.
	/// </summary>
	public void SetVisible(Boolean isVisible) {
		if (isTitleVisible == false) {
			this.gameObject.SetActive(isVisible);
		} else {
			titleHolder.SetActive(isTitleVisible);
		}
	}

	#region Unity methods

	void OnDestroy() {
		if (UIInputManager.Instance != null) {
			UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
		}
	}

	#endregion

	private void HandleOnHelpModeButtonClick() {
		isOn = !isOn;
		if (isOn) {
			SetOn();
			scene.model.StateMachine.ChangeState("RBHelpModeState");
		} else {
			SetOff();
			scene.model.StateMachine.ChangeState("RBPlayState");
		}
	}

	/// <summary>
	/// SetOn and SetOff also write isOn, so calling them from outside keeps the next click's toggle
	/// in step.
	/// </summary>
	public void SetOn() {
		isOn = true;
		isTitleVisible = true;
		helpModeButton.button.image.sprite = onSprite;
		helpModeButton.SetText(LocalizedTextDatabase.Instance.Get("rb_turn_help_off").ToUpper());
		titleHolder.SetActive(true);
	}

	public void SetOff() {
		isOn = false;
		isTitleVisible = false;
		helpModeButton.button.image.sprite = offSprite;
		helpModeButton.SetText(LocalizedTextDatabase.Instance.Get("rb_turn_help_on").ToUpper());
		titleHolder.SetActive(false);
	}

	private void SetHelpMessage() {
		mouseHelpMessageLabel.text = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_help_message").ToUpper();
		gamepadHelpMessageLabel.text = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_help_message").ToUpper();
	}

	/// <summary>
	/// Both panels get their text, then only the panel that matches the input mode stays active.
	/// </summary>
	private void HandleOnInputMethodChange(InputMode inputMode) {
		SetHelpMessage();
		mouse.SetActive(!UIInputManager.Instance.IsGamepadInputMode);
		gamepad.SetActive(UIInputManager.Instance.IsGamepadInputMode);
	}
}
