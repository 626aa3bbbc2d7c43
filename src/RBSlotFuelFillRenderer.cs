/*
 * Draws fuel as a row of sprite cells. RBSlotFuelFillRenderer lights the first N cells for the
 * main value, halves the count in x2 mode using orange cells plus one odd cell, marks temporary,
 * outcome, lock and overcharge ranges, and can run a glitch animator. RBSlotFuelFillAnimator,
 * ticked from the renderer's Update, sweeps a lit range back and forth one cell every 0.075
 * seconds for random outcomes. Each cell that is touched gets both its active state and color set,
 * and its Animator is restarted.
 */
using UnityEngine;

public class RBSlotFuelFillAnimator
{
	private const float timeInterval = 0.075f;

	private SpriteRenderer[] spriteList;
	private int startIndex;
	private int endIndex;
	private Color color;
	private bool inverse;
	private int currentIndex;
	private bool isActive;
	private float currentTime;
	private int direction;

	public RBSlotFuelFillAnimator(SpriteRenderer[] spriteList)
	{
		this.isActive = false;
		this.spriteList = spriteList;
	}
	
	public void Show(int startIndex, int value, Color color, bool inverse)
	{
		// Ignored while a sweep is already running, so a new range needs Hide first.
		if (this.isActive) 
		{
			return;
		}
		this.color = color;
		this.inverse = inverse;
		this.startIndex = startIndex;
		this.direction = 1;
		// endIndex is the last cell reached: startIndex 2 and value 3 give 4, clamped to 0 through
		// 5.
		this.endIndex = startIndex + value - 1;
		this.endIndex = Mathf.Clamp(this.endIndex, 0, 5);
		this.isActive = true;
		this.currentIndex = this.startIndex;
	}

	public void Hide()
	{
		this.isActive = false;
		for (int i = 0; i < this.spriteList.Length; i ++)
		{
			this.spriteList[i].gameObject.SetActive(false);
		}
	}

	public void UpdateAnimator()
	{
		if (this.isActive)
		{
			this.currentTime += Time.deltaTime;

			if (this.currentTime > timeInterval)
			{
				// The sweep bounces: direction turns to -1 on reaching endIndex and back to 1
				// after dropping below startIndex, so start 2, end 4 runs 3, 4, 3, 2, 1, 2 and so
				// on.
				this.currentIndex += this.direction;

				if (this.currentIndex >= this.endIndex)
				{
					this.direction = -1;
				} 
				else if (this.currentIndex < this.startIndex)
				{
					this.direction = 1;
				}

				this.currentTime = 0;
				this.UpdateSpriteList();
			}
		}
	}

	public void UpdateSpriteList()
	{
		int maxCount = this.spriteList.Length;

		for (int i = 0; i < maxCount; i++)
		{
			// Normal mode lights startIndex through currentIndex; inverse lights currentIndex
			// through endIndex-1, so with end 3 and current 2 only cell 2 is lit.
			bool isRecoveringActive = i >= this.startIndex && i <= this.currentIndex;
			if (this.inverse)
			{
				isRecoveringActive = i >= this.currentIndex && i <= this.endIndex - 1;
			}
			this.spriteList[i].color = this.color;
			this.spriteList[i].gameObject.SetActive(isRecoveringActive);
		}
	}
}

public class RBSlotFuelFillRenderer : MonoBehaviour
{
	public SpriteRenderer[] spriteRendererList;

	private Animator glitchAnimator;
	private RBSlotFuelFillAnimator fuelAnimator;

	private Color positiveColor = new Color(250f / 255f, 250f / 255, 0f);
	private Color negativeColor = new Color(250f / 255f, 0f, 0f);
	private Color X2Color = new Color(250f / 255, 125f / 255f, 0f);

	private void Awake()
	{
		this.glitchAnimator = base.GetComponent<Animator>();
		this.glitchAnimator.enabled = false;
		this.fuelAnimator = new RBSlotFuelFillAnimator(this.spriteRendererList);

		// A value of 0 hides every cell.
		this.SetFuelValue(0, this.positiveColor);
	}

	private void Update()
	{
		this.fuelAnimator.UpdateAnimator();	
	}

	public void SetSpriteSortLayer(string sortingLayerName)
	{
		for (int index = 0; index < this.spriteRendererList.Length; index++)
		{
			this.spriteRendererList[index].sortingLayerName = sortingLayerName;
		}
	}

