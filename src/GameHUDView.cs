/*
 * Battle HUD that shows the pause, flee and taunt buttons and the help-mode panel for the robot
 * whose turn it is. Init wires it to the scene, to input-mode changes and to game-pause events.
 * UpdateTurn shows it when the turn's controller allows pausing, and EndTurn hides it. Showing or
 * hiding goes through OnMenuActive, which reapplies button visibility and keeps the click handlers
 * subscribed only while the HUD is visible. The handlers move the scene's state machine to the
 * pause, flee or taunt state.
 */
using UnityEngine;
using System;

using CustomUI;

public class GameHUDView : UIMenu {

	public Action OnPauseButtonClick;

	public UIButton pauseButton;
	public FleeButton fleeButton;
	public UIButton tauntButton;

	public GameHUD_HelpMode helpMode;

	private Boolean isPauseActive = false;
	private RBScene scene;
	private RBRobot currentRobot;

	private bool hasSentPause = false;

	public Boolean showFleeButton { get; private set; }

	public Boolean showPauseButton { get; private set; }

	public Boolean showTauntButton {get; private set; }

	/// <summary>
	/// Handlers are removed before being added, so calling Init again does not register them twice.
	/// The menu ends inactive until UpdateTurn shows it.
	/// </summary>
	public void Init(RBScene scene) {
		this.scene = scene;
		SetMenuActive(true);
		showPauseButton = false;
		helpMode.Init(scene);
		HandleOnInputMethodChange(UIInputManager.Instance.currentInputMode);
		UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
		RBMessageBus.OnGamePause -= HandleOnGamePause;
		UIInputManager.Instance.OnInputMethodChange += HandleOnInputMethodChange;
		RBMessageBus.OnGamePause += HandleOnGamePause;
		SetMenuActive(false);
	}

	private void HandleOnGamePause(bool paused) {
		if (paused == false) {
			hasSentPause = false;
		}
	}

	protected override void DoDestroy() {
		if (UIInputManager.Instance != null) {
			UIInputManager.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
		}
		RBMessageBus.OnGamePause -= HandleOnGamePause;
	}

	/// <summary>
	/// Escape or the current robot's Start button opens pause, but the Start button does not while
	/// that robot's View control is held.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ClickPauseButton();
		}

		if (currentRobot != null && currentRobot.inputController != null &&
				currentRobot.inputController.GetButtonDown(InputController.ButtonName.Start) &&
				!currentRobot.inputController.RetrieveInputDevice().GetControl(InControl.InputControlType.View).IsPressed) {
			ClickPauseButton();
		}
	}

	public void UpdateTurn(RBRobot robot) {
		currentRobot = robot;
		UpdateFleeButton(robot);
		SetMenuActive(robot.Controller.HasPauseActive);
	}

	public void EndTurn() {
		SetMenuActive(false);
	}

	/// <summary>
	/// The button is enabled only if the robot can pay and the opponent still has health. With 100
	/// money and a price of 150, the button shows but is disabled.
	/// </summary>
	private void UpdateFleeButton(RBRobot robot) {
		Int32 fleePrice = robot.robot.FleePrice;
		Boolean opponentIsAlive = robot.RetrieveOpponent().robot.Health > 0;
		fleeButton.SetPrice(fleePrice);
		fleeButton.SetButtonActive(robot.robot.Money >= fleePrice && opponentIsAlive);
	}

	/// <summary>
	/// Button visibility follows isActive alone, but isPauseActive also needs both robots alive.
	/// Pausing stops working once either robot's health reaches 0.
	/// </summary>
	private void SetPauseActive(Boolean isActive) {
		Boolean isBattleActive = true;

		if (currentRobot != null) {
			Boolean isOpponentAlive = currentRobot.RetrieveOpponent().robot.Health > 0;
			Boolean isMyRobotAlive = currentRobot.robot.Health > 0;
			isBattleActive = isMyRobotAlive && isOpponentAlive;
		}

		isPauseActive = isActive && isBattleActive;
		helpMode.SetVisible(isActive);
		fleeButton.gameObject.SetActive(showFleeButton && isActive);
		pauseButton.gameObject.SetActive(showPauseButton && isActive);
		Boolean isTauntButtonVisible = isActive && showTauntButton;
		tauntButton.gameObject.SetActive(isTauntButtonVisible);
		if (isActive && showFleeButton && currentRobot != null) {
			UpdateFleeButton(currentRobot);
		}
	}

	/// <summary>
	/// The state change needs both isPauseActive and an active pause button, while
	/// OnPauseButtonClick fires on every press.
	/// </summary>
	private void ClickPauseButton() {
		if (isPauseActive && pauseButton.isActive) {
			scene.model.StateMachine.ChangeState("RBPauseState");
			RBMessageBus.DispatchOnGamePause(true);
		}
		if (OnPauseButtonClick != null) {
			OnPauseButtonClick();
		}
	}

	private void OnTauntButtonClick() {
		if (UIInputManager.Instance.IsGamepadInputMode && UIInputManager.Instance.inputController.RetrieveInputDevice() != currentRobot.inputController.RetrieveInputDevice()) {
			// prevent non-latest player from using this button in gamepad input
			return;
		}
		scene.model.StateMachine.ChangeState("RBTauntState");
		RBMessageBus.DispatchOnGamePause(true);
	}

	private void OnFleeButtonClick() {
		scene.model.StateMachine.ChangeState("RBFleeState");
	}

	protected override void OnMenuActive(Boolean isActive) {
		SetPauseActive(isActive);
		if (isActive) {
			pauseButton.OnClick -= ClickPauseButton;
			fleeButton.OnClick -= OnFleeButtonClick;
			tauntButton.OnClick -= OnTauntButtonClick;
			pauseButton.OnClick += ClickPauseButton;
			fleeButton.OnClick += OnFleeButtonClick;
			tauntButton.OnClick += OnTauntButtonClick;
		} else {
			pauseButton.OnClick -= ClickPauseButton;
			fleeButton.OnClick -= OnFleeButtonClick;
			tauntButton.OnClick -= OnTauntButtonClick;
		}
	}

	/// <summary>
	/// Flee is hidden in tutorial, multiplayer and quick battles. Taunt is hidden in the tutorial
	/// and in tournaments under gamepad input.
	/// </summary>
	private void HandleOnInputMethodChange(InputMode inputMode) {
		showFleeButton = !Main.Instance.useTutorial && !Main.Instance.isMultiplayer && !Main.Instance.IsQuickBattle;
		showTauntButton = !Main.Instance.useTutorial && !(UIInputManager.Instance.IsGamepadInputMode && Main.Instance.isTournament);
		SetPauseActive(this.isActive);
	}
}
