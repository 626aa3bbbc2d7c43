/*
 * Drives the title menu. Show fades the menu in, localizes labels, sets the version and build
 * text, and hides buttons based on release, platform and debug config. It then subscribes the
 * cheat and test handlers and sets the mode buttons from save data. Update watches for selection
 * changes and, outside release builds, lets LB and RB step a test achievement index. The cheat
 * buttons rewrite save data: UnlockData marks progress through a tournament index and builds robot
 * data with random stats and augments. The presets first delete the save, wait for OnDeleted,
 * reload, wait for OnLoaded and then unlock. Hide unsubscribes and deactivates.
 */
using System.Collections.Generic;
using CustomUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TitleMenuSceneView : UIMenu 
{
	public UIButton singleplayerButton;
	public UIButton tutorialButton;
	public UIButton quickBattleButton;
	public UIButton localMultiplayerButton;
	public UIButton onlineMultiplayerButton;
	public TitleMenuFriendButton challengeFriendButton;
	public UIButton optionsButton;
	public UIButton quitGameButton;
	
	public UIButton toggleCampaignButton;
	public UIButton unlockDataButton;
	public UIButton preset1Button;
	public UIButton preset2Button;
	public UIButton testButton1;
	public UIButton testButton2;
	public UIButton buyButton;
	public UIButton deadlyModeButton;
	public UIButton deckInfoButton;
	public UIButton twitchButton;
	public UIButton deleteDataButton;
	public UIButton achievementsButton;
	public UIButton leaderboardsButton;
	public UIButton addWinButton;
	public UIButton addLossButton;
	public UIButton SwitchUserProfileButton;
	
	public Text versionLabel;
	public Text buildLabel;
	
	public GameObject controllerMessageConfirm;
	TMPro.TextMeshProUGUI conttolerMessageText;
	/// <summary>
	/// Selection seen in the previous frame, compared by reference in Update to detect a change.
	/// </summary>
	GameObject lastSelecteGameObject;
	/// <summary>
	/// Set by the preset click handlers and read later in HandleDataLoaded to choose which
	/// UnlockData arguments apply.
	/// </summary>
	bool loadingPreset1 = false;
	/// <summary>
	/// Index into Achievements.AllAchievements shared by test button 1 and the shoulder buttons;
	/// wrapped at both ends.
	/// </summary>
	int testAchievementIndex = 0;
	int testAchievementValue = 0;
	CanvasGroupFader canvasGroupFader;
	
	void Awake()
	{
		// Show calls FadeIn on this, so the CanvasGroupFader component must be on the same object.
		canvasGroupFader = GetComponent<CanvasGroupFader>();
	}
	
	public void Show()
	{
		canvasGroupFader.FadeIn();

		versionLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_version").ToUpper() + ": " + GameConfig.versionNumber;

		bool isTrial = PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrial();
		// Release builds show "rb_trial" for a trial and nothing otherwise; other builds show
		// "rb_trial" or "rb_demo".
		if (GameConfig.isRelease)
		{
			buildLabel.text = isTrial ? MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_trial").ToUpper() : string.Empty;
		}
		else
		{
			buildLabel.text = isTrial ? MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_trial").ToUpper() : MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_demo").ToUpper();
		}
		

		deleteDataButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_delete_data").ToUpper());
		buyButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_buy_game").ToUpper());
		// The buy button is visible only in a trial.
		buyButton.gameObject.SetActive(isTrial);
		deadlyModeButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deadly_mode_button").ToUpper());
		deckInfoButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_button").ToUpper());

		singleplayerButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_campaign").ToUpper());
		tutorialButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tutorial").ToUpper());
		quickBattleButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_quickBattle").ToUpper());
		localMultiplayerButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_2p_skirmish").ToUpper());
		onlineMultiplayerButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_2p_online").ToUpper());
		optionsButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_options").ToUpper());
		quitGameButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_quitgame").ToUpper());

		// Hide cheat buttons in release
		if (GameConfig.isRelease)
		{
			preset1Button.gameObject.SetActive(false);
			preset2Button.gameObject.SetActive(false);
			
			if (testButton1 != null)
			{
				testButton1.gameObject.SetActive(false);
			}
			
			if (testButton2 != null)
			{
				testButton2.gameObject.SetActive(false);
			}
		}

		// Off Steam, the leaderboards and achievements buttons are hidden.
		if(GameConfig.StandalonePlatform != StandalonePlatform.Steam)
		{

			leaderboardsButton.gameObject.SetActive(false);
			achievementsButton.gameObject.SetActive(false);
			leaderboardsButton.gameObject.SetActive(false);
		}

		// AddListeners does not remove handlers first, so each Show must be paired with a Hide; a
		// second Show would attach every handler again.
		AddListeners();
		UpdateModeButtonState();

		// Hide cheat buttons when not in debug mode
		addWinButton.gameObject.SetActive(GameConfig.isDebug);
		addLossButton.gameObject.SetActive(GameConfig.isDebug);
		twitchButton.gameObject.SetActive(GameConfig.isDebug);

		UpdateConfirmText();
	}

	void UpdateConfirmText()
	{
		var current = EventSystem.current.currentSelectedGameObject;

		if(current!=null)
		{

		}
	}

	public void Hide()
	{
		RemoveListeners();
		gameObject.SetActive(false);
	}

	void Update()
	{

		var current = EventSystem.current.currentSelectedGameObject;

		// UpdateConfirmText runs only on frames where the selected object changes, including
		// changes to or from null.
		if(!ReferenceEquals(current, lastSelecteGameObject))
		{
			UpdateConfirmText();
			lastSelecteGameObject = current;
		}

		// Shoulder-button achievement stepping exists only outside release builds.
		if (!GameConfig.isRelease)
		{
			CheckShoulderButtons();
		}
	}
	
	/// <summary>
	/// Public, and also called after UnlockData and the campaign toggle, so the buttons follow the
	/// newly stored unlock flags.
	/// </summary>
	public void UpdateModeButtonState()
	{
		bool isQuickBattleUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isQuickBattleModeUnlocked);
		bool is2PUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked);
		quickBattleButton.SetButtonActive(isQuickBattleUnlocked);
		localMultiplayerButton.SetButtonActive(is2PUnlocked);
		// Online play needs 2P unlocked and neither kiosk mode nor press copy.
		onlineMultiplayerButton.SetButtonActive(is2PUnlocked && !GameConfig.isKioskMode && !GameConfig.isPressCopy);
		singleplayerButton.gameObject.SetActive(GameConfig.hasSinglePlayerCampaignMode);
		tutorialButton.gameObject.SetActive(!GameConfig.hasSinglePlayerCampaignMode);
		deadlyModeButton.gameObject.SetActive(PersistentMonoSingleton<Main>.Instance.IsDeadlyModeAvailable);
		deadlyModeButton.SetButtonActive(PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() != Main.DifficultyLevel.Deadly);
		challengeFriendButton.gameObject.SetActive(is2PUnlocked && !GameConfig.isKioskMode && !GameConfig.isPressCopy);
		// This platform check overrides the friend button state set just above.
		if(GameConfig.StandalonePlatform != StandalonePlatform.Steam)
		{
			challengeFriendButton.gameObject.SetActive(false);
		}

		// The campaign flag chooses both which of the singleplayer and tutorial buttons is shown
		// and which one is selected first.
		if (GameConfig.hasSinglePlayerCampaignMode)
		{
			toggleCampaignButton.SetText("REMOVE CAMPAIGN");
			SetInitialSelectedUIElement(singleplayerButton.gameObject);
		}
		else
		{
			toggleCampaignButton.SetText("ADD CAMPAIGN");
			SetInitialSelectedUIElement(tutorialButton.gameObject);
		}
		
        quitGameButton.gameObject.SetActive(true);
    }
	
	void OnUnlockDataButtonClick()
	{
		// With every stat range at zero, no health, slot or augment value is rerolled, so robots
		// keep what CreateRobotData gives them; only their equipped lists are rebuilt.
		UnlockData(8);
	}
	
	void HandleOnToogleCampaignButton()
	{
		// Flips the flag and refreshes the buttons, which swaps the visible mode button and the
		// toggle's label.
		GameConfig.hasSinglePlayerCampaignMode = !GameConfig.hasSinglePlayerCampaignMode;
		UpdateModeButtonState();
	}
	
	void OnPreset1ButtonClick()
	{
		// Starts the chain delete, then HandleDataDeleted, then load, then HandleDataLoaded, which
		// applies preset 1.
		loadingPreset1 = true;
		GameSaveManager.OnDeleted += HandleDataDeleted;
		GameSaveManager.DeleteData();
	}
	
	void OnPreset2ButtonClick()
	{
		loadingPreset1 = false;
		GameSaveManager.OnDeleted += HandleDataDeleted;
		GameSaveManager.DeleteData();
	}
	
	void OnTestButton1Click()
	{
		// Iterate through achievements and test them
		List<AchievementData> achievements = Achievements.AllAchievements;
		// Each click unlocks the next achievement, wrapping to 0 after the last.
		AchievementData data = achievements[testAchievementIndex];
		if (data.unlockType == UnlockType.IntegerValue)
		{
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(data, null);
		}
		else
		{
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(data, null);
		}

		testAchievementIndex++;
		if (testAchievementIndex >= achievements.Count)
		{
			testAchievementIndex = 0;
		}
	}
	
	void OnTestButton2Click()
	{
		PersistentMonoSingleton<PlatformManager>.Instance.ResetAllAchievements();
	}

	/// <summary>
	/// Called with +1 or -1: stepping past the last index wraps to 0, and stepping below 0 wraps to
	/// the last index; the change is only logged.
	/// </summary>
	void ChangeTestAchievement(int value)
	{
		testAchievementIndex += value;
		testAchievementValue = 1;
		
		if (testAchievementIndex >= Achievements.AllAchievements.Count)
		{
			testAchievementIndex = 0;
		}
		else if (testAchievementIndex < 0)
		{
			testAchievementIndex = Achievements.AllAchievements.Count - 1;
		}

		Debug.Log("Testing achievement: " + Achievements.AllAchievements[testAchievementIndex].Id);
	}

	void CheckShoulderButtons()
	{
		// Uses else-if, so RB wins when both buttons are pressed in the same frame.
		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.RB))
		{
			ChangeTestAchievement(1);
		}
		else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.LB))
		{
			ChangeTestAchievement(-1);
		}
	}

	void HandleDataDeleted(bool obj)
	{
		// Unsubscribing before loading keeps one preset click to a single load.
		GameSaveManager.OnDeleted -= HandleDataDeleted;
		GameSaveManager.OnLoaded += HandleDataLoaded;
		GameSaveManager.LoadData();
	}
	
	void HandleDataLoaded(LoadResult obj)
	{
		GameSaveManager.OnLoaded -= HandleDataLoaded;
		
		if (loadingPreset1)
		{
			// Preset 1 covers tournaments 0 to 4 with health 13 to 18, slots 3 to 4 and 6 to 8
			// augments; preset 2 covers tournaments 0 to 8 with larger ranges.
			UnlockData(4, 13, 18, 3, 4, 6, 8);
		}
		else
		{
			UnlockData(8, 42, 56, 6, 7, 8, 10);
		}
	}

	void UnlockData(int tournamentIndex)
	{
		UnlockData(tournamentIndex, 0, 0, 0, 0, 0, 0);
	}
	
	/// <summary>
	/// Each zero-based tournament from 0 through tournamentIndex unlocks its robot and arena; a max
	/// argument of 0 leaves that stat unchanged.
	/// </summary>
	void UnlockData(int tournamentIndex, int minHealth, int maxHealth, int minSlots, int maxSlots, int minAugments, int maxAugments)
	{
		Debug.Log("UnlockData: tournamentIndex = " + tournamentIndex);

		GameSaveManager.StoreBoolValue(GameSaveDataId.isQuickBattleModeUnlocked, true);
		GameSaveManager.StoreBoolValue(GameSaveDataId.is2PModeUnlocked, true);
		GameSaveManager.StoreIntValue(GameSaveDataId.currentBattleIndex, 10);
		GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, tournamentIndex);
		// Sets the quick battle index to the last quick battle.
		GameSaveManager.StoreIntValue(GameSaveDataId.currentQuickBattleIndex, QuickBattleDatabase.NumQuickBattles - 1);

		// Unlock special boosts
		List<string> specialBoostIdList = RBCardFactory.RetrieveSpecialBoostList();
		GameSaveManager.StoreListValue(GameSaveDataId.ownedSpecialBoostIdList, specialBoostIdList);

		// The Jungle arena and Franklin are unlocked in every case, ahead of the tournament
		// unlocks.
		List<string> unlockedArenaIdList = new List<string>();
		unlockedArenaIdList.Add(HexMapId.Jungle.ToString());
		
		List<string> unlockedRobotIdList = new List<string>();
		unlockedRobotIdList.Add(CharacterId.Franklin);

		// The bound is inclusive, so tournamentIndex 8 processes 9 tournaments.
		for (int i = 0; i <= tournamentIndex; i++)
		{
			TournamentData tournament = TournamentDatabase.RetrieveTournamentDataByIndex(i);
			
			RobotData robotData = RobotDataManager.CreateRobotData(tournament.robotUnlockId);
			
			// Add robot to unlocked list
			unlockedRobotIdList.Add(tournament.robotUnlockId);
			
			// Add map to unlocked list
			unlockedArenaIdList.Add(tournament.arenaUnlockId);
			
			// Choose stats
			if (maxHealth > 0)
			{
				// Random.Range with ints excludes the upper bound, so the + 1 makes max reachable:
				// 13 to 18 yields any of 13 through 18.
				robotData.maxHealth = Random.Range(minHealth, maxHealth + 1);
			}
			
			if (maxSlots > 0)
			{
				robotData.maxEquippedAugments = Random.Range(minSlots, maxSlots + 1);
			}
			
			// For example, a roll of 7 for a robot that owns 2 augments adds 5 random ids; each
			// robot draws them using tournamentIndex, not the loop index i.
			int numAugments = Random.Range(minAugments, maxAugments + 1);
			int numNewAugments = numAugments - robotData.ownedAugmentIdList.Count;
			
			// When the robot already owns at least numAugments, nothing is added and nothing is
			// removed.
			if (numNewAugments > 0)
			{
				robotData.ownedAugmentIdList.AddRange(AugmentDatabase.RetrieveRandomAugmentIdList(tournamentIndex, numNewAugments));
			}
			
			// Equip owned augments
			robotData.equippedAugmentIdList.Clear();
			
			int numMapAugments = 0;
			int numBuffAugments = 0;
			// Equips at most 4 Battle and 4 Map augments, skipping the rest, and stops once
			// maxEquippedAugments is reached.
			for (int a = 0; a < robotData.ownedAugmentIdList.Count; a++)
			{
				string augmentId = robotData.ownedAugmentIdList[a];
				AugmentData augment = AugmentDatabase.RetrieveAugmentDataById(augmentId);
				
				// Augments of any other type are not capped by type and only count toward
				// maxEquippedAugments.
				if (augment.type == AugmentData.Type.Battle)
				{
					numBuffAugments++;
					if (numBuffAugments > 4)
					{
						continue;
					}
				}
				else if (augment.type == AugmentData.Type.Map)
				{
					numMapAugments++;
					if (numMapAugments > 4)
					{
						continue;
					}
				}
				
				robotData.equippedAugmentIdList.Add(augmentId);
				
				if (robotData.equippedAugmentIdList.Count >= robotData.maxEquippedAugments)
				{
					break;
				}
			}
			
			RobotDataManager.StoreRobotData(tournament.robotUnlockId, robotData);
		}

		// Unlock tutorial cards
		List<string> tutorialCardIdList = RBCardFactory.actionCardIdList;
		foreach (string id in tutorialCardIdList)
		{
			GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownCard + "_" + id, true);
		}
		
		// Silence info boxes from deck info tutorial
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenSuccessAttackMessage, true);
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenFailAttackMessage, true);
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenDrawAttackMessage, true);
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenHelpModeMessage, true);
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenOverkillMessage, true);
		
		// These are done last since they're altered
		GameSaveManager.StoreListValue(GameSaveDataId.ownedRobotIdList, unlockedRobotIdList);
		// The same list is stored as new, so every unlocked robot shows the new tag in robot
		// select, which reads newRobotIdList.
		GameSaveManager.StoreListValue(GameSaveDataId.newRobotIdList, unlockedRobotIdList);
		GameSaveManager.StoreListValue(GameSaveDataId.ownedArenaIdList, unlockedArenaIdList);
		// Refreshes the buttons now that quick battle and 2P are stored as unlocked.
		UpdateModeButtonState();
	}
	
	void HandleOnAddWinClick()
	{
		// RankManager.Init runs before every AddWin and AddLoss call.
		PersistentMonoSingleton<RankManager>.Instance.Init();	
		PersistentMonoSingleton<RankManager>.Instance.AddWin();
	}
	
	void HandleOnAddLossClick()
	{
		PersistentMonoSingleton<RankManager>.Instance.Init();	
		PersistentMonoSingleton<RankManager>.Instance.AddLoss();
	}
	
	void AddListeners()
	{
		// Only the cheat and test buttons are wired here; the test buttons are optional and are
		// skipped when unassigned.
		unlockDataButton.OnClick += OnUnlockDataButtonClick;
		toggleCampaignButton.OnClick += HandleOnToogleCampaignButton;
		preset1Button.OnClick += OnPreset1ButtonClick;
		preset2Button.OnClick += OnPreset2ButtonClick;
		
		if (testButton1 != null)
		{
			testButton1.OnClick += OnTestButton1Click;
		}
		
		if (testButton2 != null)
		{
			testButton2.OnClick += OnTestButton2Click;
		}

		addWinButton.OnClick += HandleOnAddWinClick;
		addLossButton.OnClick += HandleOnAddLossClick;
	}
	
	void RemoveListeners()
	{
		// Mirrors AddListeners handler for handler, with the same null checks.
		unlockDataButton.OnClick -= OnUnlockDataButtonClick;
		toggleCampaignButton.OnClick -= HandleOnToogleCampaignButton;
		preset1Button.OnClick -= OnPreset1ButtonClick;
		preset2Button.OnClick -= OnPreset2ButtonClick;
		
		if (testButton1 != null)
		{
			testButton1.OnClick -= OnTestButton1Click;
		}
		
		if (testButton2 != null)
		{
			testButton2.OnClick -= OnTestButton2Click;
		}
		
		addWinButton.OnClick -= HandleOnAddWinClick;
		addLossButton.OnClick -= HandleOnAddLossClick;
	}
}
