/*
 * Process-wide build and feature switches, held as static fields that other code reads directly.
 */
using UnityEngine;

public class GameConfig {
    public static string versionNumber = "1.13.01";
    public static bool isRelease = true;
	public static bool isBeta = false;
    public static bool isDebug = false;

    public static bool hasSinglePlayerCampaignMode = true;
    public static StandalonePlatform StandalonePlatform = StandalonePlatform.Steam;
    public static bool hasToDownloadDatabases = false;
    public static bool detectSystemLanguage = false;
    public static bool isVideoCaptureMode = false;
    public static bool isScreenShotMode = false;
    public static bool testingOnlineRankFeaturesUsingLocal = false;
    public static bool isPressCopy = false;
    public static bool isKioskMode = false;

    public static bool unlockAllMPRobots = false;

    public static int maxTournament = 4;
    /// <summary>
    /// Copied from maxTournament when the class initializes, so both start at 4, and a later change
    /// to maxTournament does not carry over to this field.
    /// </summary>
    public static int maxTournamentQB = maxTournament;

    public static BuildEnvironment buildEnvironment = BuildEnvironment.PROD;
}
