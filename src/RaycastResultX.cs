using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns physics hits into RaycastResults.
/// </summary>
public static class RaycastResultX
{
	/// <summary>
	/// One result per hit, nearest to the ray's origin first (Physics.RaycastAll returns its hits
	/// in no set order).
	/// </summary>
	public static RaycastResult[] SortRaycastResultsByDistance(RaycastHit[] hits)
	{
		List<RaycastHit> sortedHits = new List<RaycastHit>(hits);
		sortedHits.Sort((a, b) => a.distance.CompareTo(b.distance));
		RaycastResult[] results = new RaycastResult[sortedHits.Count];
		for (int i = 0; i < sortedHits.Count; i++)
		{
			results[i] = new RaycastResult(sortedHits[i]);
		}
		return results;
	}
}
