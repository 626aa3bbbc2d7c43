/// <summary>
/// Holds the identifiers for one leaderboard across platforms; the properties are set once in the
/// constructor and cannot be changed from outside the class.
/// </summary>
public class LeaderboardData
{
    public string standardId {
        get; private set;
    }

    public int psRankingId {
        get; private set;
    }

    public string xboxLiveStatId {
        get; private set;
    }

    /// <summary>
    /// PlatformManager passes this to Steam for both score upload and score download.
    /// </summary>
    public string Id {
        get {
            return standardId;
        }
    }

    private string androidId;

    public LeaderboardData(string standardId, string androidId, int psRankingId, string xboxLiveStatId)
    {
        this.standardId = standardId;
        this.androidId = androidId;
        this.psRankingId = psRankingId;
        this.xboxLiveStatId = xboxLiveStatId;
    }
}
