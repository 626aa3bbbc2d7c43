/// <summary>
/// Icon choices for tags, from Multiplayer through TextTag.
/// </summary>
public enum TagIcon {
	Multiplayer, Crown, Labyrinth, Islands, QuickBattles, DeadlyMode, TextTag
}
