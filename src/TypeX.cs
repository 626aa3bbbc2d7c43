using System;

/// <summary>
/// Runtime type checks. A check matches the type itself and every type derived from it, and
/// interfaces too; a null object never matches.
/// </summary>
public static class TypeX
{
	public static bool IsTypeOf<T>(this object obj)
	{
		return obj is T;
	}

	/// <summary>
	/// The same check on a Type value, e.g. a state type handed over by a state change event.
	/// </summary>
	public static bool IsTypeOf<T>(this Type type)
	{
		return type != null && typeof(T).IsAssignableFrom(type);
	}

	public static bool InheritsFrom<T>(this object obj)
	{
		return obj is T;
	}
}
