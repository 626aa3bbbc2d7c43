using System.Collections.Generic;

/// <summary>
/// Named fuzzy sets over one input value (for example "low", "medium", "high" health).
/// </summary>
public class FuzzySets
{
	public Dictionary<string, IMembershipFunction> MembershipFunctions { get; private set; }

	public FuzzySets()
	{
		MembershipFunctions = new Dictionary<string, IMembershipFunction>();
	}

	/// <summary>
	/// Degree to which the value belongs to the named set.
	/// </summary>
	public float GetMembership(float value, string name)
	{
		return MembershipFunctions[name].result(value);
	}

	/// <summary>
	/// Degree to which the value lies in the span from set fromName up to set toName: not below the
	/// first and not above the last. With health sets, 17 is fully within "high" to "veryHigh"
	/// even though it is only partly in each.
	/// </summary>
	public float GetIsWithin(float value, string fromName, string toName)
	{
		return FuzzyMath.AND(FuzzyMath.NOT(MembershipFunctions[fromName].isBelow(value)),
		                     FuzzyMath.NOT(MembershipFunctions[toName].isAbove(value)));
	}
}
