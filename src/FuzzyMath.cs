/// <summary>
/// Fuzzy logic operators on degrees from 0 to 1 (Zadeh: AND is the minimum, NOT the complement).
/// </summary>
public static class FuzzyMath
{
	public static float AND(float a, float b)
	{
		return a < b ? a : b;
	}

	public static float NOT(float a)
	{
		return 1f - a;
	}

	/// <summary>
	/// Rising edge: 0 up to x0, 1 from x1 on, linear in between.
	/// </summary>
	public static float Grade(float value, float x0, float x1)
	{
		if (value <= x0)
		{
			return 0f;
		}
		if (value >= x1)
		{
			return 1f;
		}
		return (value - x0) / (x1 - x0);
	}
}
