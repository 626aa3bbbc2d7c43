/// <summary>
/// Card that reports which of the four RBModType values it applies.
/// </summary>
public interface IModCard
{
	RBModType modType { get; }
}
