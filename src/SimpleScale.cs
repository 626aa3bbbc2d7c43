/*
 * Each frame, sets the local scale to one plus a per-axis MathX.OscellateRepeating value, using
 * bounds ±scaleVector and time (time + timer) × speed.
 */
using UnityEngine;

public class SimpleScale : SimpleTransform 
{
	public Vector3 scaleVector;

	private void Update()
	{		
		var xAngle = MathX.OscellateRepeating((Time.time + timer) * speed, -scaleVector.x, scaleVector.x); 
		var yAngle = MathX.OscellateRepeating((Time.time + timer) * speed, -scaleVector.y, scaleVector.y); 
		var zAngle = MathX.OscellateRepeating((Time.time + timer) * speed, -scaleVector.z, scaleVector.z); 

		var temp = new Vector3(xAngle, yAngle, zAngle) + Vector3.one;
		transform.localScale = temp;
	}
}
