using UnityEngine;

/// <summary>
/// Rect arithmetic for RectTween, field by field over x, y, width and height.
/// </summary>
public static class RectX
{
	/// <summary>
	/// Like Mathf.Lerp on each field: t is clamped to 0..1.
	/// </summary>
	public static Rect Lerp(Rect from, Rect to, float t)
	{
		return new Rect(
			Mathf.Lerp(from.x, to.x, t),
			Mathf.Lerp(from.y, to.y, t),
			Mathf.Lerp(from.width, to.width, t),
			Mathf.Lerp(from.height, to.height, t));
	}

	public static Rect Subtract(Rect a, Rect b)
	{
		return new Rect(a.x - b.x, a.y - b.y, a.width - b.width, a.height - b.height);
	}
}
