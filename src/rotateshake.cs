/*
 * Rocks a transform about an axis between -maxAngle and +maxAngle. The owner calls Update each
 * frame and calls End to restore the rotation saved by Start. Start is ignored while a shake runs.
 */
using UnityEngine;

public class RotateShake
{
	private float currentAngle;
	private float maxAngle;
	private int currentDir;
	private float rotateSpeed; 
	
	private Transform transform;
	private Vector3 rotateVector;
	
	bool isActive;

	private Quaternion initRotation;

	public RotateShake(Transform transform)
	{
		this.transform = transform;
	}
	
	public void Start(float maxAngle, float rotateSpeed, Vector3 rotateVector)
	{
		if(isActive)
		{
			return;
		}
		
		isActive = true;
		initRotation = transform.rotation;
		
		this.maxAngle = maxAngle;
		this.rotateVector = rotateVector;
		this.rotateSpeed = rotateSpeed;
		currentDir = 1;
		currentAngle = 0;
	}
	
	public void End()
	{
		isActive = false;
		transform.rotation = initRotation;
	}
	
	public void Update(float deltaTime)
	{
		if(isActive)
		{
			var delta = Time.deltaTime * rotateSpeed * currentDir;
			// A step that would pass the limit clamps to it and reverses. For example, with max
			// 10, angle 9 and step 2, the angle becomes 10 and then falls.
			if(Mathf.Abs(currentAngle + delta) > maxAngle)
			{
				currentAngle = maxAngle * currentDir;
				currentDir = -currentDir;
			}
			else
			{
				currentAngle += delta;
			}
			// Rotates from the saved rotation each frame instead of adding turns, so no drift
			// builds up.
			transform.rotation = initRotation;
			transform.Rotate(rotateVector , currentAngle);
		}
	}
}
