/*
 * Wraps Steamworks.NET for achievements, stats, leaderboards, friend invites and DLC checks. Init
 * must run first: it quits the app outside a valid Steam session, registers the callbacks and
 * builds the friend and DLC lookup tables once. Update is meant to be called regularly; it retries
 * the stats request until Steam accepts it and flushes stat or achievement changes, which other
 * methods only mark through hasToStoreStats. Leaderboard work is asynchronous: a find request
 * lands in OnLeaderboardFindResult, which uploads or starts a download, and downloaded entries
 * reach listeners through OnLeaderboardScoresDownloaded.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SteamAPIManager
{
	/// <summary>
	/// Fires with the index of the local player's entry (0 if none matched) and the entries in
	/// download order.
	/// </summary>
	public event Action<int, List<LeaderboardItemData>> OnLeaderboardScoresDownloaded;
    /// <summary>
    /// Carries the connect string of a rich presence join request.
    /// </summary>
    public event Action<string> OnInvitationReceived;

    /// <summary>
    /// One entry per friend, duplicates by name included; rebuilt only in Init.
    /// </summary>
    public List<PlatformFriendData> friendList { get; private set; }

    /// <summary>
    /// App id as a game id, used to ignore stats and achievement callbacks for other games.
    /// </summary>
    private CGameID gameId;
    /// <summary>
    /// Stays false until RequestCurrentStats succeeds, so Update keeps retrying.
    /// </summary>
    private bool hasRequestedStats;
    /// <summary>
    /// Pending-write flag set by stat and achievement changes and cleared only when StoreStats
    /// succeeds.
    /// </summary>
    private bool hasToStoreStats;
    /// <summary>
    /// Kept in fields so the callback registrations stay referenced for the manager's lifetime.
    /// </summary>
    protected Callback<UserStatsStored_t> 				userStatsStored;
	protected Callback<UserAchievementStored_t> 		userAchievementStored;
    protected Callback<GameRichPresenceJoinRequested_t> gameRichPresenceJoinRequested;

    /// <summary>
    /// Each routes one kind of asynchronous Steam reply to its handler method.
    /// </summary>
    private CallResult<LeaderboardFindResult_t> 		leaderboardFindResult;
	private CallResult<LeaderboardScoresDownloaded_t> 	leaderboardScoresDownloaded;
	private CallResult<LeaderboardScoreUploaded_t> 		leaderboardScoreUploaded;

	/// <summary>
	/// Handle from the most recent successful find, used by the upload and download that follow it.
	/// </summary>
	private SteamLeaderboard_t steamLeaderboard;
	/// <summary>
	/// Chooses whether the next find result uploads currentLeaderboardScore; downloads set it
	/// false.
	/// </summary>
	private bool shouldUploadScore;
	/// <summary>
	/// Chooses a top-of-board request over one centred on the user; also stops the empty-result
	/// fallback from repeating.
	/// </summary>
	private bool tryToDownloadGlobal;
	/// <summary>
	/// Remembered so an empty around-user download can be retried as a global one.
	/// </summary>
	private string leaderboardId;

	/// <summary>
	/// Friend persona name to Steam id; the first id wins when names repeat.
	/// </summary>
	private Dictionary<string, CSteamID> friendDictionary;
    /// <summary>
    /// Keyed by each DLC's app id as a decimal string, not by its display name.
    /// </summary>
    private Dictionary<string, SteamDLCData> dlcDictionary;

    private int currentLeaderboardScore;
    /// <summary>
    /// Set by DownloadLeaderboardScoreList and run after every successful find;
    /// UploadLeaderboardScore leaves it as is, so an upload after a download also triggers a
    /// download.
    /// </summary>
    private Action onLeaderboardFoundAction;

    public void Init()
    {
        Debug.Log("Init Steam API Manager");

        // A local steam_appid.txt is removed; if it cannot be, the app quits.
        if (File.Exists("steam_appid.txt"))
        {
            try
            {
                File.Delete("steam_appid.txt");
            }
            catch (Exception exception)
            {
                Debug.Log(exception.Message);
            }

            if (File.Exists("steam_appid.txt"))
            {
                Debug.LogError("Cannot delete steam_appid.txt. Quitting...");
                Application.Quit();
            }
        }

        // This will fail if the Steam client is not open
        if (!IsInitialized)
        {
            Application.Quit();
        }

        // Do not initialize the gameplay if not Steam...
        if(!SteamApps.BIsSubscribedApp(new AppId_t(RBGameProperties.STEAM_APP_ID)))
        {
            // Quits when the Steam user does not own the configured app id.
            Application.Quit();
        }

        gameId = new CGameID(SteamUtils.GetAppID());

        // Cache the GameID for use in the Callbacks
        userStatsStored               = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		userAchievementStored         = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
        gameRichPresenceJoinRequested = Callback<GameRichPresenceJoinRequested_t>.Create(OnGameRichPresenceJoinRequested);

        // Leadearboard result handling
        leaderboardFindResult   	   = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
        leaderboardScoresDownloaded    = CallResult<LeaderboardScoresDownloaded_t>.Create(HandleOnLeaderboardScoresDownloaded);
		leaderboardScoreUploaded 	   = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

        // Friend and DLC tables are snapshots taken here and not refreshed later.
        CreateFriendDictionary();

        // get a count of the number of DLC apps for this game
        CreateDLCDictionary();
    }

    public void Update()
    {
        // This will fail if the Steam client is not open
        if (!IsInitialized)
        {
            Application.Quit();
        }

        // Request user's stats.
        if (!hasRequestedStats)
        {
            // Retried on later frames until Steam accepts the request.
            bool isSucess =  SteamUserStats.RequestCurrentStats();
            hasRequestedStats = isSucess;
        }

        // Store stats in the Steam database if necessary
        if (hasToStoreStats)
        {
            // Already set any Steam Stats above; now store the changed stats values with Steam
            bool isSuccess = SteamUserStats.StoreStats();
            hasToStoreStats = !isSuccess; // If this failed, we never sent anything to the client, otherwise, clear the 'to store state'
        }
    }

    public void UnlockAchievement(string achievementId)
    {
        if(!IsInitialized)
        {
            Debug.LogWarning("Tried to unlock achievement but SteamManager is not initialized");
            return;
        }

        // Only marks the change; Update later sends it with StoreStats.
        SteamUserStats.SetAchievement(achievementId);
        hasToStoreStats = true;
    }

    public void UpdateStatValue(string statId, int value, bool isCumulative)
    {
        if (!IsInitialized)
        {
            Debug.LogWarning("Tried to set stat but SteamManager is not initialized");
            return;
        }

        // If isCumulative, the stored stat value is added to value
        int finalValue = value;
        // Adds to the stored value, e.g. stored 5 plus value 3 sets 8; otherwise value replaces
        // it.
        if(isCumulative)
        {
            int statValue = 0;
            SteamUserStats.GetStat(statId, out statValue);
            finalValue += statValue;
        }

        SteamUserStats.SetStat(statId, finalValue);
        hasToStoreStats = true;
    }

    public void ResetAllAchievements()
    {
        // Passing true clears achievements along with stats.
        SteamUserStats.ResetAllStats(true);
    }

    public void UploadLeaderboardScore(string leaderboardId, int score)
    {
		if (!IsInitialized)
		{
			Debug.LogWarning("Tried to upload leaderboard score but SteamManager is not initialized");
			return;
		}

		// Kept for the find callback, which does the actual upload.
		this.currentLeaderboardScore = score;
		this.shouldUploadScore = true;

		// Set callback to upload our score
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(leaderboardId);
		// The leaderboard is looked up first; the handle arrives in OnLeaderboardFindResult.
		leaderboardFindResult.Set(hSteamAPICall);
    }

    public void DownloadLeaderboardScoreList(string leaderboardId, bool tryToDownloadGlobal = false)
    {
		if (!IsInitialized)
		{
			Debug.LogWarning("Tried to download leaderboard score list but SteamManager is not initialized");
			return;
		}

        this.leaderboardId = leaderboardId;
        this.tryToDownloadGlobal = tryToDownloadGlobal;
        // Cleared so a find started by this call does not also upload a score.
        this.shouldUploadScore = false;

        OnScreenLog.Add("DownloadLeaderboardScoreList: " + leaderboardId);

        onLeaderboardFoundAction = OnLeaderboardFound_DownloadScoreAction;
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(leaderboardId);
		leaderboardFindResult.Set(hSteamAPICall);
    }

	private void OnLeaderboardFindResult(LeaderboardFindResult_t callback, bool bIOFailure)
	{
        OnScreenLog.Add("OnLeaderboardFindResult (" + bIOFailure + ")");
		OnScreenLog.Add("[" + LeaderboardFindResult_t.k_iCallback + " - LeaderboardFindResult] - " + callback.m_hSteamLeaderboard + " -- " + callback.m_bLeaderboardFound);

		// A not-found result does nothing further, so no upload happens and no download event
		// fires.
		if (callback.m_bLeaderboardFound != 0)
		{
			steamLeaderboard = callback.m_hSteamLeaderboard;

			if (shouldUploadScore)
			{
				OnScreenLog.Add("OnLeaderboardFindResult - currentLeaderboardScore = " + currentLeaderboardScore);
				// ForceUpdate makes Steam keep this score even if the user's stored one is higher.
				SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(steamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, currentLeaderboardScore, null, 0);
				leaderboardScoreUploaded.Set(hSteamAPICall);
			}

            if (onLeaderboardFoundAction != null)
                onLeaderboardFoundAction.Invoke();
		}
	}

    private void OnLeaderboardFound_DownloadScoreAction()
    {
        OnScreenLog.Add("OnLeaderboardFound_DownloadScoreAction");
        //download scores
        SteamAPICall_t hSteamAPICall;

        // Global asks for the range 0 to 999 from the top; around-user asks for up to 299 entries
        // either side of the user's own.
        if (tryToDownloadGlobal)
        {
            hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 999);
        }
        else
        {
            hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -299, 299);
        }

        leaderboardScoresDownloaded.Set(hSteamAPICall);
    }

	private void HandleOnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t callback, bool bIOFailure)
	{
        OnScreenLog.Add("HandleOnLeaderboardScoresDownloaded (" + bIOFailure + "): " + callback.m_cEntryCount);
        OnScreenLog.Add("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + callback.m_hSteamLeaderboard + " -- " + callback.m_hSteamLeaderboardEntries + " -- " + callback.m_cEntryCount);

        // An empty around-user result, e.g. when the user has no score, is retried as a global
        // download of the same board; a global result is passed on even when empty.
        if (callback.m_cEntryCount <= 0 && !tryToDownloadGlobal)
        {
            DownloadLeaderboardScoreList(leaderboardId, true);
            return;
        }

        List<LeaderboardItemData> leaderboardItemDataList = new List<LeaderboardItemData>();
        int playerIndex = 0;

        LeaderboardEntry_t leaderboardEntry;
        for (int i = 0; i < callback.m_cEntryCount; i++)
        {
            // Entries are read by index from the downloaded handle; details are not requested,
            // hence null and 0.
            bool leaderboardGetResult = SteamUserStats.GetDownloadedLeaderboardEntry(callback.m_hSteamLeaderboardEntries, i, out leaderboardEntry, null, 0);
            string itemUserName = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
            // The local player is matched by persona name against UserName, so the last entry with
            // that name sets playerIndex.
            bool isLocalPlayer = itemUserName == UserName;

            if (isLocalPlayer)
            {
                playerIndex = i;
            }

            OnScreenLog.Add("Index " + i + ", userName = " + itemUserName + ", rank = " + leaderboardEntry.m_nGlobalRank);

            LeaderboardItemData leaderboardItemData = new LeaderboardItemData(itemUserName, leaderboardEntry.m_nGlobalRank, itemUserName, leaderboardEntry.m_nScore, isLocalPlayer);
            leaderboardItemDataList.Add(leaderboardItemData);
        }

        if (OnLeaderboardScoresDownloaded != null)
            OnLeaderboardScoresDownloaded.Invoke(playerIndex, leaderboardItemDataList);
	}

	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t callback, bool bIOFailure)
	{
		Debug.Log("[" + LeaderboardScoreUploaded_t.k_iCallback + " - LeaderboardScoreUploaded] - " + callback.m_bSuccess + " -- " + callback.m_hSteamLeaderboard + " -- " + callback.m_nScore + " -- " + callback.m_bScoreChanged + " -- " + callback.m_nGlobalRankNew + " -- " + callback.m_nGlobalRankPrevious);
	}

    public void InviteToGame(string friendId, string message)
    {
        if (!IsInitialized)
        {
            Debug.LogWarning("Tried to invite to game but SteamManager is not initialized");
            return;
        }

        // friendId is a persona name key from CreateFriendDictionary; an unknown name throws
        // KeyNotFoundException.
        CSteamID friendSteamId = friendDictionary[friendId];
        SteamFriends.InviteUserToGame(friendSteamId, message);
    }

    public bool IsDLCInstalled(string name)
    {
        Debug.LogWarning("Checking if the following DLC is installed: " + name);
        if (!IsInitialized)
        {
            Debug.LogWarning("Tried to check if DLC is installed but SteamManager is not initialized");
            return false;
        }

        // name must be the DLC app id as decimal text, matching the dictionary keys; anything else
        // returns false.
        if (!dlcDictionary.ContainsKey(name))
        {
            Debug.LogWarning("Not found in DLC dictionary.");
            return false;
        }

        SteamDLCData dlcData = dlcDictionary[name];
        bool installed = false;

        // Any exception from the check is logged and reported as not installed.
        try
        {
            installed = SteamApps.BIsDlcInstalled(dlcData.appId);
        }
        catch(Exception e)
        {
            Debug.Log("Error thrown during Steam DLC check: " + e.Message);
        }

        return installed;
	}

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // Callbacks for other games' ids are ignored.
        if ((ulong)gameId == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("StoreStats - success");
            }
            else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
            {
                Debug.Log("StoreStats - some failed to validate");
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)gameId;
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }
    
    private void OnAchievementStored(UserAchievementStored_t Callback)
    {
        if ((ulong)gameId == Callback.m_nGameID)
        {
            // Zero max progress means a full unlock; otherwise it is a progress notification.
            if (Callback.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + Callback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + Callback.m_rgchAchievementName + "' progress callback, (" + Callback.m_nCurProgress + "," + Callback.m_nMaxProgress + ")");
            }
        }
    }

    public void ShowAchievementsOverlay()
    {
        if (!IsInitialized)
        {
            Debug.LogWarning("Tried to show the achievements overlay but SteamManager is not initialized");
            return;
        }

        // Opens the Steam overlay on its achievements page.
        SteamFriends.ActivateGameOverlay("Achievements");
    }

    public bool IsInitialized
    {
        get
        {
            // Any exception while reading SteamManager.Initialized counts as not initialized.
            try
            {
                return SteamManager.Initialized;
            }
            catch (Exception e)
            {
                Debug.Log("Can't access SteamManager: " + e);
                return false;
            }
        }
    }

    public string UserName
    {
        get
        {
            // Without Steam, falls back to the localized player-one text in upper case.
            if (IsInitialized)
            {
                return SteamFriends.GetPersonaName();
            }
            else
            {
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_one").ToUpper();
            }
        }
    }

    private void CreateFriendDictionary()
    {
        friendList = new List<PlatformFriendData>();
        friendDictionary = new Dictionary<string, CSteamID>();

        CSteamID friendSteamId;
        string friendName;

        // All friend relationship types are counted and enumerated.
        int count = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagAll);
        for (int i = 0; i < count; i++)
        {
            friendSteamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagAll);
            friendName = SteamFriends.GetFriendPersonaName(friendSteamId);

            friendList.Add(new PlatformFriendData(friendName));

            // Duplicate names stay in friendList but only the first id is kept for invites.
            if (!friendDictionary.ContainsKey(friendName))
            {
                friendDictionary.Add(friendName, friendSteamId);
            }
        }
    }

    private void OnGameRichPresenceJoinRequested(GameRichPresenceJoinRequested_t callback)
    {
        string friendName = SteamFriends.GetFriendPersonaName(callback.m_steamIDFriend);
        Debug.Log(friendName + " has sent the message " + callback.m_rgchConnect);

        // m_rgchConnect is forwarded unchanged to listeners.
        if (OnInvitationReceived != null)
            OnInvitationReceived(callback.m_rgchConnect);
    }

    private void CreateDLCDictionary()
    {
        int dlcCount = SteamApps.GetDLCCount();
        dlcDictionary = new Dictionary<string, SteamDLCData>();

        for (int i = 0; i < dlcCount; i++)
        {
            AppId_t pAppID;
            bool pbAvailable;
            string pchName;

            // The name buffer size passed is 128 characters.
            bool success = SteamApps.BGetDLCDataByIndex(i, out pAppID, out pbAvailable, out pchName, 128);
            SteamDLCData newDLCData = new SteamDLCData(pAppID, pchName, pbAvailable);

            string pAppIdString = pAppID.m_AppId.ToString();
            Debug.Log("FOUND STEAM DLC DATA: " + pAppIdString + " - " + pchName + " - " + pbAvailable);

            // Repeated app ids keep the first entry.
            if(!dlcDictionary.ContainsKey(pAppIdString))
                dlcDictionary.Add(pAppIdString, newDLCData);
        }
    }
}

/// <summary>
/// Plain holder for one DLC's app id, name and availability flag as Steam reported them at Init.
/// </summary>
public class SteamDLCData
{
    public AppId_t appId;
    public string name;
    public bool available;

    public SteamDLCData(AppId_t appId, string name, bool available)
    {
        this.appId = appId;
        this.name = name;
        this.available = available;
    }
}
