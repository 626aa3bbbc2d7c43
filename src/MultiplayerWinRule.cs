/// <summary>
/// Multiplayer victory rule; Money is pinned to 0, and Battles follows as 1.
/// </summary>
public enum MultiplayerWinRule{
	Money = 0,
	Battles
}
