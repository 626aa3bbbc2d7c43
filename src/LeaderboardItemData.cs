/// <summary>
/// Plain data for one leaderboard row: id, rank, display name, score, and whether the row belongs
/// to the local player.
/// </summary>
public class LeaderboardItemData
{
	public string id;
	public int rank;
	public string username;
	public int score;
	public bool isMine;

	public LeaderboardItemData(string id, int rank, string username, int score, bool isMine)
	{
		this.id = id;
		this.rank = rank;
		this.username = username;
		this.score = score;
		this.isMine = isMine;
	}
}
