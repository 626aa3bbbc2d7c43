/*
 * In-game map HUD for the robot whose turn it is: health bar, money, name, head portrait, equipped
 * augment icons, activatable augment buttons and pause handling. Init wires the buttons and the
 * global pause message. UpdateRobot must run before the augment handler or the robot button is
 * used, since both read the stored robot and controller. Health and money events are subscribed
 * only for human robots; they drive the labels and the floating numbers taken from a pool.
 * UpdateCurrentRobot and EndTurn switch pause and augment input on and off as turns pass.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

public class RMGameUIView : UIMenu
{
	public TextMeshProUGUI arenaNameLabel;
	public Transform robotAnchor;
	public RMGameUI_Health health;
	public TextMeshProUGUI moneyLabel;
	public TextMeshProUGUI robotNameLabel;
	public RMGameUI_AugmentButtonHolder augmentButtonHolder;
	public RMGameUI_AugmentIconHolder augmentHolder;
	public CustomUI.UIButton robotButton;
	public CustomUI.UIButton robotTagButton;
	public CustomUI.UIButton shopButton;
	public CustomUI.UIButton pauseButton;
	public MapUIEndTurnButton endTurnButton;
	public DefenceBonusUIView defenceBonusUIView;
	public RMGameUI_MapScrollAnimation mapScrollAnimation;

	//--------------------------------------------------------------
	
	public event Action<RRobot> OnRobotClick;
	
	//--------------------------------------------------------------

	private GameObject robotHead;
	
	private RRobot robot;
	private RMRobotController currentRobotController;
	
	/// <summary>
	/// Gate for Escape, the Start button and OnPauseButtonClick; only SetPauseActive changes it.
	/// </summary>
	private bool isPauseActive;
	
	//--------------------------------------------------------------
	
	private RMView mapView;
	
	//--------------------------------------------------------------
	
	private FloatNumber moneyFloatNumber;
	private FloatNumber healthFloatNumber;
	
	//--------------------------------------------------------------
	
	public bool isMouseOverUI;
	private bool hasSentPause;
	
	public void Init(RMView mapView)
	{
		this.mapView = mapView;
		
		shopButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enterShop").ToUpper());
		endTurnButton.button.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_endTurn").ToUpper());

		pauseButton.OnClick += OnPauseButtonClick;
		augmentButtonHolder.OnAugmentButtonClick += HandleOnAugmentButtonClick;
		robotButton.OnClick += HandleOnRobotButtonClick;
		robotTagButton.OnClick += HandleOnRobotButtonClick;

		arenaNameLabel.text = PersistentMonoSingleton<Main>.Instance.currentTournament.RetrieveCurrentArenaName().ToUpper();

		RMapMessageBus.OnGamePause += HandleOnGamePause;

		// EndTurn starts the HUD with pause and augment input off until a human turn turns them
		// on.
		EndTurn();
		
		SetMenuActive(true);
		SetPauseActive(false);
		SetMapScrollAnimationVisible(false);

		// In video capture mode the arena name stays in the layout but is fully transparent.
		if (GameConfig.isVideoCaptureMode)
		{
			arenaNameLabel.alpha = 0;
		}
	}

	/// <summary>
	/// Only the unpause message is acted on. Pause messages, including the one this view
	/// dispatches, are ignored here.
	/// </summary>
	private void HandleOnGamePause(bool paused)
	{
		if (!paused)
		{
			hasSentPause = false;
		}
	}

	private void Update()
	{
		// Escape and the gamepad Start button both go to the pause handler, but only while pause
		// is active; the handler checks the same flag again.
		if (isPauseActive)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnPauseButtonClick();
			}
			if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Start))
			{
				OnPauseButtonClick();
			}
		}
	}
	
	/// <summary>
	/// Removing a handler that was never added does nothing for C# events, so this call also runs
	/// for AI robots whose listeners were skipped.
	/// </summary>
	protected override void DoDestroy()
	{
		if (robot != null)
		{
			RemoveRobotListeners();
		}
		
		pauseButton.OnClick -= OnPauseButtonClick;
        augmentButtonHolder.OnAugmentButtonClick -= HandleOnAugmentButtonClick;
		robotButton.OnClick -= HandleOnRobotButtonClick;
		robotTagButton.OnClick -= HandleOnRobotButtonClick;

		RMapMessageBus.OnGamePause -= HandleOnGamePause;
	}
	
	//--------------------------------------------------------------

	public void UpdateRobot(RMRobotController robotController)
	{
		// The previous robot's listeners come off first, so its later health and money changes no
		// longer update this HUD.
		if (robot != null)
		{
			RemoveRobotListeners();
		}

		if (robotHead != null)
		{
			Destroy(robotHead);
		}

		currentRobotController = robotController;
		robot = currentRobotController.model.user.Robot;

		// Only human robots get listeners. An AI robot's health and money therefore show the
		// values read below, with no floating numbers and no later refresh.
		if (!robotController.model.user.IsAI)
		{
			AddRobotListeners();
		}
		
		health.UpdateHealthValue(robot.Health, robot.maxHealth);
		moneyLabel.text = robot.Money.ToString();
		robotNameLabel.text = robot.RobotName.ToUpper();

		// The previous portrait was destroyed above, so heads do not pile up under robotAnchor
		// across turns.
		robotHead = (GameObject)Instantiate(robot.Character.mapScoreboardPrefab);
		robotHead.transform.SetParent(robotAnchor);
		robotHead.transform.localPosition = Vector3.zero;
		robotHead.transform.localScale = Vector3.one;
		
		endTurnButton.SetEnabled(!robotController.model.user.IsAI);
		
		UpdateAugmentList();
	}
	
	//--------------------------------------------------------------
	
	public void EndTurn()
	{
		SetPauseActive(false);
		augmentButtonHolder.SetButtonListActive(false);
	}

	public void UpdateCurrentRobot(RMRobotModel robot)
	{
		// Pause input and augment buttons both follow whether the current turn belongs to a human.
		SetPauseActive(!robot.user.IsAI);
		augmentButtonHolder.SetButtonListActive(!robot.user.IsAI);
	}

	/// <summary>
	/// Only the flag depends on isActive. The pause button object is hidden and the augment holder
	/// is moved to x = 100 on every call.
	/// </summary>
	public void SetPauseActive(bool isActive)
	{
		isPauseActive = isActive;
		pauseButton.gameObject.SetActive(false);
		augmentButtonHolder.transform.localPosition = augmentButtonHolder.transform.localPosition.SetX(100);
	}

	public void UpdateAugmentList()
	{
		augmentHolder.UpdateAugmentList(robot);
		augmentButtonHolder.UpdateButtonList(robot);
	}

	public void SetMapScrollAnimationVisible(bool isVisible)
	{
		// Capture mode always hides the scroll hint, whatever isVisible says.
		bool isActive = GameConfig.isVideoCaptureMode ? false : isVisible;
		mapScrollAnimation.SetVisible(isActive);
	}
	
	//--------------------------------------------------------------
	
	public void ShowMoneyRiser(int value)
	{
		// If an earlier money number is still showing, the new one waits 0.5 s before appearing;
		// otherwise it appears at once. Several quick changes each wait the same 0.5 s, so those
		// can still appear together.
		if (moneyFloatNumber != null && moneyFloatNumber.isActiveAndEnabled)
		{
			StartCoroutine(WaitToDisplayMoneyValue(value));
		}
		else
		{
			moneyFloatNumber = InstantiateFloatNumber(moneyLabel.transform.position, value);
		}
	}
	
	private IEnumerator WaitToDisplayMoneyValue(int value)
	{
		yield return new WaitForSeconds(0.5f);
		// The field now points at the delayed number, so the next change checks that one instead.
		moneyFloatNumber = InstantiateFloatNumber(moneyLabel.transform.position, value);
	}
	
	//--------------------------------------------------------------
	
	public void ShowHealthRiser(int value)
	{
		if (healthFloatNumber != null && healthFloatNumber.isActiveAndEnabled)
		{
			StartCoroutine(WaitToDisplayHealthValue(value));
		}
		else
		{
			healthFloatNumber = InstantiateFloatNumber(health.transform.position, value);
		}
	}
	
	private IEnumerator WaitToDisplayHealthValue(int value)
	{
		yield return new WaitForSeconds(0.5f);
		healthFloatNumber = InstantiateFloatNumber(health.transform.position, value);
	}

	//--------------------------------------------------------------
	
	private void OnRobotDeltaHealthChange(int value)
	{
		// A zero delta produces no floating number.
		if (value != 0)
		{
			ShowHealthRiser(value);
		}
	}
	
	private void OnRobotDeltaMoneyChange(int value)
	{
		if (value != 0)
		{
			ShowMoneyRiser(value);
		}
	}

	//--------------------------------------------------------------
	
	private void HandleOnRobotChangeHealth(int value)
	{
		// The event value is unused; the bar always re-reads robot.Health and maxHealth.
		health.UpdateHealthValue(robot.Health, robot.maxHealth);
	}
	
	private void HandleOnRobotChangeMoney(int value)
	{
		moneyLabel.text = robot.Money.ToString();
	}

	//--------------------------------------------------------------
	
	private void AddRobotListeners()
	{
		robot.OnDeltaHealthChange += OnRobotDeltaHealthChange;
		robot.OnDeltaMoneyChange += OnRobotDeltaMoneyChange;

		robot.OnChangeHealth += HandleOnRobotChangeHealth;
		robot.OnChangeMoney += HandleOnRobotChangeMoney;
	}
	
	private void RemoveRobotListeners()
	{
		robot.OnDeltaHealthChange -= OnRobotDeltaHealthChange;
		robot.OnDeltaMoneyChange -= OnRobotDeltaMoneyChange;

		robot.OnChangeHealth -= HandleOnRobotChangeHealth;
		robot.OnChangeMoney -= HandleOnRobotChangeMoney;
	}
	
	//--------------------------------------------------------------
	
	private void OnPauseButtonClick()
	{
		if (isPauseActive)
		{
			// Switches the map state machine to the pause state, then broadcasts the pause.
			// HandleOnGamePause ignores that broadcast because it only reacts to unpause.
			mapView.model.stateMachine.ChangeState("RMPauseState");
			
			RMapMessageBus.DispatchOnGamePause(true);
		}
	}
	
	/// <summary>
	/// When the menu is shown or hidden, pause, end-turn and augment buttons follow together,
	/// without checking whether the current robot is AI.
	/// </summary>
	protected override void OnMenuActive(bool isActive)
	{
		SetPauseActive(isActive);
		endTurnButton.SetEnabled(isActive);
		augmentButtonHolder.SetButtonListActive(isActive);
	}
	
	//--------------------------------------------------------------
	
    private FloatNumber InstantiateFloatNumber(Transform parentTransform, Vector3 position)
	{
		// Numbers come from the pool manager's FloatNumber_UI pool. The position is set before
		// reparenting, and SetParent keeps world position by default, so the given position
		// survives the reparent.
		GameObject floatNumber = mapView.model.poolManager.retrievePoolInstance("FloatNumber_UI").gameObject;
		floatNumber.transform.position = position;
		floatNumber.transform.SetParent(parentTransform);
		return floatNumber.GetComponent<FloatNumber>();
	}
	
	public FloatNumber InstantiateFloatNumber(Vector3 position, int value)
	{
		// Uses this HUD's own transform as the parent.
		return InstantiateFloatNumber(transform, position, value);
	}
	
    public FloatNumber InstantiateFloatNumber(Transform parentTransform, Vector3 position, int value)
	{
		FloatNumber floatNumber = InstantiateFloatNumber(parentTransform, position);
		floatNumber.Init(value);
		return floatNumber;
	}
	
    public FloatNumber InstantiateFloatNumberFromWorldPosition(Vector3 worldPosition)
	{
        // Converts a world point to screen space through the game camera. Unlike the overload that
        // takes a value, this one does not call Init on the number.
        Vector3 position = ScreenDimension.WorldToScreenPosition(mapView.gameCamera.cachedCamera, worldPosition);
		return InstantiateFloatNumber(transform, position);
	}

	/// <summary>
	/// Acts on the controller stored by the last UpdateRobot, so that call must come first.
	/// </summary>
	private void HandleOnAugmentButtonClick(AugmentModel augment)
	{
		// Jet pack is matched by id, while balloon, cloaking and whirlwind are matched by
		// category, and any other augment does nothing here.
		if (augment.augmentData.id == AugmentId.JetPack)
		{
			currentRobotController.ActivateJetPack(augment);
		} 
		else if (augment.augmentData.category == AugmentCategory.Balloon)
        { 
            currentRobotController.ActivateBalloon(augment);
        } 
        else if (augment.augmentData.category == AugmentCategory.Cloaking)
        {
        	currentRobotController.ActivateCloaking(augment);
        }
		else if (augment.augmentData.category == AugmentCategory.Whirlwind)
		{
			currentRobotController.ActivateWhirlwind(augment);
		}
	}
	
	private void HandleOnRobotButtonClick()
	{
		if (OnRobotClick != null)
		{
			// Passes the robot from the last UpdateRobot, which is null before the first call.
			OnRobotClick(robot);
		}
	}

	public void ShowDefenceBonus(int value, bool dontAnimate = false)
	{
		defenceBonusUIView.SetBonus(value, dontAnimate);
	}
}
