/// <summary>
/// Trapezoid set: 0 up to a, rising to 1 at b, 1 until c, falling to 0 at d.
/// </summary>
public class FuzzyTrapezoid : IMembershipFunction
{
	float a, b, c, d;

	public FuzzyTrapezoid(float a, float b, float c, float d)
	{
		this.a = a;
		this.b = b;
		this.c = c;
		this.d = d;
	}

	/// <summary>
	/// Scales the breakpoints, e.g. sets written in health points turned into money.
	/// </summary>
	public static FuzzyTrapezoid operator *(FuzzyTrapezoid function, float scale)
	{
		return new FuzzyTrapezoid(function.a * scale, function.b * scale, function.c * scale, function.d * scale);
	}

	public float result(float value)
	{
		return FuzzyMath.Grade(value, a, b) - FuzzyMath.Grade(value, c, d);
	}

	public float isAbove(float value)
	{
		return FuzzyMath.Grade(value, c, d);
	}

	public float isBelow(float value)
	{
		return 1f - FuzzyMath.Grade(value, a, b);
	}
}
