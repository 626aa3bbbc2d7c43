using UnityEngine;

/// <summary>
/// Vector2 helpers. Each returns a changed copy: size = size.SetY(height).
/// </summary>
public static class Vector2X
{
	public static Vector2 SetY(this Vector2 vector, float y)
	{
		vector.y = y;
		return vector;
	}
}
