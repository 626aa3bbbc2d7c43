/// <summary>
/// Four modification kinds that share their names with the non-Uber cards Hack to Lock.
/// </summary>
public enum RBModType
{
	Hack,
	Glitch,
	Swap,
	Lock
}
