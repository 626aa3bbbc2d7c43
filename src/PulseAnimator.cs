/*
 * Makes a UI element pulse by growing its local scale above 1 and shrinking it back, at scaleSpeed
 * per second. currentDelta runs between 0 and scaleDelta.
 */
using UnityEngine;

public class PulseAnimator : MonoBehaviour
{
	
	public float scaleDelta = 0.075f;
	public float scaleSpeed = .35f;
	
	private float currentSign;
	private float currentDelta;
	private float ratio;
	private RectTransform rectTransform;
	
	void Awake()
	{
		currentSign = 1;
		currentDelta = 0;
		rectTransform = GetComponent<RectTransform>();
		// Width-to-height ratio of the starting size, read once.
		ratio = rectTransform.sizeDelta.x / rectTransform.sizeDelta.y;
	}
	
	void Update ()
	{
		if(currentSign > 0f)
		{
			currentDelta += Time.deltaTime * scaleSpeed;
			if(currentDelta > scaleDelta)
			{
				currentSign = -1f;
				currentDelta = scaleDelta;
			}
		}
		else
		{
			currentDelta -= Time.deltaTime * scaleSpeed;
			if(currentDelta < 0)
			{
				currentSign = 1f;
				currentDelta = 0;
			}
		}
		
		var dy = currentDelta;
		// For example, a ratio of 2 and a delta of 0.05 give a scale of (1.05, 1.1, 1).
		var dx = dy * ratio;
		rectTransform.localScale = new Vector3(1 + dy, 1 + dx, 1f);
	}
}
