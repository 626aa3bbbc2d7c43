using UnityEngine;

/// <summary>
/// Matrix4x4 arithmetic for MatrixTween, element by element over the 16 elements.
/// </summary>
public static class MatrixX
{
	/// <summary>
	/// Like Mathf.Lerp on each element: t is clamped to 0..1.
	/// </summary>
	public static Matrix4x4 Lerp(Matrix4x4 from, Matrix4x4 to, float t)
	{
		Matrix4x4 result = new Matrix4x4();
		for (int i = 0; i < 16; i++)
		{
			result[i] = Mathf.Lerp(from[i], to[i], t);
		}
		return result;
	}

	public static Matrix4x4 Subtract(Matrix4x4 a, Matrix4x4 b)
	{
		Matrix4x4 result = new Matrix4x4();
		for (int i = 0; i < 16; i++)
		{
			result[i] = a[i] - b[i];
		}
		return result;
	}
}
