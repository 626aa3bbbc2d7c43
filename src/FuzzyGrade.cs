/// <summary>
/// Open-ended upper set: 0 up to min, rising to 1 at max, 1 from there on.
/// </summary>
public class FuzzyGrade : IMembershipFunction
{
	float min, max;

	public FuzzyGrade(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public static FuzzyGrade operator *(FuzzyGrade function, float scale)
	{
		return new FuzzyGrade(function.min * scale, function.max * scale);
	}

	public float result(float value)
	{
		return FuzzyMath.Grade(value, min, max);
	}

	/// <summary>
	/// Nothing lies above an open-ended set.
	/// </summary>
	public float isAbove(float value)
	{
		return 0f;
	}

	public float isBelow(float value)
	{
		return 1f - FuzzyMath.Grade(value, min, max);
	}
}
