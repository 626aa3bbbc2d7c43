/*
 * Names the keys of the saved game's string dictionary and gives the starting value for many of
 * them. GameSaveManager copies defaultList into a fresh dictionary when no usable save exists,
 * adds a key's default from it when a lookup finds the key missing, and writes it back when a
 * value is reset. Every value is a string: booleans as "True" or "False", counts as decimal text,
 * and lists as comma-joined items. Keys with no entry in defaultList fall back to whatever default
 * the calling accessor passes, and a warning is logged.
 */
using System.Collections.Generic;

public class GameSaveDataId
{
    /// <summary>
    /// These fields are static but not readonly; defaultList captures their values once when the
    /// class initialises, so reassigning a key later changes lookups without changing its default.
    /// </summary>
    public static string currentBattleIndex   = "currentBattleIndex";
    public static string hasShownPopUp        = "hasShownPopUp";
    public static string hasShownEquipTutorial = "hasShownEquipTutorial";
    public static string hasShownComboTutorial = "hasShownComboTutorial";
    public static string hasShownComboTutorialAgain = "hasShownComboTutorialAgain";

    /// <summary>
    /// Prefix only: HasUserDrawCard appends an underscore and a card id, so "hack" becomes
    /// "hasShownCard_hack", the same string as hasShownHackCard below. It has no entry in
    /// defaultList.
    /// </summary>
    public static string hasShownCard = "hasShownCard";

    /// <summary>
    /// Each card key here is the prefix, an underscore and a suffix, and all of them default to
    /// "False", so a fresh save reports every card as not yet shown.
    /// </summary>
    public static string hasShownHackCard      = "hasShownCard_hack";
    public static string hasShownGlitchCard    = "hasShownCard_glitch";
    public static string hasShownSwapCard      = "hasShownCard_swap";
    public static string hasShownLockCard      = "hasShownCard_lock";
    public static string hasShownEnergyCard    = "hasShownCard_energy";
    public static string hasShownDamageCard    = "hasShownCard_damage";
    public static string hasShownUpgradeEither = "hasShownCard_upgradeEither";
    public static string hasShownStandardBoostCard = "hasShownCard_standardBoost";
    public static string hasShownCashCard = "hasShownCard_cash";
    public static string hasShownBountyCard = "hasShownCard_bounty";
    /// <summary>
    /// No default entry: a read through GameSaveManager gets the accessor's own default, such as 0
    /// for RetrieveIntValue, and logs a warning.
    /// </summary>
    public static string numDrawnBoosts = "numDrawnBoosts";

    public static string hasShownUberHackCard      = "hasShownCard_uberhack";
    public static string hasShownUberGlitchCard    = "hasShownCard_uberglitch";
    public static string hasShownUberSwapCard      = "hasShownCard_uberswap";
    public static string hasShownUberLockCard      = "hasShownCard_uberlock";
    public static string hasShownComboMessage      = "hasShownCard_combo";
    public static string hasShownBackCard          = "hasShownCard_back";

    public static string hasShownBoobyTrapBoostCard = "hasShownCard_boobyTrapBoost";
    public static string hasShownBoostKillerCard     = "hasShownCard_boostKiller";
    public static string hasShownDiversionBoostCard = "hasShownCard_diversionBoost";
    public static string hasShownBoostX2Card        = "hasShownCard_boostX2";
    public static string hasShownDeflectorBoostCard = "hasShownCard_deflectorBoost";
    public static string hasShownInverterBoostCard = "hasShownCard_inverterBoost";
    public static string hasShownRewireBoostCard = "hasShownCard_rewireBoost";

    public static string hasSeenSuccessAttackMessage = "hasSeenSuccessAttackMessage";
    public static string hasSeenFailAttackMessage    = "hasSeenFailAttackMessage";
    public static string hasSeenDrawAttackMessage    = "hasSeenDrawAttackMessage";
    public static string hasSeenHelpModeMessage      = "hasSeenHelpModeMessage";
    public static string hasSeenOverkillMessage      = "hasSeenOverkillMessage";

