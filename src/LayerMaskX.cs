using UnityEngine;

/// <summary>
/// Layer masks.
/// </summary>
public static class LayerMaskX
{
	/// <summary>
	/// Every layer bit set.
	/// </summary>
	public static LayerMask Everything
	{
		get
		{
			LayerMask mask = new LayerMask();
			mask.value = ~0;
			return mask;
		}
	}
}
