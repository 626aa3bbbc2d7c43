/*
 * Debug panel for the map scene that lets the current robot's money, health and map energy be
 * stepped up or down, and lets augments be granted to it. Init wires the six buttons and builds
 * the augment list. Show must then be called with a robot controller before any button is pressed,
 * because every handler and UpdateLabels dereference the stored controller. Show hides the map
 * mouse cursor and Hide restores it, so the two are meant to be called in pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSceneDebugUIView : UIMenu
{
	public Text moneyLabel;
	public Text healthLabel;
	public Text energyLabel;
	
	public CustomUI.UIButton addMoneyButton;
	public CustomUI.UIButton removeMoneyButton;
	public CustomUI.UIButton addHealthButton;
	public CustomUI.UIButton removeHealthButton;
	public CustomUI.UIButton addEnergyButton;
	public CustomUI.UIButton removeEnergyButton;
	
	public MapSceneDebugUI_AugmentList augmentList;
	
	//--------------------------------------------------------------
	
	private RMRobotController robotController;	
	
	//--------------------------------------------------------------
	
	public RMView view { get; private set; }
	
	/// <summary>
	/// Each call adds one more subscription to every button, so calling Init a second time makes
	/// each click apply twice.
	/// </summary>
	public void Init(RMView view)
	{
		this.view = view;
		
		addMoneyButton.OnClick += OnAddMoneyButtonClick;
		removeMoneyButton.OnClick += OnRemoveMoneyButtonClick;
		addHealthButton.OnClick += OnAddHealthButtonClick;
		removeHealthButton.OnClick += OnRemoveHealthButtonClick;
		addEnergyButton.OnClick += OnAddEnergyButtonClick;
		removeEnergyButton.OnClick += OnRemoveEnergyButtonClick;
		
		// The augment list reads debugUI.view while it builds, so view must be assigned before
		// this call.
		augmentList.Init(this);
	}
	
	public void Show(RMRobotController robotController)
	{
		this.robotController = robotController;		
		
		UpdateLabels();
		
		// The augment list only stores this robot. Its buttons grant augments to whichever robot
		// was passed most recently.
		augmentList.UpdateRobot(robotController.model.user.Robot);
		
		view.model.mouseCursor.SetCursorActive(false);
		
		gameObject.SetActive(true);
	}
	
	//--------------------------------------------------------------
	
	public void Hide()
	{
		view.model.mouseCursor.SetCursorActive(true);
		
		gameObject.SetActive(false);
	}
	
	//--------------------------------------------------------------
	
	private void OnAddMoneyButtonClick()
	{
		// Each click shifts Money by 1000, with no bound checked in this class; for example, 500
		// becomes 1500.
		robotController.model.user.Robot.Money += 1000;
		
		UpdateLabels();
	}
	
	private void OnRemoveMoneyButtonClick()
	{
		robotController.model.user.Robot.Money -= 1000;
		
		UpdateLabels();
	}
	
	private void OnAddHealthButtonClick()
	{
		robotController.model.user.Robot.Health += 1;
		
		UpdateLabels();
	}
	
	private void OnRemoveHealthButtonClick()
	{
		robotController.model.user.Robot.Health -= 1;
		
		UpdateLabels();
	}

	private void OnAddEnergyButtonClick()
	{
		robotController.model.user.Robot.currentMapEnergy += 1;
		// After any energy change the controller rebuilds its reachable hex list, so the movement
		// options follow the new value.
		robotController.RecalculateMoveHexList();

		UpdateLabels();
	}
	
	private void OnRemoveEnergyButtonClick()
	{
		robotController.model.user.Robot.currentMapEnergy -= 1;
		robotController.RecalculateMoveHexList();

		UpdateLabels();
	}
	
	//--------------------------------------------------------------
	
	private void UpdateLabels()
	{
		moneyLabel.text = "MONEY: " + robotController.model.user.Robot.Money.ToString();
		
		healthLabel.text = "HEALTH: " + robotController.model.user.Robot.Health.ToString();
		
		// Energy is read from the controller's model, not from the robot's currentMapEnergy field
		// that the energy buttons change.
		energyLabel.text = "ENERGY: " + robotController.model.Energy.ToString();
	}
	
	//--------------------------------------------------------------
}
