/// <summary>
/// Mirrors RBModType's four members in the same order and with the same values.
/// </summary>
public enum UberModType
{
	Hack,
	Glitch,
	Swap,
	Lock
}
