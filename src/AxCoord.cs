/*
 * Integer coordinate pair (q, r) whose values are set only by its constructors. Equality compares
 * both components, so instances work with == and as dictionary keys, and the arithmetic operators
 * each return a new instance.
 */
using UnityEngine;

public class AxCoord
{
	public AxCoord(int q, int r)
	{
		this.q = q;
		this.r = r;
	}
	/// <summary>
	/// The int cast truncates toward zero, so (1.9, -1.9) becomes (1, -1).
	/// </summary>
	public AxCoord(Vector2 coord)
	{
		this.q = (int)coord.x;
		this.r = (int)coord.y;
	}
	public int q { get; private set; }
	public int r { get; private set; }
	
	public override string ToString()
	{
		return q + ", " + r;
	}
	public Vector2 V2 { get { return new Vector2(q, r); } }
	public override bool Equals(object obj)
	{
		AxCoord inCoord = ((AxCoord)obj);
		return inCoord.r == r && inCoord.q == q;
	}
	public override int GetHashCode()
	{
		// Multiplying q by 397 before the XOR keeps (1, 0) and (0, 1) apart, giving 397 and 1.
		return unchecked((q * 397) ^ r);
	}

	public static AxCoord zero { get { return new AxCoord( 0, 0); } }
	public static bool operator ==(AxCoord a, AxCoord b)
	{
		if (object.ReferenceEquals(a, b))
		{
			return true;
		}
		if (((object)a == null) || ((object)b == null))
		{
			return false;
		}
		return a.r == b.r && a.q == b.q;
	}
	public static bool operator !=(AxCoord a, AxCoord b)
	{
		return !(a == b);
	}
	public static AxCoord operator +(AxCoord a, AxCoord b)
	{
		return new AxCoord(a.q + b.q, a.r + b.r);
	}
	public static AxCoord operator -(AxCoord a, AxCoord b)
	{
		return new AxCoord(a.q - b.q, a.r - b.r);
	}
	public static AxCoord operator *(AxCoord a, int m)
	{
		return new AxCoord(a.q * m, a.r * m);
	}
}
