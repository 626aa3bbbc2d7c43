/*
 * Drives a ChromaticAbberationRGB component for a set time. Start disables it, and InitEffect
 * enables it for the given number of seconds. Update jitters it until that time runs out, then
 * disables it.
 */
using System;
using UnityEngine;

public class ChromaticAberrationAnimator : MonoBehaviour
{
	private ChromaticAbberationRGB abberation;
	private float currentTime;
	private const float offset = 0.025f;

	void Start()
	{
		abberation = GetComponent<ChromaticAbberationRGB>();
		abberation.enabled = false;
	}
	
	public void InitEffect(float time)
	{
		currentTime = time;
		abberation.enabled = true;
	}
	
	void Update()
	{
		if(currentTime > 0f)
		{
			// Every frame, each channel gets a fresh random offset within ±0.025 on each axis.
			abberation.red = new Vector2(UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset));
			abberation.green = new Vector2(UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset));
			abberation.blue = new Vector2(UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset));
			currentTime -= Time.deltaTime;
		}
		else
		{
			abberation.enabled = false;
		}
	}
}
