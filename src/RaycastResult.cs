using UnityEngine;

/// <summary>
/// One physics hit as the card cursor keeps it: the transform that was hit and the world point
/// where the ray met it. A class, so a missing hit is null.
/// </summary>
public class RaycastResult
{
	public Transform transform;
	public Vector3 point;

	public RaycastResult(RaycastHit hit)
	{
		transform = hit.transform;
		point = hit.point;
	}
}
