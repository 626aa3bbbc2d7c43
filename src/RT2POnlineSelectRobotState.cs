/*
 * Runs the online two-player robot-select screen. It shows the select UI, spawns this player's
 * networked select controller and keeps polling for the opponent's, then trades robot choice, rank
 * stars, crown and augments through those controllers. Reason counts down 20 seconds and then
 * forces the local player ready. After the local player is ready, Reason stops and Update polls
 * CheckCanStartOnlineBattle until both robot ids are known or the server connection drops; after
 * 30 seconds in the state it leaves the room and returns to the title menu. Once both sides are
 * ready, CheckCanStartOnlineBattle sets up the match, loads the battle and sends analytics,
 * guarded by battleIsStarting so this happens once per entry.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RT2POnlineSelectRobotState : RTState {
	// PUBLIC FIELDS 

	public MPModeOption modeOption;

	/// <summary>
	/// Created in ShowMultiplayerSelectRobotUI; its p1Panel shows this player and its p2Panel shows
	/// the opponent.
	/// </summary>
	private MultiplayerSelectRobotUIView multiplayerSelectRobotUIView;
	/// <summary>
	/// The "opponent choosing" message, created when the local player readies and destroyed when
	/// the battle starts, on disconnect, or in Exit.
	/// </summary>
	private RBMessageFadeUIView messageFadeUIView;

	/// <summary>
	/// This player's own controller, spawned through PhotonNetwork. The opponent's controller is
	/// always looked up again with NetworkUtil.RetrieveOpponentController instead of being kept in
	/// a field.
	/// </summary>
	private RobotSelectNetworkController robotSelectNetworkController;

	/// <summary>
	/// Both robot ids start null, and CheckCanStartOnlineBattle starts the battle only when both
	/// are non-empty. p1RobotId is set when the local player readies, and p2RobotId when the
	/// opponent's ready message arrives.
	/// </summary>
	private string p1RobotId;
	private string p2RobotId;

	/// <summary>
	/// Rank data for the VersusConfig. The p1 values come from RankManager, and the p2 values from
	/// the opponent's player-data or ready callbacks.
	/// </summary>
	private int p1Stars;
	private int p1CrownID;

	private int p2Stars;
	private int p2CrownID;

	/// <summary>
	/// p1AugmentDataList stays an empty list when the mode does not use augments. p2AugmentDataList
	/// is whatever list the opponent sent.
	/// </summary>
	private List<AugmentData> p1AugmentDataList;
	private List<AugmentData> p2AugmentDataList;

	/// <summary>
	/// Makes sure Reason calls ForceReady at most once per entry.
	/// </summary>
	private bool hasForcedReady;

	/// <summary>
	/// True from the local ready until the opponent is ready or the connection drops. While it is
	/// true, Reason does nothing and Update polls for the start.
	/// </summary>
	private bool isWaitingForOpponent;
	private const int WAITING_FOR_OPPONENT_TIMEOUT = 10; // Seconds

	/// <summary>
	/// The last countdown value logged, so each whole second is logged once. -1 makes the first
	/// value always log.
	/// </summary>
	private int lastTime;

	/// <summary>
	/// Set once the battle setup has run, so later calls to CheckCanStartOnlineBattle return at
	/// once.
	/// </summary>
	private bool battleIsStarting;

	//=============================================================================================
	// PUBLIC METHODS
	//=============================================================================================

	public override void Enter() {
		base.Enter();
		Debug.Log("RT2POnlineSelectRobotState Enter");
		context.scene.game.TitleMenuState.ResetHasDisconnected();
		context.scene.game.TitleMenuState.ResetHasDisconnected();

		// Check DLC Inventory
		PersistentMonoSingleton<Main>.Instance.CheckDLC();

		// Clears the flags and robot ids left over from an earlier visit, so a stale robot id
		// cannot start a battle.
		ResetVars();

		ShowMultiplayerSelectRobotUI();
		PersistentMonoSingleton<PlatformManager>.Instance.SetPresenceStatus(PlatformManager.PresenceStatus.Online2P);

		MonoSingleton<AudioManager>.Instance.KillAllSounds();
		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.MPIntro, MonoSingleton<GeneralAudioDatabase>.Instance.MPIntroLevel);
	}

	private void ResetVars() {
		hasForcedReady = false;
		battleIsStarting = false;
		isWaitingForOpponent = false;
		lastTime = -1;
		p1RobotId = null;
		p2RobotId = null;
	}

	private void TestFakeFriend() {
		PersistentMonoSingleton<Main>.Instance.isFriendBattle = true;

		FriendInfo fakeFriend = new FriendInfo();
		fakeFriend.Name = Mathf.FloorToInt(Random.value * 9999999).ToString();

		PersistentMonoSingleton<Main>.Instance.onlineMPfriend = fakeFriend;

		Debug.Log("Playing against fake friend: " + fakeFriend.Name);
	}

	/// <summary>
	/// Countdown for the select screen. Example: at 7.3 seconds in the state the label shows
	/// floor(20 - 7.3) = 12. After 20 seconds it calls ForceReady once.
	/// </summary>
	public override void Reason() {
		base.Reason();

		if (isWaitingForOpponent) {
			return;
		}

        if (elapsedTimeInState > 20.0f && !hasForcedReady) {
			Debug.Log("Force Ready");

			hasForcedReady = true;
			multiplayerSelectRobotUIView.ForceReady();
		} else {
            int newTime = Mathf.FloorToInt(20.0f - elapsedTimeInState);

			if (newTime != lastTime) {
				Debug.Log("Countdown: " + newTime);
			}

			lastTime = newTime;
			multiplayerSelectRobotUIView.timeLabel.text = newTime.ToString();
		}
	}

	/// <summary>
	/// Polling here, not only in the callbacks, lets a disconnect be noticed while no network
	/// message arrives.
	/// </summary>
	public override void Update(float deltaTime) {
		base.Update(deltaTime);

		if (isWaitingForOpponent) {
			CheckCanStartOnlineBattle();

			// elapsedTimeInState counts from Enter, not from the local ready, so the 30-second
			// limit covers the whole screen. The timeout goes through the back handler, which
			// leaves the room.
			if (elapsedTimeInState > 30.0f)
				HandleWaitingForOpponentTimeout();
		}
	}

	/// <summary>
	/// Unhooks every handler the state added before destroying the views, so no callback reaches a
	/// state that has left.
	/// </summary>
	public override void Exit() {
		ResetVars();

		if (multiplayerSelectRobotUIView != null) {
			multiplayerSelectRobotUIView.OnBack -= HandleOnMultiplayerSelectRobotUIBack;
			multiplayerSelectRobotUIView.OnReady -= HandleOnMultiplayerSelectRobotUIReady;
			Object.Destroy(multiplayerSelectRobotUIView.gameObject);
			multiplayerSelectRobotUIView = null;
		}

		if (messageFadeUIView != null) {
			Object.Destroy(messageFadeUIView.gameObject);
		}

		// This local variable hides the field of the same name. The lookup reaches the opponent's
		// controller, which carries the handlers this state subscribed.
		RobotSelectNetworkController robotSelectNetworkController = NetworkUtil.RetrieveOpponentController<RobotSelectNetworkController>();

		if (robotSelectNetworkController != null) {
			robotSelectNetworkController.OnReceivePlayerData -= HandleOnReceivePlayerData;
			robotSelectNetworkController.OnReady -= HandleOnOpponentReady;
		}

		base.Exit();
	}

	//=============================================================================================
	// PRIVATE METHODS
	//=============================================================================================

	private void ShowMultiplayerSelectRobotUI() {
		Debug.Log("ShowMultiplayerSelectRobotUI");

		// Opens the select UI with the mode options. The back button is hidden, so leaving early
		// only happens through the timeout.
		multiplayerSelectRobotUIView = UIMenu.IntantiateUIMenu<MultiplayerSelectRobotUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.multiplayerSetUpUIPrefab);
		multiplayerSelectRobotUIView.Init(modeOption, true);
		multiplayerSelectRobotUIView.backButton.gameObject.SetActive(false);
		multiplayerSelectRobotUIView.OnBack += HandleOnMultiplayerSelectRobotUIBack;
		multiplayerSelectRobotUIView.OnReady += HandleOnMultiplayerSelectRobotUIReady;

		// Spawns this player's controller over the network and binds it to the local p1 panel.
		robotSelectNetworkController = PhotonNetwork.Instantiate("NetworkResources/RobotSelectNetworkController", Vector3.zero, Quaternion.identity, 0).GetComponent<RobotSelectNetworkController>();
		robotSelectNetworkController.Init(multiplayerSelectRobotUIView.p1Panel);

		// The opponent's controller may not exist yet, so a coroutine on the MonoBehaviourProxy
		// singleton waits for it.
		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckForOpponentController(multiplayerSelectRobotUIView.p2Panel));
	}

	/// <summary>
	/// Checks every 0.5 seconds with no limit until the opponent's controller appears. It then
	/// binds it to the p2 panel and subscribes to its ready and player-data events.
	/// </summary>
	private IEnumerator CheckForOpponentController(MultiplayerSelectRobotUI_RobotUIView robotUI) {
		Debug.Log("CheckForOpponentController");

		RobotSelectNetworkController networkController = NetworkUtil.RetrieveOpponentController<RobotSelectNetworkController>();

		while (networkController == null) {
			yield return new WaitForSeconds(0.5f);
			networkController = NetworkUtil.RetrieveOpponentController<RobotSelectNetworkController>();
		}

		networkController.Init(robotUI);
		networkController.OnReady += HandleOnOpponentReady;
		networkController.OnReceivePlayerData += HandleOnReceivePlayerData;
	}

	//=============================================================================================
	// CALLBACKS
	//=============================================================================================

	private void HandleOnMultiplayerSelectRobotUIBack() {
		// Unsubscribes first so a second back or ready event cannot run after leaving the room.
		multiplayerSelectRobotUIView.OnBack -= HandleOnMultiplayerSelectRobotUIBack;
		multiplayerSelectRobotUIView.OnReady -= HandleOnMultiplayerSelectRobotUIReady;

		PersistentMonoSingleton<Main>.Instance.networkManager.LeaveRoom();

		Object.Destroy(multiplayerSelectRobotUIView.gameObject);

		context.stateMachine.ChangeState("RTTitleMenuState");
	}

	/// <summary>
	/// Runs once per entry because it unsubscribes itself. It chooses the local augments, sends
	/// this player's choice and rank, and checks whether the opponent is already ready.
	/// </summary>
	private void HandleOnMultiplayerSelectRobotUIReady() {
		Debug.Log("HandleOnMultiplayerSelectRobotUIReady");

		multiplayerSelectRobotUIView.OnBack -= HandleOnMultiplayerSelectRobotUIBack;
		multiplayerSelectRobotUIView.OnReady -= HandleOnMultiplayerSelectRobotUIReady;

		bool findDifferentAugments = false;
		p1AugmentDataList = new List<AugmentData>();

		if(modeOption.useAugments) {
			List<string> matchupAugmentIDList = new List<string>();
			// Passed as the minimum hand card count to the augment lookup. The matchup id list it
			// fills is not used afterward.
			int minHandCardCount = 20;

			p1AugmentDataList = AugmentDatabase.RetrieveRandomAugmentListForMPBattle(modeOption.numAugmentsPerBattle, minHandCardCount, findDifferentAugments, modeOption.winRule, ref matchupAugmentIDList);
		}

		p1RobotId = multiplayerSelectRobotUIView.p1Panel.CurrentRobotId;
		p1Stars = PersistentMonoSingleton<RankManager>.Instance.Stars;
		p1CrownID = PersistentMonoSingleton<RankManager>.Instance.CurrentCrownTypeNo;

		messageFadeUIView = UIMenu.IntantiateUIMenu<RBMessageFadeUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.messageFadeUIPrefab);
		messageFadeUIView.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_opponent_choosing"));

		// Sends this player's robot, stars, crown and augments to the opponent.
		robotSelectNetworkController.SetReady(p1RobotId, p1Stars, p1CrownID, p1AugmentDataList);

		CheckCanStartOnlineBattle();

		isWaitingForOpponent = !battleIsStarting;

	}

	/// <summary>
	/// Accepts only the first player-data message, because it unsubscribes itself. It stores the
	/// opponent's stars and crown, which the later ready message overwrites.
	/// </summary>
	private void HandleOnReceivePlayerData(int stars, int crownID) {
		Debug.Log("HandleOnReceivePlayerData stars = " + stars + ", crown = " + crownID);

		RobotSelectNetworkController robotSelectNetworkController = NetworkUtil.RetrieveOpponentController<RobotSelectNetworkController>();
		robotSelectNetworkController.OnReceivePlayerData -= HandleOnReceivePlayerData;

		p2Stars = stars;
		p2CrownID = crownID;

		multiplayerSelectRobotUIView.p2Panel.UpdateStars(stars);
	}

	private void HandleOnOpponentReady(string robotId, int stars, int crownID, List<AugmentData> augmentList) {
		Debug.Log("HandleOnOpponentReady: robotId = " + robotId + ", stars = " + stars + ", crownID = " + crownID);

		// Stops the wait polling. CheckCanStartOnlineBattle at the end decides whether to start,
		// which it does only if p1RobotId is already set.
		isWaitingForOpponent = false;

		RobotSelectNetworkController robotSelectNetworkController = NetworkUtil.RetrieveOpponentController<RobotSelectNetworkController>();
		// One-shot: later ready messages from the opponent are ignored.
		robotSelectNetworkController.OnReady -= HandleOnOpponentReady;

		p2RobotId = robotId;
		p2Stars = stars;
		p2CrownID = crownID;

		multiplayerSelectRobotUIView.p2Panel.UpdateStars(stars);
		p2AugmentDataList = augmentList;

		CheckCanStartOnlineBattle();
	}

	private void HandleWaitingForOpponentTimeout()
	{
		HandleOnMultiplayerSelectRobotUIBack();
	}

	/// <summary>
	/// Either cleans up after a disconnect or, when both robot ids are known, starts the online
	/// battle. The check for a disconnect comes first, so a dropped connection never starts a
	/// battle even if both robots are chosen.
	/// </summary>
	private void CheckCanStartOnlineBattle() {
		if (battleIsStarting) {
			return;
		}

		Debug.Log("CheckCanStartOnlineBattle");

        if (context.scene.game.TitleMenuState.CheckDisconnectedFromServer()) {
			Debug.Log("CheckDisconnectedFromServer true");

			// After a disconnect it only stops waiting, unhooks the opponent's ready event and
			// removes the message. It does not change state here.
			isWaitingForOpponent = false;

			RobotSelectNetworkController robotSelectNetworkController = NetworkUtil.RetrieveOpponentController<RobotSelectNetworkController>();
			// this is to avoid trying to destroy it since the disconnection will have already destroyed it
			if (robotSelectNetworkController != null) {
				robotSelectNetworkController.OnReady -= HandleOnOpponentReady;
			}

			if (messageFadeUIView != null) {
				Object.Destroy(messageFadeUIView.gameObject);
			}
		}
		else if (!string.IsNullOrEmpty(p1RobotId) && !string.IsNullOrEmpty(p2RobotId)) {
			Debug.Log("CheckDisconnectedFromServer false");

			isWaitingForOpponent = false;
			// Set before the setup so that re-entrant or later polling calls return at the top
			// guard.
			battleIsStarting = true;

			if (messageFadeUIView != null) {
				Object.Destroy(messageFadeUIView.gameObject);
			}

			// cannot use tutorial in MP mode
			PersistentMonoSingleton<Main>.Instance.useTutorial = false;
			PersistentMonoSingleton<Main>.Instance.isMultiplayer = true;
			PersistentMonoSingleton<Main>.Instance.isOnline = true;

			// Reads the saved battle index back into Main before the match is built.
			PersistentMonoSingleton<Main>.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);

			// Init Versus config ---------------------------------------------

			VersusConfig vsConfig = new VersusConfig();
			vsConfig.modeOption = modeOption;
			vsConfig.p1RobotId = p1RobotId;
			vsConfig.p2RobotId = p2RobotId;

			vsConfig.p1CrownID = p1CrownID;
			vsConfig.p1Stars = p1Stars;

			vsConfig.p2CrownID = p2CrownID;
			vsConfig.p2Stars = p2Stars;

			vsConfig.p1AugmentDataList = p1AugmentDataList;
			vsConfig.p2AugmentDataList = p2AugmentDataList;

			// Replaces any earlier match, so the battle scene reads this VersusConfig.
			context.scene.game.versusMatch = new VersusMatch();
			context.scene.game.versusMatch.versusConfig = vsConfig;

			// Makes the title menu reopen at the online multiplayer menu when the game returns
			// there.
			RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState("RTitleMenuState");
			titleMenuState.startFromMenuId = MenuId.MPOnline;

			// Load Scene -----------------------------------------------------

			PersistentMonoSingleton<Main>.Instance.networkManager.SetRoomOpen(false);

            bool imSeekingMap = PhotonNetwork.player.ID == 1; // The creator of the room is always the seeker. The guest is the next to connect

			LoadMultiplayerBattle(imSeekingMap);

			// Analytics
			SendEventList(vsConfig);
		}
	}

	/// <summary>
	/// Builds two event payloads with the same life, battle count and win rule. The online event
	/// also carries this player's current rank, and the general start event is tagged with the
	/// online MP type.
	/// </summary>
	private void SendEventList(VersusConfig versusConfig) {
		// For MP Results
		Dictionary<string, object> startEventDictionary = new Dictionary<string, object>();

		// StartOnlineMP Event Data
		Dictionary<string, object> onlineEventDictionary = new Dictionary<string, object>();

		startEventDictionary.Add(EventParameterId.Life, versusConfig.modeOption.life);
		startEventDictionary.Add(EventParameterId.NoBattles, versusConfig.modeOption.numBattles);
		startEventDictionary.Add(EventParameterId.PlayMode, versusConfig.modeOption.winRule);

		onlineEventDictionary.Add(EventParameterId.Life, versusConfig.modeOption.life);
		onlineEventDictionary.Add(EventParameterId.NoBattles, versusConfig.modeOption.numBattles);
		onlineEventDictionary.Add(EventParameterId.PlayMode, versusConfig.modeOption.winRule);

		// Versus online ranking
		int onlineRank = PersistentMonoSingleton<RankManager>.Instance.Rank;
		onlineEventDictionary.Add(EventParameterId.Rank, onlineRank);

		AnalyticsEventManager.SendEvent(EventId.StartOnlineMP, onlineEventDictionary);

		// The type key is added only to the start dictionary, after the online event has been
		// sent.
		startEventDictionary.Add(EventParameterId.Type, EventParameterValue.TypeOnlineMP);
		AnalyticsEventManager.SendEvent(EventId.StartMP, startEventDictionary);

		// Two more events follow: one marks that online character select is complete, and one
		// reports the robot id shown in the local panel.
		AnalyticsEventManager.SendEvent(EventId.CompleteCharacterSelectOnline);
		AnalyticsEventManager.SendEvent(EventId.Select2PRobot, EventParameterId.RobotID, multiplayerSelectRobotUIView.p1Panel.CurrentRobotId);
	}
}
