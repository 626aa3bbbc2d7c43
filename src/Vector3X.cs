using UnityEngine;

/// <summary>
/// Vector3 helpers. Vector3 is a value type, so each returns a changed copy and leaves the
/// argument as it was: position = position.SetY(0).
/// </summary>
public static class Vector3X
{
	public static Vector3 SetX(this Vector3 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	public static Vector3 SetY(this Vector3 vector, float y)
	{
		vector.y = y;
		return vector;
	}

	public static Vector3 SetZ(this Vector3 vector, float z)
	{
		vector.z = z;
		return vector;
	}

	public static Vector3 SetXY(this Vector3 vector, float x, float y)
	{
		vector.x = x;
		vector.y = y;
		return vector;
	}

	public static Vector3 AddX(this Vector3 vector, float x)
	{
		vector.x += x;
		return vector;
	}

	public static Vector3 AddY(this Vector3 vector, float y)
	{
		vector.y += y;
		return vector;
	}

	public static Vector3 AddZ(this Vector3 vector, float z)
	{
		vector.z += z;
		return vector;
	}

	public static Vector3 MultX(this Vector3 vector, float multiplier)
	{
		vector.x *= multiplier;
		return vector;
	}

	public static Vector2 XY(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.y);
	}

	/// <summary>
	/// The ground-plane part of a position: x and z become the Vector2's x and y.
	/// </summary>
	public static Vector2 XZ(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.z);
	}
}