    //Memu Menu
    public static string ownedRobotIdList     = "ownedRobotIdList";
    /// <summary>
    /// List keys default to an empty string, which RetrieveListValue turns into an empty list;
    /// items are stored joined by commas, so an id must not contain a comma.
    /// </summary>
    public static string ownedMPRobotIdList   = "ownedMPRobotIdList";
    public static string newRobotIdList       = "newRobotIdList";
    public static string newMPRobotIdList     = "newMPRobotIdList";
    /// <summary>
    /// The key text ends in a space, and saved data is stored under that exact string, so editing
    /// it would make existing saves miss the owned arenas.
    /// </summary>
    public static string ownedArenaIdList     = "ownedArenaIdList " ;
    /// <summary>
    /// Defaults to the string form of HexMapId.None rather than to an empty string.
    /// </summary>
    public static string newUnlockedArenaId   = "newUnlockedArenaId"  ;
    public static string ownedSpecialBoostIdList = "ownedSpecialBoostIdList";

    /// <summary>
    /// tournamentBestStars, quickBattleBestRank and currentQuickBattleIndex have no defaultList
    /// entry and take the accessor's default when first read.
    /// </summary>
    public static string tournamentBestStars = "tournamentBestStars";
    public static string currentTournamentIndex = "currentTournamentIndex";
    public static string quickBattleBestRank = "quickBattleBestRank";
    public static string currentQuickBattleIndex = "currentQuickBattleIndex";
    public static string comboCount = "comboCount";

    //Analytics
    public static string tournamentCount = "tournamentCount";
    public static string arenaCount      = "arenaCount";

    //Settings Option
    public static string isPopUpHelpEnabled = "isPopUpHelpEnabled";
    public static string isFastLoadEnabled  = "isFastLoadEnabled";

    public static string loadScreenCount = "loadScreenCount" ;

    //New Unlock
    public static string isQuickBattleModeUnlocked = "isQuickBattleModeUnlocked";
    public static string is2PModeUnlocked = "is2PModeUnlocked";

    //Quick Battle
    public static string winsInARow = "winsInARow";
    public static string winsInTotal = "winsInTotal";
    public static string totalStars  = "totalStars";

    //Quick Battle Rank
    public static string stars       = "stars";
    public static string seasonId    = "seasonId";
    public static string crown       = "crown";
    public static string newUnlockedCrown = "newUnlockedCrown";
    public static string prevSeasonCrown  = "prevSeasonCrown";

    //Online Battle
    public static string playedOnlineFriendList = "playedOnlineFriendList";

    //Masks
    public static string HasSeenMapMaze       = "HasSeenMapMaze";
    public static string HasSeenMapIsland     = "HasSeenMapIsland";
    /// <summary>
    /// HasSeenHazard, HasUnlockedHazard, HasSeenRobotNarrative and AchievementProgress have no
    /// defaultList entry, unlike the maze and island flags.
    /// </summary>
    public static string HasSeenHazard        = "HasSeenHazard";

    public static string HasUnlockedMapMaze   = "HasUnlockedMapMaze";
    public static string HasUnlockedMapIsland = "HasUnlockedMapIsland";
    public static string HasUnlockedHazard    = "HasUnlockedHazard";

    public static string HasSeenRobotNarrative = "HasSeenRobotNarrative";

    public static string AchievementProgress   = "AchievementProgress";

    public static string VersionNumber         = "VersionNumber";

    /// <summary>
    /// Defaults to "0"; GameSaveManager's arena-win helpers set it to -3 and raise it by one up to
    /// 3, and GetArenaWinsNormalised divides it by 3.
    /// </summary>
    public static string ArenaWinCount         = "ArenaWinCount";

    //SOUND SAVE
    public static string muteMusic = "muteMusic";
    public static string muteSFX   = "muteSFX";
    /// <summary>
    /// Volume levels are stored on a 0 to 10 scale; the default "10" becomes 1.0 in
    /// GameSaveManager.GetSFXLevel and GetMusicLevel, which divide by 10 and clamp.
    /// </summary>
    public static string sfxLevel = "sfxLevel";
    public static string musicLevel = "musicLevel";

