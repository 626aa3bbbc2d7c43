// Stand-in for Steamworks.NET (Steam client API): the client counts as running, with one local
// user and no friends. The app is never owned (SteamApps.BIsSubscribedApp answers false, always),
// so the game's licence check stays in force. Stats, achievements and leaderboards are kept in
// memory; their callbacks and call results arrive when SteamAPI.RunCallbacks runs, as with Steam.
// Overlays and invitations only log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks {
	public static class SteamAPI {
		static readonly Queue<Action> pending = new Queue<Action>();
		static ulong lastCall;

		/// <summary>Delivers what was posted before this call; what handlers post arrives on the next one.</summary>
		public static void RunCallbacks() {
			for (int count = pending.Count; count > 0; count--) {
				pending.Dequeue()();
			}
		}

		internal static void Post<T>(T value) {
			pending.Enqueue(() => Callback<T>.Dispatch(value));
		}

		internal static SteamAPICall_t PostResult<T>(T value) {
			var call = new SteamAPICall_t(++lastCall);
			pending.Enqueue(() => CallResult<T>.Complete(call, value));
			return call;
		}
	}

	public sealed class Callback<T> {
		public delegate void DispatchDelegate(T param);
		static readonly List<Callback<T>> registered = new List<Callback<T>>();
		readonly DispatchDelegate func;

		Callback(DispatchDelegate func) {
			this.func = func;
		}

		public static Callback<T> Create(DispatchDelegate func) {
			var callback = new Callback<T>(func);
			registered.Add(callback);
			return callback;
		}

		internal static void Dispatch(T value) {
			foreach (var callback in registered.ToArray()) {
				callback.func(value);
			}
		}
	}

	public sealed class CallResult<T> {
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);
		static readonly List<CallResult<T>> registered = new List<CallResult<T>>();
		APIDispatchDelegate func;
		ulong awaitedCall;

		public static CallResult<T> Create(APIDispatchDelegate func = null) {
			var callResult = new CallResult<T> { func = func };
			registered.Add(callResult);
			return callResult;
		}

		/// <summary>Waits for this call's result; an earlier call still unanswered is dropped.</summary>
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null) {
			if (func != null) {
				this.func = func;
			}
			awaitedCall = hAPICall.m_SteamAPICall;
		}

		internal static void Complete(SteamAPICall_t call, T value) {
			foreach (var callResult in registered.ToArray()) {
				if (callResult.awaitedCall == call.m_SteamAPICall) {
					callResult.awaitedCall = 0;
					callResult.func?.Invoke(value, false);
				}
			}
		}
	}

	public static class SteamUtils {
		/// <summary>The app the client was started for: none is known here (k_uAppIdInvalid).</summary>
		public static AppId_t GetAppID() {
			return new AppId_t(0);
		}
	}

	public static class SteamApps {
		static readonly List<AppId_t> dlcs = new List<AppId_t>();
		static readonly Dictionary<uint, string> dlcNames = new Dictionary<uint, string>();
		static readonly HashSet<uint> installedDlcs = new HashSet<uint>();

		/// <summary>The app is never owned here, so the licence check stays in force.</summary>
		public static bool BIsSubscribedApp(AppId_t appID) {
			Debug.Log("Steam: app " + appID.m_AppId + " is not owned by this user (licence refused)");
			return false;
		}

		public static bool BIsDlcInstalled(AppId_t appID) {
			return installedDlcs.Contains(appID.m_AppId);
		}

		public static int GetDLCCount() {
			return dlcs.Count;
		}

		public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize) {
			bool found = iDLC >= 0 && iDLC < dlcs.Count;
			pAppID = found ? dlcs[iDLC] : new AppId_t(0);
			pbAvailable = found;
			pchName = found ? dlcNames[pAppID.m_AppId] : "";
			if (pchName.Length > cchNameBufferSize - 1) {
				pchName = pchName.Substring(0, Math.Max(0, cchNameBufferSize - 1));
			}
			return found;
		}

		/// <summary>Test hook, not Steam API: lists a DLC of the app and marks it installed or not.
		/// Nothing but a test's own call marks one.</summary>
		public static void StandInMarkDlcInstalled(AppId_t appID, bool installed, string name = "") {
			if (!dlcNames.ContainsKey(appID.m_AppId)) {
				dlcs.Add(appID);
			}
			dlcNames[appID.m_AppId] = name;
			if (installed) {
				installedDlcs.Add(appID.m_AppId);
			} else {
				installedDlcs.Remove(appID.m_AppId);
			}
		}
	}

	public static class SteamFriends {
		/// <summary>The one user signed in to the client.</summary>
		internal static readonly CSteamID localUser = new CSteamID(76561197960265729UL);

		public static string GetPersonaName() {
			return Environment.UserName;
		}

		/// <summary>Names are known only for the local user; others answer empty.</summary>
		public static string GetFriendPersonaName(CSteamID steamIDFriend) {
			return steamIDFriend.m_SteamID == localUser.m_SteamID ? GetPersonaName() : "";
		}

		public static int GetFriendCount(EFriendFlags iFriendFlags) {
			return 0;
		}

		/// <summary>There are no friends: every index answers the nil id.</summary>
		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) {
			return new CSteamID(0);
		}

		public static bool InviteUserToGame(CSteamID steamIDFriend, string pchConnectString) {
			Debug.LogWarning("Steam: " + steamIDFriend + " is not a friend, no invitation sent (" + pchConnectString + ")");
			return false;
		}

		public static void ActivateGameOverlay(string pchDialog) {
			Debug.Log("Steam: overlay '" + pchDialog + "' would open here");
		}
	}

	public static class SteamUserStats {
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly HashSet<string> achievements = new HashSet<string>();
		static readonly List<string> unlockedSinceStore = new List<string>();
		static readonly List<string> leaderboards = new List<string>();
		static readonly Dictionary<ulong, int> localScores = new Dictionary<ulong, int>();
		static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();

		static ulong GameId {
			get { return (ulong)new CGameID(SteamUtils.GetAppID()); }
		}

		public static bool RequestCurrentStats() {
			SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamFriends.localUser });
			return true;
		}

		public static bool GetStat(string pchName, out int pData) {
			return stats.TryGetValue(pchName, out pData);
		}

		public static bool SetStat(string pchName, int nData) {
			stats[pchName] = nData;
			return true;
		}

		public static bool SetAchievement(string pchName) {
			if (achievements.Add(pchName)) {
				unlockedSinceStore.Add(pchName);
			}
			return true;
		}

		/// <summary>Steam API that src/ does not call, here for tests to read achievements back.</summary>
		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			pbAchieved = achievements.Contains(pchName);
			return true;
		}

		/// <summary>Answers with UserStatsStored_t, after one UserAchievementStored_t per newly unlocked achievement.</summary>
		public static bool StoreStats() {
			foreach (string name in unlockedSinceStore) {
				SteamAPI.Post(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name });
			}
			unlockedSinceStore.Clear();
			SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo) {
			stats.Clear();
			if (bAchievementsToo) {
				achievements.Clear();
				unlockedSinceStore.Clear();
			}
			return true;
		}

		/// <summary>Boards are configured on Steam's side; any board the game names counts as configured.</summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) {
			if (!leaderboards.Contains(pchLeaderboardName)) {
				leaderboards.Add(pchLeaderboardName);
			}
			var board = new SteamLeaderboard_t((ulong)leaderboards.IndexOf(pchLeaderboardName) + 1);
			return SteamAPI.PostResult(new LeaderboardFindResult_t { m_hSteamLeaderboard = board, m_bLeaderboardFound = 1 });
		}

		/// <summary>Higher scores rank first; with one user, an entry always ranks 1.</summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) {
			int previous;
			bool hadScore = localScores.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out previous);
			int kept = hadScore && eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest ? Math.Max(previous, nScore) : nScore;
			localScores[hSteamLeaderboard.m_SteamLeaderboard] = kept;
			return SteamAPI.PostResult(new LeaderboardScoreUploaded_t {
				m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore,
				m_bScoreChanged = (byte)(!hadScore || kept != previous ? 1 : 0),
				m_nGlobalRankNew = 1, m_nGlobalRankPrevious = hadScore ? 1 : 0
			});
		}

		/// <summary>Global takes ranks nRangeStart..nRangeEnd; around-user takes them relative to the
		/// user's rank, and nothing when the user has no entry.</summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) {
			var entries = new List<LeaderboardEntry_t>();
			int score;
			if (localScores.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out score)) {
				var entry = new LeaderboardEntry_t { m_steamIDUser = SteamFriends.localUser, m_nGlobalRank = 1, m_nScore = score };
				int offset = eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser ? entry.m_nGlobalRank : 0;
				if (entry.m_nGlobalRank >= offset + nRangeStart && entry.m_nGlobalRank <= offset + nRangeEnd) {
					entries.Add(entry);
				}
			}
			downloads.Add(entries.ToArray());
			return SteamAPI.PostResult(new LeaderboardScoresDownloaded_t {
				m_hSteamLeaderboard = hSteamLeaderboard,
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count),
				m_cEntryCount = entries.Count
			});
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax) {
			LeaderboardEntry_t[] entries = downloads[(int)hSteamLeaderboardEntries.m_SteamLeaderboardEntries - 1];
			bool found = index >= 0 && index < entries.Length;
			pLeaderboardEntry = found ? entries[index] : default(LeaderboardEntry_t);
			return found;
		}
	}
}
