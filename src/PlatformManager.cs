/*
 * Single persistent entry point for platform services: achievements, stats, leaderboards, friends,
 * invitations, DLC, presence and network auth data. When GameConfig selects Steam, calls are
 * forwarded to a SteamAPIManager created in Init; otherwise most methods return fixed defaults or
 * do nothing. Results come back to callers through the public events, which the handler methods
 * raise. Init must run first when Steam is selected, because steamManager is only created there
 * and the Steam-backed calls dereference it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlatformManager : PersistentMonoSingleton<PlatformManager>
{
    // PROGRESS

    public string lastInvitationMessage { get; private set; }

    /// <summary>
    /// Raised from Init with the Steam initialization result, and from the iOS and Android
    /// authentication handlers.
    /// </summary>
    public event Action<bool> OnAuthenticate;
    /// <summary>
    /// Carries success for achievement reports from the iOS and Android handlers; Steam unlocks do
    /// not raise it here.
    /// </summary>
    public event Action<bool> OnAchievementUnlocked;
    /// <summary>
    /// Receives the player's index in the list and the downloaded entries, forwarded from the Steam
    /// download callback.
    /// </summary>
    public event Action<int, List<LeaderboardItemData>> OnLeaderboardScoresDownloaded;
    public event Action<string> OnInvitationReceived;
    public event Action<bool, bool> OnLicenseChanged;

    /// <summary>
    /// Raised only by GetCustomNetwokAuthData, with the success flag set to true.
    /// </summary>
    public event Action<bool, AuthenticationValues> OnCustonNetworkAuthDataReceived;

    public event Action<OnlineMultiplayerCheckResult> OnCheckAllowOnlineMultiplayerResult;

    public enum OnlineMultiplayerCheckResult
    {
        Error,
        TooYoung,
        NotAllowed,
        NotAllowedAlreadyShownPopup,
        Okay
    }

    // OBJECT

    private SteamAPIManager steamManager;

    /// <summary>
    /// Stops a second Init from subscribing the Steam invitation handler again, and keeps Update
    /// idle until Init has run.
    /// </summary>
    private bool hasBeenInitialized = false;

    public override void Init()
    {
        if (hasBeenInitialized) {
            return;
        }

        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            steamManager = new SteamAPIManager();
            steamManager.Init();
            // Routes Steam invitations through HandleOnSteamInvitationReceived, which stores the
            // message and raises OnInvitationReceived.
            steamManager.OnInvitationReceived += HandleOnSteamInvitationReceived;
            if (OnAuthenticate != null) {
                // Only listeners attached before Init hear this initial result.
                OnAuthenticate(steamManager.IsInitialized);
            }
        }

        Authenticate();

        hasBeenInitialized = true;
    }

    private void Update()
    {
        if (!hasBeenInitialized) {
            return;
        }
        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            // Drives the Steam manager once per frame after Init.
            steamManager.Update();
        }
    }

    public void Authenticate()
    {
    }

    public void StartCheckAllowedOnlineMultiplayer()
    {
        if (OnCheckAllowOnlineMultiplayerResult != null) {
            // Reports Okay synchronously, within this call; with no subscriber the request has no
            // effect.
            OnCheckAllowOnlineMultiplayerResult(OnlineMultiplayerCheckResult.Okay);
        }
    }

    public bool CheckAllowedLeaderboards()
    {
        return true;
    }

    public enum PresenceStatus
    {
        Normal,
        Tournament,
        QuickBattle,
        Local2P,
        Online2P,
    }

    public void SetPresenceStatus(PresenceStatus presenceStatus)
    {
    }

    public void HandleOnIosUserAuthenticated()
    {
        if (OnAuthenticate != null) {
            OnAuthenticate(true);
        }
    }

    private void HandleOnIosUserFailedToAuthenticate(string error)
    {
        Debug.Log("IOS FAILED TO AUTHENTICATE: " + error);

        if (OnAuthenticate != null) {
            OnAuthenticate(false);
        }
    }

    public void HandleOnIosReportAchievementFinished(string achievementId)
    {
        Debug.Log("IOS REPORT ACHIEVEMENT FINISHED: " + achievementId);

        if (OnAchievementUnlocked != null) {
            OnAchievementUnlocked(true);
        }
    }

    private void HandleOnIosReportAchievementFailed(string error)
    {
        Debug.Log("IOS REPORT ACHIEVEMENT FAILED: " + error);

        if (OnAchievementUnlocked != null) {
            OnAchievementUnlocked(false);
        }
    }

    private void HandleOnAndroidUserAuthenticate(bool success)
    {
        Debug.Log("AUTHENTICATED: " + success);

        if (OnAuthenticate != null) {
            OnAuthenticate(success);
        }
    }

    public bool CheckRobotValid(RBRobot robot)
    {
        // Accepts only human robots on a local controller; both robot.robot and robot.Controller
        // are read, so neither may be null.
        bool isValid = !robot.robot.isAI && robot.Controller.IsLocal;

        return isValid;
    }

    public void UnlockAchievement(AchievementData achievementData, RBRobot robot = null)
    {
        // A null robot skips the check, so calls without a robot go straight on to the trial test.
        if (robot != null && !CheckRobotValid(robot)) {
            return;
        }

        if (GetIsTrial()) {
            return;
        }

        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            // Non-Steam configurations only log the unlock.
            steamManager.UnlockAchievement(achievementData.Id);
        }

        Debug.Log("***** Achievement Unlocked: " + achievementData.Id + " *****");
    }

    public void UpdateAchievementProgress(AchievementData achievementData, int addedValue, RBRobot robot = null)
    {
        if (robot != null && !CheckRobotValid(robot)) {
            return;
        }

        if (GetIsTrial()) {
            return;
        }

        // The running total is kept in the save data under the progress prefix, an underscore and
        // the achievement id, and this method only stores it without sending it to Steam.
        string id = GameSaveDataId.AchievementProgress + "_" + achievementData.Id;
        int currentValue = GameSaveManager.RetrieveIntValue(id);
        int newValue = currentValue + addedValue;
        // Example: a stored 3 plus addedValue 2 gives newValue 5; against a target value of 10
        // that is 50 percent and not complete. Float division means a target of 0 yields Infinity
        // or NaN instead of throwing.
        float percent = (float)newValue / (float)achievementData.value * 100;
        bool complete = newValue >= achievementData.value;

        GameSaveManager.StoreIntValue(id, newValue);

        Debug.Log("***** Achievement Progress Updated: " + achievementData.Id + ", value " + newValue + " *****");
    }

    public void ResetAllAchievements()
    {
        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            steamManager.ResetAllAchievements();
        }

        Debug.Log("***** RESET ALL ACHIEVEMENTS *****");
    }

    public void StartPlaySession()
    {
    }

    public void EndPlaySession()
    {
    }

    public void PausePlaySession()
    {
    }

    public void ResumePlaySession()
    {
        // Resuming calls RefreshDLC, which only logs.
        RefreshDLC();
    }

    public void UpdateGameProgressStat()
    {
        if (GetIsTrial()) {
            return;
        }

        float gameProgress = Stats.GetGameProgress();
    }

    public void UpdateStatValue(string statId, int statValue, bool isCumulative, RBRobot robot = null)
    {
        if (robot != null && !CheckRobotValid(robot)) {
            return;
        }

        if (GetIsTrial()) {
            return;
        }

        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            // isCumulative is passed through unchanged; its meaning is up to the Steam manager.
            steamManager.UpdateStatValue(statId, statValue, isCumulative);
        }

        Debug.Log("***** Update Stat Value: " + statId + ", value " + statValue + " *****");
    }

    private void HandleOnAndroidAchievementProgressReported(bool success)
    {
        Debug.Log("Achievement Progress Reported: " + success);

        if (OnAchievementUnlocked != null) {
            OnAchievementUnlocked(success);
        }
    }

    public void ShowAchievementsUI()
    {
        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            steamManager.ShowAchievementsOverlay();
        }
    }

    public void ShowLeaderboardsUI()
    {
        Debug.Log("Show achievements UI");
    }

    public void UploadLeaderboardScore(LeaderboardData leaderboardData, int score)
    {
        OnScreenLog.Add("UploadLeaderboardScore: " + score);

        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            steamManager.UploadLeaderboardScore(leaderboardData.Id, score);
        }
    }

    private void HandleOnAndroidScoreReported(bool success)
    {
        Debug.Log("Android score reported: " + success);
    }

    public void RetrieveLeaderboardScoreList(LeaderboardData leaderboardData)
    {
		// These local star totals are only logged; the Steam request below does not use them.
		int stars = GameSaveManager.RetrieveIntValue(GameSaveDataId.stars);
		int totalStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.totalStars);
		OnScreenLog.Add("RetrieveLeaderboardScoreList local value: stars = " + stars + ", totalStars = " + totalStars);

        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            // Subscribed before the download starts so the result is not missed; the handler
            // removes itself once a result arrives.
            steamManager.OnLeaderboardScoresDownloaded += HandleOnSteamLeaderboardScoresDownloaded;
            steamManager.DownloadLeaderboardScoreList(leaderboardData.Id, false);
        }
    }

    private void HandleOnSteamLeaderboardScoresDownloaded(int myIndex, List<LeaderboardItemData> leaderboardItemDataList)
    {

        OnScreenLog.Add("HandleOnSteamLeaderboardScoresDownloaded myIndex = " + myIndex);

        // Unsubscribes to match the subscription made when the download was requested.
        steamManager.OnLeaderboardScoresDownloaded -= HandleOnSteamLeaderboardScoresDownloaded;

        if (OnLeaderboardScoresDownloaded != null) {
            OnLeaderboardScoresDownloaded(myIndex, leaderboardItemDataList);
        }
    }

    public List<PlatformFriendData> RetrieveFriendList()
    {
        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            return steamManager.friendList;
        }
        // Non-Steam configurations get a new empty list.
        return new List<PlatformFriendData>();
    }

    public string[] RetrieveFriendIdArray()
    {
        List<PlatformFriendData> friendList = RetrieveFriendList();
        string[] friendIdArray = new string[friendList.Count];
        for (int i = 0; i < friendList.Count; i++) {
            // Fills the array with username, not userId; an empty friend list gives an empty
            // array.
            friendIdArray[i] = friendList[i].username;
        }
        return friendIdArray;
    }

    public void InviteToGame(string friendName, string message)
    {
        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            steamManager.InviteToGame(friendName, message);
        }
    }

    private void HandleOnSteamInvitationReceived(string invitationMessage)
    {
        // Kept so the invitation can be read later through lastInvitationMessage until
        // ClearLastInvite resets it.
        lastInvitationMessage = invitationMessage;

        if (OnInvitationReceived != null) {
            OnInvitationReceived(invitationMessage);
        }
    }

    private void HandleOnXboxLiveInvitationReceived(string invitationMessage)
    {
        // Same handling as the Steam handler: store the message, then notify.
        lastInvitationMessage = invitationMessage;

        if (OnInvitationReceived != null) {
            OnInvitationReceived(invitationMessage);
        }
    }

    public bool IsDLCInstalled(string dlcId)
    {
        Debug.Log("Platform Manager IsDLCInstalled " + dlcId);

        if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
            return steamManager.IsDLCInstalled(dlcId);
        }
        // Without Steam no DLC counts as installed.
        return false;
    }

    public void RefreshDLC()
    {
        Debug.Log("Refreshing platform DLC");
    }

    public void ShowDLC(DLCData dlcData)
    {
        Debug.Log("Showing platform DLC");
        // Builds the Steam store address from the DLC's platformID and opens it with
        // Application.OpenURL.
        string url = "http://store.steampowered.com/app/" + dlcData.platformID + "?beta=0";
        Application.OpenURL(url);
    }

    public bool IsAuthenticated {
        get {
            if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
                return steamManager.IsInitialized;
            }
            // Without Steam the user counts as authenticated.
            return true;
        }
    }

    public string UserName {
        get {
            if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
                return steamManager.UserName;
            }
            // Fixed fallback name, which GetCustomNetwokAuthData also uses as the auth user id.
            return "User";
        }
    }

    public string RetrieveUserNameByUserId(string userId)
    {
        // No lookup is done; the id is returned as the name.
        return userId;
    }

    public List<PlatformFriendData> RetrievePlaceholderFriendList()
    {
        return new List<PlatformFriendData>() {
            new PlatformFriendData("Friend 1"),
            new PlatformFriendData("Friend 2"),
            new PlatformFriendData("Friend 3")
        };
    }

    public List<LeaderboardItemData> RetrievePlaceholderLeaderboardScoreList(out int myIndex)
    {
        myIndex = 0;
        List<LeaderboardItemData> leaderboardItemDataList = new List<LeaderboardItemData>();
        // Builds 100 fake entries. Random.Range with ints excludes the upper bound, so scores run
        // from 0 to 999, and entry 0 is marked as the player's.
        for (int i = 0; i < 100; i++) {
            bool mine = (i == 0);
            int randomStars = UnityEngine.Random.Range(0, 1000);
            if (mine) {
                myIndex = i;
            }

            leaderboardItemDataList.Add(new LeaderboardItemData(
                "User",
                0,
                "User " + (i + 1),
                randomStars,
                mine));
        }

        int lastRank = 1;
        // OrderByDescending is stable, so equal scores keep creation order and the player's entry
        // comes first among ties.
        var leaderboardItemDataSortedByDecendingScore = leaderboardItemDataList.OrderByDescending(i => i.score).ToList<LeaderboardItemData>();
        foreach (LeaderboardItemData itemData in leaderboardItemDataSortedByDecendingScore) {
            // Ranks are consecutive from 1, even for ties. Example: if the player's score is third
            // highest, its rank is 3 and myIndex becomes 2, its position in the returned list.
            itemData.rank = lastRank;
            lastRank++;

            if (itemData.isMine) {
                myIndex = itemData.rank - 1;
            }
        }

        return leaderboardItemDataSortedByDecendingScore;
    }

    public void StartedMultiplayer()
    {
    }

    public void StoppedMultiplayer()
    {
    }

    public void ShowMoreInfoForUser(string userId)
    {
    }

    public void StartMultiplayerRound()
    {
    }

    public void EndMultiplayerRound()
    {
    }

    public void ClearLastInvite()
    {
        lastInvitationMessage = null;
    }

    public void GetCustomNetwokAuthData()
    {
        // Nothing is built unless someone is listening.
        if (OnCustonNetworkAuthDataReceived != null) {
            // UserName becomes the user id passed to AuthenticationValues.
            AuthenticationValues authValues = new AuthenticationValues(PersistentMonoSingleton<PlatformManager>.Instance.UserName);
            if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
                // Only Steam sets an auth type; elsewhere the AuthenticationValues default stays.
                authValues.AuthType = CustomAuthenticationType.Steam;
            }
            OnCustonNetworkAuthDataReceived(true, authValues);
        }
    }

    public bool GetIsTrial()
    {
        // Returns false, so every trial gate in this class lets the call through.
        return false;
    }

    public bool GetIsTrialValid()
    {
        return true;
    }

    public void ShowGameInStore()
    {
    }

    public bool isXboxOneX()
    {
        return false;
    }
}
