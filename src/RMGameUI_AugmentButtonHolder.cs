/*
 * Holds the HUD's activatable augment buttons for the current robot and lets a gamepad move a
 * cursor among them. UpdateButtonList rebuilds one button per equipped augment that has to be
 * activated, lays them out left to right and places the LB and RB hints beyond the ends.
 * activeButtonList is the subset currently enabled; the cursor, selection and IsAvailable all use
 * it. After SetMenuActive(true), Update wraps the cursor with LB and RB, presses the selected
 * button with Action1 and raises OnEnd on any direction or Action2. Button clicks are forwarded as
 * OnEnd, then OnAugmentButtonClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RMGameUI_AugmentButtonHolder : MonoBehaviour
{
	public CustomUI.UIButton augmentButtonPrefab;
	public Transform buttonHandler;

	public Transform gamePadCursor;
	public Transform lbImage;
	public Transform rbImage;
	
	//--------------------------------------------------------------
	
	public event Action OnEnd;
	public event Action<AugmentModel> OnAugmentButtonClick;

	//--------------------------------------------------------------
	
	private int currentButtonIndex;

	/// <summary>
	/// True while gamepad navigation is on; while false the cursor is hidden and index changes are
	/// ignored.
	/// </summary>
	private bool isActive = false;

	//--------------------------------------------------------------

	private List<RMGameUI_AugmentButton> activeButtonList = new List<RMGameUI_AugmentButton>();
	private List<RMGameUI_AugmentButton> buttonList = new List<RMGameUI_AugmentButton>();
	
	//--------------------------------------------------------------

	public void UpdateButtonList(RRobot robot)
	{
		// Old buttons are unsubscribed and destroyed first, so a robot change leaves no stale
		// buttons or handlers.
		RemoveButtonList();

		for (int i = 0; i < robot.augmentManager.equippedAugmentList.Count; i++)
		{
			AugmentModel augment = robot.augmentManager.equippedAugmentList[i];
			if (augment.augmentData.hasToBeActivated)
			{
				RMGameUI_AugmentButton button = Instantiate(augmentButtonPrefab).GetComponent<RMGameUI_AugmentButton>();
				button.Init(augment);

				// A button starts enabled only when its augment is not in use, is charged and
				// belongs to a human robot.
				bool isActive = !button.augment.InUse && button.augment.IsCharged && !robot.isAI;
				button.SetButtonActive(isActive);
				button.OnAugmentButtonClick += HandleOnAugmentButtonClick;
				buttonList.Add(button);
			}
		}

		if (buttonList.Count > 0)
		{
			// Buttons are placed 125 apart from the left; for example, three buttons sit at 0, 125
			// and 250.
			CustomLayout.CreateLeftHorizontalLayout(buttonHandler, buttonList, 125);

			// The LB hint sits 50 to the left of the first button and the RB hint 50 to the right
			// of the last.
			float lbPositionX = buttonList[0].transform.position.x - 50;
			lbImage.transform.position = lbImage.transform.position.SetX(lbPositionX);
		
			float rbPositionX = buttonList[buttonList.Count - 1].transform.position.x + 50;
			rbImage.transform.position = lbImage.transform.position.SetX(rbPositionX);
		}

		// Refilling the enabled list also resets the cursor to the first enabled button and
		// refreshes the hints.
		UpdateActiveButtonList();
	}
	
	//--------------------------------------------------------------
	
	private void Awake()
	{
		// Applies the current input mode at once. Removing before adding keeps at most one
		// subscription from this holder.
		HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);

		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
	}

	private void OnDestroy()
	{
		RemoveButtonList();

		// The singleton is checked because it may be null when this object is destroyed.
		if (PersistentMonoSingleton<UIInputManager>.Instance != null)
		{
			PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
		}
	}

	private void Update()
	{
		if (!isActive)
		{
			return;
		}

		// LB and RB are exclusive within a frame, and LB wins if both are pressed.
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.LB))
		{
			SetCurrentIndex(currentButtonIndex - 1);
		}
		else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.RB))
		{
			SetCurrentIndex(currentButtonIndex + 1);
		}

		// After the press the enabled list is rebuilt, so a button that changed state drops out
		// and the cursor returns to the first entry.
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action1) && IsAvailable)
		{
			activeButtonList[currentButtonIndex].onButtonClick();
			UpdateActiveButtonList();
		}

		// Any direction or Action2 ends augment selection through OnEnd; this can fire in the same
		// frame as an Action1 press.
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.IsDirectionPressed() ||
		    PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action2))
		{
			if (OnEnd != null)
			{
				OnEnd();
			}
		}
	}

	public void SetButtonListActive(bool isActive)
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			RMGameUI_AugmentButton button = buttonList[i];
			// Switching on still leaves in-use and uncharged augments disabled; switching off
			// disables them all.
			bool isActiveAnyway = isActive && !button.augment.InUse && button.augment.IsCharged;
			button.SetButtonActive(isActiveAnyway);
		}

		if (isActive)
		{
			UpdateActiveButtonList();
		} else
		{
			// Switching off also stops gamepad navigation. Switching on only refreshes the enabled
			// list and leaves isActive as it was.
			SetMenuActive(false);
		}
	}

	public void SetMenuActive(bool isActive)
	{
		this.isActive = isActive;

		UpdateGamePadCursor();
		
		if (isActive)
		{
			SetCurrentIndex(0);
		}
	}
	
	//--------------------------------------------------------------

	private void SetCurrentIndex(int index)
	{
		// Does nothing while navigation is off or no button is enabled.
		if (!isActive || activeButtonList.Count == 0)
		{
			return;
		}

		currentButtonIndex = index;
		// Out-of-range indices wrap. With 3 enabled buttons, 3 becomes 0 and -1 becomes 2.
		if (currentButtonIndex > activeButtonList.Count - 1)
		{
			currentButtonIndex = 0;
		} else if (currentButtonIndex < 0)
		{
			currentButtonIndex = activeButtonList.Count - 1;
		}

		gamePadCursor.transform.position = activeButtonList[currentButtonIndex].transform.position;
	}

	private void RemoveButtonList()
	{
		for (int i = 0; i < buttonList.Count; i++)
		{
			RMGameUI_AugmentButton button = buttonList[i];
			button.OnAugmentButtonClick -= HandleOnAugmentButtonClick;

			Destroy(buttonList[i].gameObject);
		}
		buttonList.Clear();
	}

	private void UpdateActiveButtonList()
	{
		activeButtonList.Clear();
		for (int i = 0; i < buttonList.Count; i++)
		{
			RMGameUI_AugmentButton button = buttonList[i];
			if (button.isActive)
			{
				activeButtonList.Add(button);
			}
		}

		SetCurrentIndex(0);
		UpdateGamePadCursor();
		UpdateLBAndRB();
	}

	private void UpdateGamePadCursor()
	{
		bool isActive = this.isActive && activeButtonList.Count > 0;
		gamePadCursor.gameObject.SetActive(isActive);
	}
	
	private void UpdateLBAndRB()
	{
		// The LB and RB hints appear only in gamepad mode with at least one enabled button, and
		// never in capture mode.
		bool isActive = PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode && IsAvailable && !GameConfig.isVideoCaptureMode;
		
		lbImage.gameObject.SetActive(isActive);
		rbImage.gameObject.SetActive(isActive);
	}
	
	//--------------------------------------------------------------
	
	private void HandleOnAugmentButtonClick(AugmentModel augment)
	{
		if (OnEnd != null)
		{
			OnEnd();
		}

		if (OnAugmentButtonClick != null)
		{
			OnAugmentButtonClick(augment);
		}
	}

	/// <summary>
	/// A change of input method ends any augment selection in progress before the hints and cursor
	/// are refreshed.
	/// </summary>
	private void HandleOnInputMethodChange(InputMode inputMethod)
	{
		if (OnEnd != null)
		{
			OnEnd();
		}
		UpdateLBAndRB();
		UpdateGamePadCursor();
	}
	
	//--------------------------------------------------------------
	
	public bool IsAvailable
	{
		get
		{
			return activeButtonList.Count > 0;
		}
	}
}
