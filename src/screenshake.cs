/*
 * Jitters a transform's local position around its rest point for a set time on chosen axes. The
 * coroutine is started through MonoSingleton<MonoBehaviourProxy>.Instance. Start stores the
 * intensity, duration and axis mask in fields that the coroutine reads on each step. The helper
 * overloads choose both axes, x only or y only.
 */
using System;
using UnityEngine;
using System.Collections;

public class ScreenShake 
{
	private float shakeTime;
	private float shakeIntensity;
	private float currentTime;
	Transform transform;
	Vector3 shakeVector;
	Vector3 initPosition;
	private bool shaking;
	public ScreenShake(Transform transform)
	{
		this.transform = transform;
	}
	
	public void Start(float shakeIntensity , float shakeTime , Vector3 shakeVector)
	{
		this.shakeVector = shakeVector;
		this.shakeTime = shakeTime;
		this.shakeIntensity = shakeIntensity;
		currentTime = 0;
		// The rest point is saved only when no shake is running. Each call starts another coroutine; an
		// earlier one keeps running.
		if (!shaking)
			initPosition = transform.localPosition;
		shaking = true;
		// All running coroutines share currentTime, so resetting it here extends any earlier
		// shake. The first loop to finish restores the rest point and clears shaking.
		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateShake());
	}

	public void Start(float shakeIntensity , float shakeTime)
	{
		Start(shakeIntensity, shakeTime, new Vector3(1,1,0));
	}

	public void StartHorizontal(float shakeIntensity , float shakeTime)
	{
		Start(shakeIntensity, shakeTime, new Vector3(1,0,0));
	}

	public void StartVertical(float shakeIntensity , float shakeTime)
	{
		Start(shakeIntensity, shakeTime, new Vector3(0,1,0));
	}

	public IEnumerator UpdateShake()
	{
		while(currentTime < shakeTime)
		{
			// Each axis moves by up to ±shakeIntensity times its shakeVector component, so a
			// component of 0 holds that axis still.
			var offsetx = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * shakeVector.x;
			var offsety = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * shakeVector.y;
			var offsetz = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity) * shakeVector.z;
			transform.localPosition = initPosition + new Vector3(offsetx, offsety, offsetz);
			currentTime += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		transform.localPosition = initPosition;
		shaking = false;
	}
}
