/// <summary>
/// Crown tiers are Bronze 0, Silver 1 and Gold 2; None is -1, outside that range.
/// </summary>
public enum RankCrownType
{
    Bronze,
    Silver,
    Gold,
    None = -1
}