	public void SetFuelValue(int value, Color color)
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			// Value 3 on six cells lights cells 0 to 2; larger values light all cells and negative
			// values light none.
			bool isActive = index < value;
			this.SetSpriteActive(index, color, isActive, false);
		}
	}

	public void SetFuelValue(int value, Color color, bool isX2)
	{
		if (isX2)
		{
			// Each orange cell stands for two points: value 5 gives orange cells 0 and 1, then
			// cell 2 in the caller's color for the odd point.
			int x2Value = value / 2;
			this.SetFuelValue(x2Value, this.X2Color);
			if (value % 2 != 0)
			{
				int index = x2Value;
				this.SetSpriteActive(index, color, true, false);
			}
		}
		else
		{
			this.SetFuelValue(value, color);
		}
	}

	public void SetTempFuelValue(int currentFuelValue, int tempValue, Color color)
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			// Lights the tempValue cells just below currentFuelValue: current 5 and temp 2 light
			// cells 3 and 4.
			bool isActive = index < currentFuelValue && index >= currentFuelValue - tempValue;
			this.SetSpriteActive(index, color, isActive, false);
		}
	}

	public void SetTempFuelValue(int currentFuelValue, int tempValue, Color color, bool isX2)
	{
		if (isX2)
		{
			// Halves both values and ignores color: current 6 and temp 3 light cell 2 red, and
			// since 6-3 is odd, cell 1 is then lit yellow.
			int x2CurrentFuelValue = currentFuelValue / 2;
			int x2TempValue = tempValue / 2;
			this.SetTempFuelValue(x2CurrentFuelValue, x2TempValue, this.negativeColor);
			if ((currentFuelValue - tempValue) % 2 != 0)
			{
				int index = x2CurrentFuelValue - x2TempValue - 1;
				this.SetSpriteActive(index, this.positiveColor, true, false);	
			}
		}
		else
		{
			this.SetTempFuelValue(currentFuelValue, tempValue, color);
		}
	}

	public void SetOutcomeFuelValue(int currentFuelValue, int outcomeValue, Color color)
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			bool isActive = false;
			if (outcomeValue > 0)
			{
				// Gains light cells from currentFuelValue upward; losses light the cells just
				// below it, so current 4 with -2 lights cells 2 and 3, and 0 lights none.
				isActive = index >= currentFuelValue && index < currentFuelValue + outcomeValue;
			} 
			else
			{
				isActive = index >= currentFuelValue + outcomeValue && index < currentFuelValue;
			}
				
			this.SetSpriteActive(index, color, isActive, true);
		}
	}

	public void ShowGlitchOutcome(bool show, Color color)
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			this.SetSpriteActive(index, color, show, false);
		}

		// The glitch animator runs only while shown, with every cell lit or every cell hidden.
		this.glitchAnimator.enabled = show;
	}

	public void ShowRandomOutcome(bool show, int currentFuelValue, int outcomeMaxValue, Color color, bool inverse)
	{
		if (show)
		{
			this.fuelAnimator.Show(currentFuelValue, outcomeMaxValue, color, inverse);
		}
		else
		{
			this.fuelAnimator.Hide();
		}
	}

	public void ShowLockOutcome(bool show, int value, Color color)
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			// Lights the first value cells with the Active animation, or hides every cell when
			// show is false.
			bool isActive = index < value && show;
			this.SetSpriteActive(index, color, isActive, true);
		}
	}

	public void ClearOutcome()
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			// Resets all three outcome displays together: cells hidden and set to clear, sweep
			// stopped and glitch animator off.
			this.SetSpriteActive(index, Color.clear, false, false);
		}
		this.fuelAnimator.Hide();
		this.glitchAnimator.enabled = false;
	}

	public void ShowOverchargeTempValue(int value)
	{
		int count = this.spriteRendererList.Length;

		for(int index = 0; index < count; index++)
		{
			bool isActive = index < value;
			// Always uses the orange x2 color, whatever the slot's x2 state.
			this.SetSpriteActive(index, this.X2Color, isActive, false);
		}
	}

	private void SetSpriteActive(int index, Color color, bool isActive, bool playAnimation)
	{
		this.spriteRendererList[index].gameObject.SetActive(isActive);
		this.spriteRendererList[index].color = color;
		// Every cell needs its own Animator; layer -1 with normalized time 0 restarts the chosen
		// state from its start.
		Animator spriteAnimator = this.spriteRendererList[index].GetComponent<Animator>();
		spriteAnimator.Play(playAnimation ? "Active" : "Inactive", -1, 0);
	}
}
