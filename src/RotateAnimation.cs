/*
 * Spins the object every frame by rotationVector times rotationSpeed degrees per second, applied
 * as Euler angles.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour
{
	public float rotationSpeed;
	public Vector3 rotationVector;
	private Transform cachedTransform;

	void Awake()
	{
		cachedTransform = transform;
	}
	// Update is called once per frame
	void Update ()
	{
		cachedTransform.Rotate(rotationVector * rotationSpeed * Time.deltaTime);
	}
}
