using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hex grid geometry in axial coordinates (q, r) and cube coordinates, a Vector3 (x = q,
/// y = -q - r, z = r). The world lies on the x/z plane; with pointy-top hexes +q runs right and
/// +r runs up-right (toward +z).
/// </summary>
public static class HexMath
{
	public enum HexTypes
	{
		PointyTop,
		FlatTop
	}

	static readonly float sqrt3 = Mathf.Sqrt(3f);

	#region Directions
	public static readonly AxCoord AxRight     = new AxCoord( 1,  0);
	public static readonly AxCoord AxDownRight = new AxCoord( 1, -1);
	public static readonly AxCoord AxDownLeft  = new AxCoord( 0, -1);
	public static readonly AxCoord AxLeft      = new AxCoord(-1,  0);
	public static readonly AxCoord AxUpLeft    = new AxCoord(-1,  1);
	public static readonly AxCoord AxUpRight   = new AxCoord( 0,  1);

	/// <summary>
	/// The six neighbour offsets, clockwise from the right one.
	/// </summary>
	public static readonly AxCoord[] AxDirections = { AxRight, AxDownRight, AxDownLeft, AxLeft, AxUpLeft, AxUpRight };

	public static AxCoord RandomAxDirection()
	{
		return AxDirections[Random.Range(0, AxDirections.Length)];
	}
	#endregion

	#region Conversion
	public static Vector3 AxToCube(Vector2 ax)
	{
		return new Vector3(ax.x, -ax.x - ax.y, ax.y);
	}

	public static Vector2 CubeToAx(Vector3 cube)
	{
		return new Vector2(cube.x, cube.z);
	}

	/// <summary>
	/// Centre of the hex in world space (y = 0); hexSize is the distance from centre to corner.
	/// </summary>
	public static Vector3 hexToWorld(HexTypes hexType, Vector2 ax, float hexSize)
	{
		if (hexType == HexTypes.PointyTop)
		{
			return new Vector3(hexSize * sqrt3 * (ax.x + ax.y / 2f), 0f, hexSize * 1.5f * ax.y);
		}
		return new Vector3(hexSize * 1.5f * ax.x, 0f, hexSize * sqrt3 * (ax.y + ax.x / 2f));
	}

	/// <summary>
	/// Inverse of hexToWorld on the x/z plane. The result is fractional: it is not rounded to a hex.
	/// </summary>
	public static Vector2 worldToHex(HexTypes hexType, Vector3 position, float hexSize)
	{
		if (hexType == HexTypes.PointyTop)
		{
			return new Vector2((sqrt3 / 3f * position.x - position.z / 3f) / hexSize, (2f / 3f * position.z) / hexSize);
		}
		return new Vector2((2f / 3f * position.x) / hexSize, (-position.x / 3f + sqrt3 / 3f * position.z) / hexSize);
	}
	#endregion

	#region Regions
	/// <summary>
	/// Number of hex steps between two hexes, e.g. 1 for neighbours and 0 for the same hex.
	/// </summary>
	public static int AxDistance(Vector2 a, Vector2 b)
	{
		float dq = a.x - b.x;
		float dr = a.y - b.y;
		return Mathf.RoundToInt((Mathf.Abs(dq) + Mathf.Abs(dr) + Mathf.Abs(dq + dr)) / 2f);
	}

	/// <summary>
	/// Every hex at distance radius or less, the centre included, by q then r.
	/// </summary>
	public static List<AxCoord> AxRadius(Vector2 center, int radius)
	{
		var centerCoord = new AxCoord(center);
		var list = new List<AxCoord>();
		for (int q = -radius; q <= radius; q++)
		{
			int rMin = Mathf.Max(-radius, -q - radius);
			int rMax = Mathf.Min(radius, -q + radius);
			for (int r = rMin; r <= rMax; r++)
			{
				list.Add(centerCoord + new AxCoord(q, r));
			}
		}
		return list;
	}

	/// <summary>
	/// The hexes at exactly distance radius, walked once round; radius 0 gives the centre alone.
	/// </summary>
	public static List<AxCoord> AxRing(Vector2 center, int radius)
	{
		var list = new List<AxCoord>();
		var coord = new AxCoord(center);
		if (radius <= 0)
		{
			list.Add(coord);
			return list;
		}
		coord = coord + AxDirections[4] * radius;
		for (int i = 0; i < AxDirections.Length; i++)
		{
			for (int j = 0; j < radius; j++)
			{
				list.Add(coord);
				coord = coord + AxDirections[i];
			}
		}
		return list;
	}

	public static List<Vector3> CubeRing(Vector3 center, int radius)
	{
		var list = new List<Vector3>();
		foreach (AxCoord coord in AxRing(CubeToAx(center), radius))
		{
			list.Add(AxToCube(coord.V2));
		}
		return list;
	}

	/// <summary>
	/// The hexes a straight line from start to end crosses, both ends included, in order.
	/// </summary>
	public static List<AxCoord> RetrieveHexListInLine(AxCoord start, AxCoord end)
	{
		int distance = AxDistance(start.V2, end.V2);
		var list = new List<AxCoord>();
		// The small nudge keeps points that fall exactly on a hex edge on one consistent side.
		float q0 = start.q + 1e-4f, r0 = start.r + 2e-4f;
		for (int i = 0; i <= distance; i++)
		{
			float t = distance == 0 ? 0f : (float)i / distance;
			list.Add(RoundAx(q0 + (end.q - start.q) * t, r0 + (end.r - start.r) * t));
		}
		return list;
	}

	/// <summary>
	/// Nearest hex to a fractional axial point (cube rounding).
	/// </summary>
	public static AxCoord RoundAx(float q, float r)
	{
		float s = -q - r;
		float rq = Mathf.Round(q), rr = Mathf.Round(r), rs = Mathf.Round(s);
		float dq = Mathf.Abs(rq - q), dr = Mathf.Abs(rr - r), ds = Mathf.Abs(rs - s);
		if (dq > dr && dq > ds)
		{
			rq = -rr - rs;
		}
		else if (dr > ds)
		{
			rr = -rq - rs;
		}
		return new AxCoord((int)rq, (int)rr);
	}
	#endregion
}
