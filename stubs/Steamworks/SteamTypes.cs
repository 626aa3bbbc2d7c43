// Stand-in for Steamworks.NET (Steam client API): the ids, enums and callback structs that src/
// uses, with Steam's layout; the services are in SteamServices.cs.
namespace Steamworks {
	public struct AppId_t {
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public override string ToString() { return m_AppId.ToString(); }
	}

	public struct CGameID {
		public ulong m_GameID;
		public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
		public static explicit operator ulong(CGameID id) { return id.m_GameID; }
		public override string ToString() { return m_GameID.ToString(); }
	}

	public struct CSteamID {
		public ulong m_SteamID;
		public CSteamID(ulong value) { m_SteamID = value; }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public struct SteamAPICall_t {
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
		public override string ToString() { return m_SteamAPICall.ToString(); }
	}

	public struct SteamLeaderboard_t {
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
		public override string ToString() { return m_SteamLeaderboard.ToString(); }
	}

	public struct SteamLeaderboardEntries_t {
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
		public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
	}

	/// <summary>
	/// Only three of Steam's result codes are declared here, with Steam's numbers; any other value
	/// still fits the enum but prints as a bare number.
	/// </summary>
	public enum EResult { k_EResultOK = 1, k_EResultFail = 2, k_EResultInvalidParam = 8 }

	public enum EFriendFlags { k_EFriendFlagAll = 0xFFFF }

	public enum ELeaderboardUploadScoreMethod {
		k_ELeaderboardUploadScoreMethodNone = 0,
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
		k_ELeaderboardUploadScoreMethodForceUpdate = 2
	}

	public enum ELeaderboardDataRequest {
		k_ELeaderboardDataRequestGlobal = 0,
		k_ELeaderboardDataRequestGlobalAroundUser = 1
	}

	/// <summary>
	/// Steam's entry also carries a count of detail values and a UGC handle (m_cDetails, m_hUGC);
	/// this stub has only the user, the rank and the score.
	/// </summary>
	public struct LeaderboardEntry_t {
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
	}

	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}

	public struct UserStatsStored_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t {
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct LeaderboardFindResult_t {
		public const int k_iCallback = 1104;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoresDownloaded_t {
		public const int k_iCallback = 1105;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct LeaderboardScoreUploaded_t {
		public const int k_iCallback = 1106;
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	public struct GameRichPresenceJoinRequested_t {
		public CSteamID m_steamIDFriend;
		public string m_rgchConnect;
	}
}
