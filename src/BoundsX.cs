using UnityEngine;

/// <summary>
/// Bounds arithmetic for BoundsTween, on centre and size.
/// </summary>
public static class BoundsX
{
	/// <summary>
	/// Like Vector3.Lerp on centre and size: t is clamped to 0..1.
	/// </summary>
	public static Bounds Lerp(Bounds from, Bounds to, float t)
	{
		return new Bounds(Vector3.Lerp(from.center, to.center, t), Vector3.Lerp(from.size, to.size, t));
	}

	public static Bounds Subtract(Bounds a, Bounds b)
	{
		return new Bounds(a.center - b.center, a.size - b.size);
	}
}
