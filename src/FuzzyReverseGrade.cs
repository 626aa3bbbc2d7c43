/// <summary>
/// Open-ended lower set: 1 up to min, falling to 0 at max, 0 from there on.
/// </summary>
public class FuzzyReverseGrade : IMembershipFunction
{
	float min, max;

	public FuzzyReverseGrade(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public static FuzzyReverseGrade operator *(FuzzyReverseGrade function, float scale)
	{
		return new FuzzyReverseGrade(function.min * scale, function.max * scale);
	}

	public float result(float value)
	{
		return 1f - FuzzyMath.Grade(value, min, max);
	}

	public float isAbove(float value)
	{
		return FuzzyMath.Grade(value, min, max);
	}

	/// <summary>
	/// Nothing lies below an open-ended set.
	/// </summary>
	public float isBelow(float value)
	{
		return 0f;
	}
}
