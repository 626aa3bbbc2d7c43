/*
 * Turns the object each frame by rotationVector × speed degrees per second, in world or local
 * axes.
 */
using UnityEngine;

public class SimpleRotate : SimpleTransform
{
	public bool worldSpace;
	public Vector3 rotationVector = new Vector3(0,0,0);

	private void Update()
	{
		transform.Rotate(rotationVector * speed * Time.deltaTime, worldSpace ? Space.World : Space.Self);
	}
}
