/// <summary>
/// Card that exposes a read-only integer value.
/// </summary>
public interface IValueCard
{
	int cardValue { get; }
}
