using UnityEngine;

/// <summary>
/// Quaternion helpers.
/// </summary>
public static class QuaternionX
{
	/// <summary>
	/// The rotation turned further by Euler angles in degrees, like Transform.Rotate: about its own
	/// axes with Space.Self, about the world axes with Space.World.
	/// </summary>
	public static Quaternion Rotate(Quaternion rotation, Vector3 eulerAngles, Space space)
	{
		Quaternion turn = Quaternion.Euler(eulerAngles);
		return space == Space.Self ? rotation * turn : turn * rotation;
	}
}
