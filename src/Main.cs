/*
 * Bootstraps and drives the game as a persistent singleton. Init builds a child engine that does
 * not run itself, turns off debug and capture flags for public builds, wires the sign-out and
 * license events, and starts loading the save. When the save arrives, the saved mute settings are
 * applied, a version change is detected and the databases are created. When creation finishes, the
 * Game is built, the engine begins, hasBeenInit becomes true and OnInitComplete fires; until then
 * Update and OnGUI only tick the save manager. Difficulty, tournament progress and mute choices
 * are read from and written to GameSaveManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Owns the engine, the Game and the startup sequence; code that uses game must wait for
/// HasBeenInit or OnInitComplete.
/// </summary>
public class Main : PersistentMonoSingleton<Main>
{
	//-------------Globals-----------
	[HideInInspector]
	public bool isMultiplayer; //Fight Softo and FightONline
	[HideInInspector]
	public bool isOnline; //Fight online (so not softo)
	public bool isFriendBattle; //versus a firend
	public FriendInfo onlineMPfriend; //The current friend in online mode

	[Tooltip("The game mode currently played.")]
	public GameMode currentGameMode = GameMode.Tournament;

	[Tooltip("Mute music for playing in silence")]
	public bool muteMusic = false;

	/// <summary>
	/// Raised once, after game has been initialised and hasBeenInit is true, so subscribers can use
	/// game straight away.
	/// </summary>
	public event Action OnInitComplete;

    /// <summary>
    /// Read by CanAIAttack: outside Deadly difficulty the AI may attack only once this exceeds 2.
    /// </summary>
    [Tooltip("The total number of battles played by player.")]
    public int currentBattleIndex = 0;

	[Tooltip("Used to force all boosts to be special boosts.")]
	public bool forceSpecialBoosts = false;

	[Tooltip("Used to localise the entire game into scrambled robot langage.")]
	public bool isScrambled = false;

	#region //----------values-----------
	public RMTournamentModel currentTournament;
	public bool justCompletedTutorial;

    public QuickBattleData currentQuickBattleData;

    //--------Engine instance creation-----
    [HideInInspector]
    public UnityXEngine engine;

    /// <summary>
    /// Instantiated as a child of this object in Init; the copy is stored in engine.
    /// </summary>
    public UnityXEngine enginePrefab;

    //--------Game Engine----------------
    public Game game;

	/// <summary>
	/// Initialised in Init before the save is loaded.
	/// </summary>
	public DatabaseLoader databaseLoader;
	/// <summary>
	/// Only set between the save finishing loading and database creation completing;
	/// HandleOnDatabaseCreationComplete clears it.
	/// </summary>
	private DatabaseCreator databaseCreator;

	[HideInInspector]
	public bool hasBeenInit;

	public bool licenseHasChanged;
    #endregion


    /// <summary>
    /// Only set while a server download started after initialisation is in progress.
    /// </summary>
    IDatabaseDownloader databaseDownloader;

	#region //------------DEBUG------------
	/// <summary>
	/// SetPublicVersion leaves this flag untouched, so it keeps its Inspector value in every build;
	/// while it is true CanQuickSave is false.
	/// </summary>
	[Tooltip("hether the current battle is tutorial or not.")]
	public bool useTutorial = true;

	/// <summary>
	/// IsAIHandHidden checks this first, so while it is true no mode or difficulty can hide the AI
	/// hand.
	/// </summary>
	[Tooltip("Always shows opponent's hand, overriding current tournament data.")]
	public bool alwaysShowHand = true;
	#endregion

	#region DebugCommand
	[Tooltip("Ignores the current tournament when spawning augments in a shop.")]
	public bool ignoreTournamentForAugment = true;

	[Tooltip("Ignores the current arena and hazards when spawning augments in a shop.")]
	public bool ignoreArenaForAugment = true;

	[Tooltip("Ignores the drawn tokens when spawning augments in a shop.")]
	public bool ignoreTokensForAugment = true;

	[Tooltip("AI always chooses the move with the highest weight.")]
	public bool isPerfectAI = true;

	[Tooltip("Attacks happen in slow motion.")]
	public bool slowAttacks = true;

	[Tooltip("AI always chooses the move with the highest weight.")]
	public bool useCheats = true;

	[Tooltip("AI always chooses the move with the highest weight.")]
	public bool useAutoBattle = true;

	[Tooltip("AI always chooses the move with the highest weight.")]
	public bool showDiversionHexes = true;

	[Tooltip("AI map robots are always visible, even in fog and night.")]
	public bool mapRobotsVisible = true;

    [Tooltip("The id for the narrative shown when the N key is pressed. ALso can be set to genericNarrative or robotNarrative.")]
    public string debugNarrativeId = "1";
    [Tooltip("Used to specify the robot ID when setting robotNarrative above.")]
    public string debugNarrativeExtraInfo = string.Empty;
	/// <summary>
	/// SetPublicVersion does not clear this or debugNarrativeExtraInfo, unlike debugNarrativeId and
	/// battleRobot.
	/// </summary>
	[Tooltip("Used to set the forced special boost. Leavve empty for random. Or use a string from SpecialBoostId, e.g. rewireBoost")]
	public string forcedSpecialBoost = string.Empty;
	[Tooltip("Used to set the set the robot when loading battle mode, so that you can test 'bobo_ver2' for example")]
	public string battleRobot = string.Empty;
	#endregion


	#region //--------Accessors----------
	//---------------FEATURES-----------

	public bool CanQuickSave {
		// Quick saving is barred in the tutorial, in any multiplayer match and in quick battles.
		get{return !useTutorial && !isMultiplayer && !IsQuickBattle;}
	}

    /// <summary>
    /// Resolved in order: alwaysShowHand shows the hand; in QuickBattle the hand is hidden from
    /// index 2 on, so indices 0 and 1 show it; in Tournament, Deadly hides it, otherwise the
    /// tournament's isHandHidden decides; any other mode shows it.
    /// </summary>
    public bool IsAIHandHidden {
        get {
			if (alwaysShowHand) {
				return false;
			}
            if (currentGameMode == GameMode.QuickBattle) {
                // Reads currentQuickBattleData, so that must be set whenever the mode is
                // QuickBattle.
                return currentQuickBattleData.index >= 2;
            }
            else if (currentGameMode == GameMode.Tournament) {
				if(GetDifficultyLevel() == DifficultyLevel.Deadly) {
					return true;
				}
                // Reads currentTournament, so that must be set whenever the mode is Tournament and
                // the difficulty is not Deadly.
                return currentTournament.tournamentData.isHandHidden;
            }
            else {
                return false;
            }
        }
    }


    public bool IsQuickBattle {
        get { return currentGameMode == GameMode.QuickBattle; }
    }

    public bool isTournament {
        get { return currentGameMode == GameMode.Tournament; }
    }

	public bool HasBeenInit {
		get{return hasBeenInit;}
	}
	#endregion


    /// <summary>
    /// Stored in the save as its int value (Normal 0, Hard 1, Deadly 2), so the order of members
    /// matters.
    /// </summary>
    public enum DifficultyLevel
    {
        Normal, Hard, Deadly
    }

    /// <summary>
    /// If the title menu is already the current state, only its inner state machine goes back to
    /// the press-A screen; otherwise the title scene is loaded with PressA as the starting menu.
    /// </summary>
    public void HandleOnCurrentUserSignedOut() {
        
        if (game.StateMachine.currentState == game.TitleMenuState)
        {
            game.TitleMenuState.scene.model.stateMachine.ChangeState("RTPressAState");
        }
        else {
            game.TitleMenuState.startFromMenuId = MenuId.PressA;
            game.LoadScene(GameStateId.TitleMenu);
        }
    }

    public void HandleOnLicenseChanged(bool isTrial, bool isValid) {

	}

    /// <summary>
    /// Null until HandleOnGameSaveLoaded creates it from the asset database's prefab.
    /// </summary>
    public NetworkManager networkManager { get; private set; }

    /// <summary>
    /// Starts the startup chain; everything after the save load continues in HandleOnGameSaveLoaded
    /// and then HandleOnDatabaseCreationComplete.
    /// </summary>
    public override void Init()
    {
		//--------Engine instance creation-----
        engine = ObjectX.InstantiateAsChild<UnityXEngine>(enginePrefab, transform, true);
        // The engine does not drive itself; Main calls engine.Loop from Update once initialisation
        // is done.
        engine.selfActuating = false;
        engine.Init();

		if (GameConfig.isBeta || GameConfig.isPressCopy) {
			SetPublicVersion();
		}
		// A release build also clears its beta, press and MP-robot unlock flags before stripping
		// debug settings, so those flags end up off even if they were set.
		if (GameConfig.isRelease) {
			GameConfig.unlockAllMPRobots = false;
			GameConfig.isBeta = false;
			GameConfig.isPressCopy = false;
			SetPublicVersion();
		}
			
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Debug.Log("INIT MAIN!");

		// Keeps the game loop and GUI off until database creation completes.
		hasBeenInit = false;

        databaseLoader.Init();

        PersistentMonoSingleton<UserManager>.Instance.Init();

        PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserSignedOut += HandleOnCurrentUserSignedOut;

        PersistentMonoSingleton<PlatformManager>.Instance.OnLicenseChanged += HandleOnLicenseChanged;

        // Subscribed before LoadData so the completion callback is not missed; the handler
        // unsubscribes itself.
        GameSaveManager.OnLoaded += HandleOnGameSaveLoaded;
        GameSaveManager.LoadData();

		// SetPublicVersion clears isVideoCaptureMode, so this only takes effect in builds that are
		// not beta, press or release.
		if (GameConfig.isVideoCaptureMode){
			MonoSingleton<AudioManager>.Instance.muteMusic = true;
			Cursor.visible = false;
        }
    }

	/// <summary>
	/// Turns off cheats, debug display and AI aids for public builds; useTutorial,
	/// forcedSpecialBoost, debugNarrativeExtraInfo and isScrambled are left as they are.
	/// </summary>
	private void SetPublicVersion()
	{
		alwaysShowHand = false;
		ignoreTournamentForAugment = false;
		ignoreArenaForAugment = false;
		ignoreTokensForAugment = false;
		isPerfectAI = false;
		GameConfig.isKioskMode = false;
		useCheats = false;
		muteMusic = false;
		useAutoBattle = false;
        showDiversionHexes = false;
		slowAttacks = false;
		mapRobotsVisible = false;
        forceSpecialBoosts = false;
        debugNarrativeId = string.Empty;
		battleRobot = string.Empty;
		GameConfig.isDebug = false;
		GameConfig.isVideoCaptureMode = false;
		GameConfig.isScreenShotMode = false;
		GameConfig.testingOnlineRankFeaturesUsingLocal = false;
	}

    private void HandleOnGameSaveLoaded(LoadResult loadResult) {
        GameSaveManager.OnLoaded -= HandleOnGameSaveLoaded;
        Debug.Log("Finished load");

		bool saveGameNeedsRecreating = false;
		// If this differs from GameConfig.versionNumber, CreateDatabases receives true and the
		// current version is stored for the next run.
		var prevGameVersionNumber = GameSaveManager.RetrieveStringValue (GameSaveDataId.VersionNumber);
		MonoSingleton<AudioManager>.Instance.muteMusic = GameSaveManager.RetrieveBoolValue(GameSaveDataId.muteMusic);
		MonoSingleton<AudioManager>.Instance.muteSFX = GameSaveManager.RetrieveBoolValue (GameSaveDataId.muteSFX);
		// Subscribed only after the saved mute values are assigned, so those assignments are not
		// written back through these handlers; later changes are stored.
		MonoSingleton<AudioManager>.Instance.OnMuteMusicChanged += HandleMuteMusicChanged;
		MonoSingleton<AudioManager>.Instance.OnMuteSFXChanged += HandleMuteSFXChanged;
		if(prevGameVersionNumber != GameConfig.versionNumber) {
			saveGameNeedsRecreating = true;
			GameSaveManager.StoreStringValue (GameSaveDataId.VersionNumber, GameConfig.versionNumber);
		}
        databaseCreator = new DatabaseCreator();
        databaseCreator.CreateDatabases(saveGameNeedsRecreating);
        databaseCreator.OnCreationComplete += HandleOnDatabaseCreationComplete;

		networkManager = Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.networkManagerPrefab).GetComponent<NetworkManager>();
    }

	private void HandleMuteMusicChanged(bool mute) {
		GameSaveManager.StoreBoolValue (GameSaveDataId.muteMusic, mute);
	}

	private void HandleMuteSFXChanged(bool mute) {
		GameSaveManager.StoreBoolValue (GameSaveDataId.muteSFX, mute);
	}

    /// <summary>
    /// Order matters: game is created and initialised, and the engine begins, before hasBeenInit is
    /// set and OnInitComplete fires, so listeners find a ready game.
    /// </summary>
    private void HandleOnDatabaseCreationComplete(){
        Debug.Log("Finished database creation.");
        databaseCreator.OnCreationComplete -= HandleOnDatabaseCreationComplete;
        databaseCreator = null;

        game = new Game();
        game.Init();
        engine.Begin();

        hasBeenInit = true;

        if (OnInitComplete != null) {
            OnInitComplete();
        }

        // The optional server download starts only after startup is complete; its completion
        // handler just drops the reference.
        if(GameConfig.hasToDownloadDatabases == true) {
            databaseDownloader = CreateDatabaseDownloader();
            databaseDownloader.DownloadDatabases();
            databaseDownloader.OnDownloadComplete += HandleOnDatabaseDownloadComplete;
        }
    }

    private static IDatabaseDownloader CreateDatabaseDownloader() {
        return new ServerDatabaseDownloader();
    }

    private void HandleOnDatabaseDownloadComplete() {
        databaseDownloader.OnDownloadComplete -= HandleOnDatabaseDownloadComplete;
        databaseDownloader = null;
    }

	#region //-----------GAMEPLAY LOOP------------
	/// <summary>
	/// Each frame the engine ticks before the game.
	/// </summary>
	public void Loop()
	{
		engine.Loop();
        game.Loop();
	}

	public void DrawGUI()
	{
        game.DrawGUI();
	}
	#endregion

	#region //-------------UNITY METHODS---------
	protected virtual void Update()
	{
		// Ticks every frame, even before initialisation finishes.
		GameSaveManager.Loop();
		if(hasBeenInit)
			Loop();
	}

	protected virtual void OnGUI()
	{
		if(hasBeenInit)
			DrawGUI();
	}
	#endregion

	#region //------------HACKS------------
    /// <summary>
    /// Syncs robot packs with the platform's install state: installed packs are unlocked and
    /// missing ones are relocked, so a later call after an uninstall takes the robots away again;
    /// other DLC types are only logged.
    /// </summary>
    public void CheckDLC() {
        Dictionary<string, DLCData> DLCDateDict = PersistentMonoSingleton<DLCDatabase>.Instance.dlc;
        foreach(DLCData dataValue in DLCDateDict.Values)
        {
            bool isInstalled = PersistentMonoSingleton<PlatformManager>.Instance.IsDLCInstalled(dataValue.platformID);

            Debug.Log("Is DLC platformID '" + dataValue.platformID + "' installed? " + isInstalled + ", type = " + dataValue.type);

            if(dataValue.type == DLCType.ROBOT_PACK)
            {
                if(isInstalled)
                {
                    RobotDataManager.UnlockRobotDLC(dataValue);
                }
                else
                {
                    RobotDataManager.RelockRobotDLC(dataValue);
                }
            }
        }
    }

    public DifficultyLevel GetDifficultyLevel() {
        // The stored int is cast without a range check.
        return (DifficultyLevel)GameSaveManager.RetrieveIntValue (GameSaveDataId.difficultyLevel);
    }
    public void SetDifficultyLevel(DifficultyLevel mode) {
		GameSaveManager.StoreIntValue (GameSaveDataId.difficultyLevel, (int)mode);

		// Choosing Deadly deletes the owned robot list and each tournament's best stars, then sets
		// the current tournament index to 1.
		if (mode == DifficultyLevel.Deadly) {
			GameSaveManager.DeleteValue (GameSaveDataId.ownedRobotIdList);
			var tournamentDataList = TournamentDatabase.RetrieveTournamentDataList ();
			for (int i = 0; i < tournamentDataList.Count; i++) {
				// One key per tournament, for indices 0 to Count - 1.
				GameSaveManager.DeleteValue (GameSaveDataId.tournamentBestStars + i);
			}
			// Stored last: a store writes the whole save, deletions included.
			GameSaveManager.StoreIntValue (GameSaveDataId.currentTournamentIndex, 1);
		}
    }
	/// <summary>
	/// Cycles between Normal and Hard: 0 becomes 1, 1 becomes 2 and wraps to 0, and a stored 2
	/// (Deadly) becomes 3 and wraps to 0; the result goes through SetDifficultyLevel, so it is
	/// saved.
	/// </summary>
	public DifficultyLevel ToggleDifficultyLevel() {
		int level = GameSaveManager.RetrieveIntValue (GameSaveDataId.difficultyLevel);
		level++;
		if (level > 1) {
			level = 0;
		}
		SetDifficultyLevel ((DifficultyLevel)level);
		return (DifficultyLevel)level;
    }

    public string GetDifficultyLevelText()
    {
        
        DifficultyLevel level = GetDifficultyLevel();

        // Builds keys such as rb_difficulty_hard from the lower-cased enum name.
        string key = "rb_difficulty_" + System.Enum.GetName(typeof(DifficultyLevel), level).ToLower();
        string value = MonoSingleton<LocalizedTextDatabase>.Instance.Get(key);
        return value;
    }
	/// <summary>
	/// Deadly mode is offered only once the Kernel robot is in the owned multiplayer robot list.
	/// </summary>
	public bool IsDeadlyModeAvailable {
		get {
			var list = GameSaveManager.RetrieveListValue (GameSaveDataId.ownedMPRobotIdList);
			return list.Contains (CharacterId.Kernel);
		}
	}

	/// <summary>
	/// In Deadly the AI may attack from the first battle; otherwise battle indices 0, 1 and 2 give
	/// false and 3 onward give true.
	/// </summary>
	public bool CanAIAttack {
		get {
			var level = GetDifficultyLevel ();
			if (level == DifficultyLevel.Deadly) {
				return true;
			} else {
				return currentBattleIndex > 2;
			}
		}
	}
	#endregion
	//--------------------------------------
}
