/*
 * Robot HUD that passes Init, model changes and game model changes on to the health, circuit,
 * boost slot, lock icon and augment sub-views. In online play it also shows the controller's user
 * name.
 */
using System;
using TMPro;
using UnityEngine;

public class RBRobotUI : RBMVCView<RBRobot>
{
	public RBHealthRenderer healthRenderer;

	public RBCircuitView circuitView;

	public RBBoostSlotView boostSlot;

	public RBRobotAugmentHolder augmentHolder;

	public RBLockIconRenderer lockIconRenderer;

	public TextMeshPro username;

	private string tempName;

	public override void Init()
	{
		base.Init();
		healthRenderer.Init();
		lockIconRenderer.Init();
		circuitView.Init();
		boostSlot.Init();
	}

	public override void ChangeModel(RBRobot newModel)
	{
		base.ChangeModel(newModel);
		healthRenderer.ChangeModel(newModel);
		circuitView.ChangeModel(newModel);
		lockIconRenderer.ChangeModel(newModel);
		// Offline, or with no model, the name is cleared. tempName keeps the raw name so that Loop
		// can compare against it.
		if (PersistentMonoSingleton<Main>.Instance.isOnline && newModel != null)
		{
			tempName = newModel.Controller.user.Name;
			username.text = newModel.Controller.user.Name.ToUpper();
		}
		else
		{
			username.text = string.Empty;
		}
		// The boost slot receives the robot's boostSlot model. On a null model, the boost slot and
		// augments are left unchanged.
		if (newModel != null)
		{
			boostSlot.ChangeModel(newModel.boostSlot);
			augmentHolder.Init(model);
		}
	}

	public override void Loop()
	{
		// While online, this polls every frame and rebuilds the upper-case text only when the name
		// has changed. It needs a non-null model.
		if (PersistentMonoSingleton<Main>.Instance.isOnline && model.Controller.user.Name != tempName)
		{
			tempName = model.Controller.user.Name;
			username.text = tempName.ToUpper();
		}
		base.Loop();
	}

	public override void ChangeGameModel(RBModel newModel)
	{
		base.ChangeGameModel(newModel);
		// This passes on the gameModel that base.ChangeGameModel has just stored.
		healthRenderer.ChangeGameModel(gameModel);
		lockIconRenderer.ChangeGameModel(gameModel);
		circuitView.ChangeGameModel(gameModel);
		boostSlot.ChangeGameModel(gameModel);
	}

	public void SetCircuitLayout(bool isOnLeft)
	{
		circuitView.SetCircuitLayout(isOnLeft);
	}
}
