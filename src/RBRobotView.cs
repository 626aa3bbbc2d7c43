/*
 * Robot body view that drives its RBBattleRobotRenderer each loop and blinks a graphic on a timer.
 * The timer walks through blinkPattern, toggles the graphic each time it runs out, and draws each
 * wait within 20% of its entry. Screenshot mode pauses the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RBRobotView : RBMVCView<RBRobot>
{
	public RBBattleRobotRenderer robotRenderer { get; private set; }

	public GameObject blinkGraphic;

	public List<float> blinkPattern = new List<float>
	{
		1.5f,
		0.25f
	};

	private int blinkPatternIndex;

	private float currentBlinkTime;

	private const float blinkRandomisation = 0.2f;

	public override void Init()
	{
		// Blinking starts switched off at pattern index 0. blinkPattern must hold at least one
		// entry, since SetBlinkTime indexes into it.
		robotRenderer = GetComponentInChildren<RBBattleRobotRenderer>();
		robotRenderer.Init();
		blinkPatternIndex = 0;
		SetBlink();
		SetBlinkTime();
		base.Init();
	}

	public override void Loop()
	{
		robotRenderer.Loop();
		base.Loop();
		// With the default pattern 1.5 and 0.25: wait 1.2 to 1.8 s, toggle on, wait 0.2 to 0.3 s,
		// toggle off, then wrap back to index 0.
		if (!GameConfig.isScreenShotMode && currentBlinkTime > 0f)
		{
			currentBlinkTime -= Time.deltaTime;
			if (currentBlinkTime <= 0f)
			{
				ToggleBlink();
				blinkPatternIndex++;
				if (blinkPatternIndex >= blinkPattern.Count)
				{
					blinkPatternIndex = 0;
				}
				SetBlinkTime();
			}
		}
	}

	private void SetBlinkTime()
	{
		currentBlinkTime = blinkPattern[blinkPatternIndex];
		// Random.Range on floats picks a value between 0.8 and 1.2 times the pattern entry.
		currentBlinkTime = UnityEngine.Random.Range(currentBlinkTime * 0.8f, currentBlinkTime * 1.2f);
	}

	public override void ChangeModel(RBRobot model)
	{
		robotRenderer.ChangeModel(model);
		base.ChangeModel(model);
		if (model != null)
		{
			// Exposes this view's transform through the model.
			model.viewTransform = base.transform;
		}
	}

	public override void ChangeGameModel(RBModel newModel)
	{
		robotRenderer.ChangeGameModel(newModel);
		base.ChangeGameModel(newModel);
	}

	public void SetBlink(bool flag = false)
	{
		if (blinkGraphic != null)
		{
			blinkGraphic.SetActive(flag);
		}
	}

	public void ToggleBlink()
	{
		if (blinkGraphic != null)
		{
			blinkGraphic.SetActive(!blinkGraphic.activeSelf);
		}
	}
}
