/// <summary>
/// Boost card that reports whether it can be killed.
/// </summary>
public interface IRBBoostCard
{
    bool canBeKilled { get; }
}