    //DIFFICULTY
    public static string difficultyLevel = "difficultyLevel";
    public static string hasSeenDifficultySelect = "hasSeenDifficultySelect";

    /// <summary>
    /// Built by a collection initializer after the key fields above, since static field
    /// initializers run in textual order; moved above them, every key would still be null and Add
    /// would throw while the type initialises. A duplicate key would also throw there. The shown
    /// GameSaveManager code only reads this dictionary, copying its pairs into a new one when it
    /// builds a save.
    /// </summary>
    public static Dictionary<string, string> defaultList = new Dictionary<string, string>()
    {
        { currentBattleIndex   , "0" },
        { hasShownPopUp        , "False" },
        { hasShownEquipTutorial, "False" },
        { hasShownComboTutorial, "False" },
        { hasShownComboTutorialAgain, "False" },
        { hasShownHackCard     , "False" },
        { hasShownGlitchCard   , "False" },
        { hasShownSwapCard     , "False" },
        { hasShownLockCard     , "False" },
        { hasShownEnergyCard   , "False" },
        { hasShownDamageCard   , "False" },
        { hasShownUpgradeEither   , "False" },
        { hasShownStandardBoostCard, "False" },
        { hasShownCashCard, "False" },
        { hasShownBountyCard, "False" },

        { hasShownUberHackCard  , "False" },
        { hasShownUberGlitchCard, "False" },
        { hasShownUberSwapCard  , "False" },
        { hasShownUberLockCard  , "False" },
        { hasShownComboMessage  , "False" },
        { hasShownBackCard      , "False" },

        { hasShownBoobyTrapBoostCard, "False" },
        { hasShownBoostKillerCard  , "False" },
        { hasShownDiversionBoostCard, "False" },
        { hasShownBoostX2Card       , "False" },
        { hasShownDeflectorBoostCard, "False" },
        { hasShownInverterBoostCard, "False" },
        { hasShownRewireBoostCard, "False" },

        { hasSeenSuccessAttackMessage, "False" },
        { hasSeenFailAttackMessage   , "False" },
        { hasSeenDrawAttackMessage   , "False" },
        { hasSeenHelpModeMessage     , "False" },
        { hasSeenOverkillMessage     , "False" },

        { ownedRobotIdList  , string.Empty    },
        { ownedMPRobotIdList, string.Empty    },
        { newRobotIdList    , string.Empty    },
        { newMPRobotIdList  , string.Empty    },
        { ownedArenaIdList  , string.Empty    },
        { ownedSpecialBoostIdList, string.Empty },

        { newUnlockedArenaId  , HexMapId.None.ToString() },

        { currentTournamentIndex, "0"     },
        { comboCount            , "0"     },

        { tournamentCount, "0"},
        { arenaCount     , "0"},

        { isPopUpHelpEnabled, "True"  },
        { isFastLoadEnabled , "False" },

        { loadScreenCount, "0"},

        { isQuickBattleModeUnlocked, "False" },
        { is2PModeUnlocked         , "False" },

        { winsInARow, "0"},
        { winsInTotal, "0"},
        { totalStars, "0"},
        { stars, "0"},
        { seasonId, "none"},
        { crown, "-1"},
        { newUnlockedCrown, "-1"},
        { prevSeasonCrown, "-1"},

        { HasSeenMapMaze      , "False" },
        { HasSeenMapIsland    , "False" },
        { HasUnlockedMapMaze  , "False" },
        { HasUnlockedMapIsland, "False" },

        { VersionNumber      , "0.0.0"},
        { playedOnlineFriendList, string.Empty },

        { ArenaWinCount, "0" },

        { muteMusic, "False"},
        { muteSFX  , "False"},
        { sfxLevel, "10"},
        { musicLevel, "10"},

        { difficultyLevel, "0"},
        { hasSeenDifficultySelect, "False"}
    };
}
