/*
 * Builds and runs one robot battle: Init creates the player and turn managers, registers every
 * battle state, and builds one robot and controller per configured user, choosing AI, tutorial,
 * online or local human control from global game settings. Each robot's pool and starting decks
 * depend on AI status, difficulty and battle index. Begin starts the state machine, and the host
 * then calls Loop every frame to advance it. In kiosk mode, Loop also counts idle time, and every
 * state change resets it; long inactivity wipes the save data and returns to an attract-loop cut
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CardGame;
using UnityEngine;
using UnityEngine.UI;

public class RBModel
{
	public RBScene scene;

	public RBPlayerManager playerManager;

	public CardGameTurnManager turnManager;

	public StateMachineRBModel StateMachine { get; private set; }

	public List<RBPlayerController> userControllerList { get; private set; }

	/// <summary>
	/// True only for local multiplayer where both players share one input device: pointer input, or
	/// gamepad mode with at most one pad. Online play and single player never pass the device.
	/// </summary>
	public bool HasToPassDevice
	{
		get
		{
			if (Main.Instance.isMultiplayer)
			{
				if (Main.Instance.isOnline)
				{
					return false;
				}
				bool isPointerInput = !UIInputManager.Instance.IsGamepadInputMode;
				bool hasOnePadOrNone = UIInputManager.Instance.IsGamepadInputMode && UIInputManager.Instance.NumGamePads <= 1;
				return hasOnePadOrNone || isPointerInput;
			}
			return false;
		}
	}

	public RBRobot CurrentTurnRobot
	{
		get
		{
			// Casts the current turn's owner to a robot, so it is only valid after StartNewBattle
			// has started a round whose turns are owned by robots.
			return (RBRobot)turnManager.currentRound.currentTurn.owner;
		}
	}

	public RBRobot p1Robot { get; private set; }

	public RBRobot p2Robot { get; private set; }

	/// <summary>
	/// Accumulated deltaTime since the last state change, used only in kiosk mode.
	/// </summary>
	private float inactiveTime = 0f;

	public virtual void Init(RBScene scene)
	{
		this.scene = scene;
		playerManager = new RBPlayerManager();
		turnManager = new CardGameTurnManager();
		userControllerList = new List<RBPlayerController>();
		// The state machine must exist before the battle is built, and players must be added
		// before p1Robot and p2Robot read indices 0 and 1.
		CreateStateMachine();
		StartNewBattle();
		p1Robot = playerManager.Players[0];
		p2Robot = playerManager.Players[1];
		StateMachine.OnStateChanged += HandleOnStateChanged;
	}

	public void Begin()
	{
		// Requires Init first, since Init creates the state machine.
		StateMachine.ChangeState("RBPreSceneState");
	}

	public virtual void Loop(float deltaTime)
	{
		StateMachine.Update(deltaTime);
		if (GameConfig.isKioskMode)
		{
			// Any state change zeroes this through HandleOnStateChanged, so only time spent in one
			// state counts toward the 90 limit.
			inactiveTime += deltaTime;
			if (inactiveTime > 90f)
			{
				inactiveTime = 0f;
				DeleteAndResetGame();
			}
		}
	}

	private void CreateStateMachine()
	{
		// Every state the battle can enter must be registered here, starting from the empty state.
		StateMachine = new StateMachineRBModel(this, new RBEmptyState());
		StateMachine.AddState(new RBVSState());
		StateMachine.AddState(new RBIntroState());
		StateMachine.AddState(new RBMulliganState());
		StateMachine.AddState(new RBPreSceneState());
		StateMachine.AddState(new RBQuickLoadState());
		StateMachine.AddState(new RBPreTurnState());
		StateMachine.AddState(new RBStartTurnState());
		StateMachine.AddState(new RBEndTurnState());
		StateMachine.AddState(new RBPauseState());
		StateMachine.AddState(new RBTauntState());
		StateMachine.AddState(new RBEndTurnWarningState());
		StateMachine.AddState(new RBHelpModeState());
		StateMachine.AddState(new RBFleeState());
		StateMachine.AddState(new RBPlayState());
		StateMachine.AddState(new RBDisconnectedState());
		StateMachine.AddState(new RBAcceptOnlineInvitationState());
		StateMachine.AddState(new RBAttackState());
		StateMachine.AddState(new RBGlitchState());
		StateMachine.AddState(new RBHackState());
		StateMachine.AddState(new RBSwapState());
		StateMachine.AddState(new RBLockState());
		StateMachine.AddState(new RBUberModState());
		StateMachine.AddState(new RBDamageState());
		StateMachine.AddState(new RBEndBattleState());
		StateMachine.AddState(new RBPassDeviceState());
		StateMachine.AddState(new RBVersusBattleEndState());
		StateMachine.AddState(new RBResultsState());
		StateMachine.AddState(new RBOnline2PModeResultState());
		StateMachine.AddState(new RBLocal2PModeResultState());
		StateMachine.AddState(new RBQuickBattleModeResultsState());
		StateMachine.AddState(new RBTutorialModeResultsState());
		StateMachine.AddState(new RBQuickBattleCheckUnlockState());
		StateMachine.AddState(new RBTutorialCheckUnlockState());
		StateMachine.AddState(new RBOnline2PCheckUnlockState());
	}

	private void StartNewBattle()
	{
		CreateBattleRobots();
		List<ITurnable> list = new List<ITurnable>();
		// A configured turn order must hold at least two users, since entries 0 and 1 are read.
		// Otherwise the user list order decides who goes first.
		if (scene.game.battleConfig.turnOrder.Count > 0)
		{
			list.Add(playerManager.RetrieveRobotByUser(scene.game.battleConfig.turnOrder[0]));
			list.Add(playerManager.RetrieveRobotByUser(scene.game.battleConfig.turnOrder[1]));
		}
		else
		{
			list.Add(playerManager.RetrieveRobotByUser(scene.game.battleConfig.userList[0]));
			list.Add(playerManager.RetrieveRobotByUser(scene.game.battleConfig.userList[1]));
		}
		turnManager.Init(list);
		turnManager.StartNewRound();
	}

	private void CreateBattleRobots()
	{
		if (Main.Instance.useTutorial)
		{
			// The tutorial overwrites the turn order so the second user in the list moves first.
			scene.game.battleConfig.turnOrder = new List<RUser>();
			scene.game.battleConfig.turnOrder.Add(scene.game.battleConfig.userList[1]);
			scene.game.battleConfig.turnOrder.Add(scene.game.battleConfig.userList[0]);
		}
		for (int i = 0; i < scene.game.battleConfig.userList.Count; i++)
		{
			RUser user = scene.game.battleConfig.userList[i];
			// Index i+1 is passed through LoopedIndex over the range 0 to Count-1 to pick this
			// user's opponent.
			int index = CustomMath.LoopedIndex(i + 1, 0, scene.game.battleConfig.userList.Count - 1);
			RUser opponentUser = scene.game.battleConfig.userList[index];
			RBPlayerController robotUserController;
			RBRobot robot;
			if (user.IsAI)
			{
				if (Main.Instance.useTutorial)
				{
					robot = CreateBattleRobot(user);
					robotUserController = new RBTutorialPlayerController(scene, user, robot);
				}
				else
				{
					float aILevelPercentage = CalculateAILevelPercentage();
					// An AI facing the opponent whose arch enemy it is plays at full strength,
					// regardless of difficulty.
					if (opponentUser.Robot.archEnemyId == user.Robot.arenaRobotId)
					{
						aILevelPercentage = 1f;
					}
					bool isHandHidden = Main.Instance.IsAIHandHidden;
					bool isBoostHidden = Main.Instance.IsAIHandHidden;
					bool canAttack = Main.Instance.CanAIAttack;
					robot = CreateBattleRobot(user);
					robotUserController = new RBAIPlayerController(aILevelPercentage, canAttack, scene, scene.game.battleConfig.userList[i], robot, isHandHidden, isBoostHidden);
				}
			}
			else
			{
				if (Main.Instance.isMultiplayer)
				{
					if (Main.Instance.isOnline)
					{
						// Only the first user is the local master. With alwaysShowHand, both
						// isSlave and showHand are set to false.
						bool isSlave = i != 0;
						bool showHand = true;
						if (Main.Instance.alwaysShowHand)
						{
							showHand = (isSlave = false);
						}
						robot = CreateBattleRobot(user);
						robotUserController = new RBOnlineUserController(scene, user, robot, isSlave, showHand);
						robot.inputController = new InputController(InputIndex.P1);
						// The first user spawns its own network controller through Photon. The
						// other user's controller is found by polling, because it is created by
						// the remote side.
						if (i == 0)
						{
							RobotNetworkController robotNetworkController = PhotonNetwork.Instantiate("NetworkResources/RobotNetworkController", Vector3.zero, Quaternion.identity, 0).GetComponent<RobotNetworkController>();
							((RBOnlineUserController)robotUserController).InitNetworkController(robotNetworkController);
						}
						else
						{
							MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(LookForOpponentController((RBOnlineUserController)robotUserController));
						}
					}
					else
					{
						bool isHandHidden = false;
						// On handheld devices, local versus hides boosts because both players see
						// one screen.
						bool isBoostHidden = CustomUtil.IsDeviceHandheld();
						robot = CreateBattleRobot(user);
						robotUserController = new RBHumanUserController(scene, scene.game.battleConfig.userList[i], robot, isHandHidden, isBoostHidden);
						if (i == 0)
						{
							robot.inputController = new InputController(InputIndex.P1);
						}
						else
						{
							robot.inputController = new InputController(InputIndex.P2);
						}
					}
				}
				else
				{
					bool isHandHidden = false;
					bool isBoostHidden = false;
					robot = CreateBattleRobot(user);
					robotUserController = new RBHumanUserController(scene, scene.game.battleConfig.userList[i], robot, isHandHidden, isBoostHidden);
					// Single player accepts input from any device.
					robot.inputController = new InputController(InputIndex.Any);
				}
				if (Main.Instance.isMultiplayer)
				{
					robot.isDockTimed = true;
				}
			}
			// The controller gets a model reference, the robot its controller, and both are
			// registered in the same loop order, so controller list index matches player index.
			robotUserController.ChangeGameModel(this);
			robot.Controller = robotUserController;
			playerManager.AddPlayer(robot);
			userControllerList.Add(robotUserController);
		}
	}

	private RBRobot CreateBattleRobot(RUser user)
	{
		List<RBCardType> fuelCardTypeList;
		// currentTournament must be non-null here even in quick battles. The mod and boost ratios
		// below always come from tournament data.
		TournamentData tournamentData = Main.Instance.currentTournament.tournamentData;
		QuickBattleData currentQuickBattleData = Main.Instance.currentQuickBattleData;
		float userModRatio;
		float userSpecialBoostRatio;
		List<RBCardType> startingCardTypeList;
		if (user.IsAI)
		{
			if (Main.Instance.IsQuickBattle)
			{
				fuelCardTypeList = RBPoolDeckDatabase.RetrieveAIFuelDeckByDifficultyLevel(currentQuickBattleData.aiFuelDeckDifficultyLevel);
			}
			else
			{
				int difficultyLevel = 0;
				switch (Main.Instance.GetDifficultyLevel())
				{
				case Main.DifficultyLevel.Normal:
					difficultyLevel = 0;
					MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_popup_help");
					break;
				case Main.DifficultyLevel.Hard:
					// Hard doubles the tournament's fuel deck level, for example 3 becomes 6.
					// Normal always uses 0 and Deadly always uses 10.
					difficultyLevel = tournamentData.aiFuelDeckDifficultyLevel * 2;
					break;
				case Main.DifficultyLevel.Deadly:
					difficultyLevel = 10;
					break;
				}
				fuelCardTypeList = RBPoolDeckDatabase.RetrieveAIFuelDeckByDifficultyLevel(difficultyLevel);
			}
			userModRatio = tournamentData.aiModToUberModRatio;
			userSpecialBoostRatio = tournamentData.aiSpecialBoostRatio;
			startingCardTypeList = RetrieveDeckByBattleIndex(Main.Instance.currentBattleIndex, true);
		}
		else
		{
			fuelCardTypeList = RBPoolDeckDatabase.RetrieveUserFuelDeckByBattleIndex();
			userModRatio = tournamentData.userModToUberModRatio;
			userSpecialBoostRatio = tournamentData.userSpecialBoostRatio;
			startingCardTypeList = RetrieveDeckByBattleIndex(Main.Instance.currentBattleIndex, false);
		}
		DeckConfig config = new DeckConfig(userSpecialBoostRatio, userModRatio);
		// The pool is built from the fuel card list, while the deck is built from the starting
		// cards plus the tournament's special boosts. Both share one config.
		RBPoolDeck pool = new RBPoolDeck(user.Robot, config, fuelCardTypeList);
		RBPoolDeck deck = new RBPoolDeck(user.Robot, config, startingCardTypeList, Main.Instance.currentTournament.RetrieveSpecialBoostList());
		config.UpdateDeckForAugments(user.Robot);
		return new RBRobot(scene.game, user.Robot, playerManager, pool, deck, user.IsAI, null);
	}

	private System.Collections.IEnumerator LookForOpponentController(RBOnlineUserController robotController)
	{
		RobotNetworkController networkController = null;
		while (networkController == null)
		{
			// Polls every 0.1 seconds and keeps waiting for as long as no opponent controller
			// appears.
			yield return new WaitForSeconds(0.1f);
			RobotNetworkController robotNetworkController = NetworkUtil.RetrieveOpponentController<RobotNetworkController>();
			// A controller flagged as having ended its battle is ignored, so the search waits for
			// one that is still in a battle.
			if (robotNetworkController != null && !robotNetworkController.hasEndedBattle)
			{
				networkController = robotNetworkController;
			}
		}
		robotController.InitNetworkController(networkController);
	}

	private List<RBCardType> RetrieveDeckByBattleIndex(int battleIndex, bool isAI)
	{
		Debug.Log("RetrieveDeckByBattleIndex: " + battleIndex + ", isAI = " + isAI);
		if (Main.Instance.isMultiplayer)
		{
			// Multiplayer ignores battleIndex and isAI. It returns the shared database list itself
			// rather than a copy, except under the Battles win rule, where a new list without Cash
			// cards is returned.
			if (scene == null || scene.game == null || scene.game.versusMatch == null || scene.game.versusMatch.versusConfig == null)
			{
				return RBPoolDeckDatabase.startGameDeckCardList_All;
			}
			if (scene.game.versusMatch.versusConfig.modeOption.winRule == MultiplayerWinRule.Battles)
			{
				return RBPoolDeckDatabase.startGameDeckCardList_All.Where((RBCardType c) => c != RBCardType.Cash).ToList();
			}
			return RBPoolDeckDatabase.startGameDeckCardList_All;
		}
		List<RBCardType> list;
		// Normal uses the deck at battleIndex, and Hard uses the deck at twice that index, for
		// example battle 2 uses deck 4. Either applies only when that index is within
		// cardDeckList.
		if (Main.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Normal && battleIndex < RBPoolDeckDatabase.cardDeckList.Count && battleIndex >= 0)
		{
			list = new List<RBCardType>(RBPoolDeckDatabase.cardDeckList[battleIndex]);
		}
		else if (Main.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Hard && battleIndex * 2 < RBPoolDeckDatabase.cardDeckList.Count && battleIndex >= 0)
		{
			list = new List<RBCardType>(RBPoolDeckDatabase.cardDeckList[battleIndex * 2]);
		}
		else if ((Main.Instance.IsQuickBattle && Main.Instance.currentQuickBattleData == null) || (!Main.Instance.IsQuickBattle && isAI && (Main.Instance.currentTournament == null || Main.Instance.currentTournament.tournamentData == null)))
		{
			if (isAI)
			{
				list = new List<RBCardType>(RBPoolDeckDatabase.startGameDeckCardList_AI_All);
			}
			else
			{
				list = new List<RBCardType>(RBPoolDeckDatabase.startGameDeckCardList_All);
			}
		}
		else if (isAI)
		{
			if ((Main.Instance.IsQuickBattle && Main.Instance.currentQuickBattleData.isAITokenDeckSimple) || (!Main.Instance.IsQuickBattle && Main.Instance.currentTournament.tournamentData.isAITokenDeckSimple))
			{
				list = new List<RBCardType>(RBPoolDeckDatabase.startGameDeckCardList_AI_Simple);
			}
			else
			{
				list = new List<RBCardType>(RBPoolDeckDatabase.startGameDeckCardList_AI_All);
			}
		}
		else
		{
			list = new List<RBCardType>(RBPoolDeckDatabase.startGameDeckCardList_All);
		}
		// Every single-player branch copies its source list, and quick battles then drop Cash
		// cards from that copy.
		if (Main.Instance.IsQuickBattle)
		{
			return list.Where((RBCardType c) => c != RBCardType.Cash).ToList();
		}
		return list;
	}

	private float CalculateAILevelPercentage()
	{
		if (Main.Instance.isPerfectAI)
		{
			return 1f;
		}
		if (Main.Instance.IsQuickBattle)
		{
			return Main.Instance.currentQuickBattleData.aiPercentage;
		}
		int battleIndex = Main.Instance.currentTournament.battleIndex;
		float minAIPercentage = Main.Instance.currentTournament.tournamentData.minAIPercentage;
		float maxAIPercentage = Main.Instance.currentTournament.tournamentData.maxAIPercentage;
		float aiPercentageIncrement = Main.Instance.currentTournament.tournamentData.aiPercentageIncrement;
		float aiLevelPercentage = 0f;
		switch (Main.Instance.GetDifficultyLevel())
		{
		case Main.DifficultyLevel.Normal:
			// For example, a minimum of 0.3, an increment of 0.1 and battle 4 give 0.7, which is
			// then clamped to the tournament's minimum and maximum.
			aiLevelPercentage = minAIPercentage + battleIndex * aiPercentageIncrement;
			break;
		case Main.DifficultyLevel.Hard:
			aiLevelPercentage = maxAIPercentage;
			break;
		case Main.DifficultyLevel.Deadly:
			// Perfect AI, quick battles and Deadly return before the arena-win bonus and the final
			// clamp.
			return 1f;
		}
		aiLevelPercentage = Mathf.Clamp(aiLevelPercentage, minAIPercentage, maxAIPercentage);
		float arenaWinsNormalised = GameSaveManager.GetArenaWinsNormalised();
		// Arena wins add up to 0.2. For example, 0.7 with a normalised value of 0.5 becomes 0.8,
		// and the result is kept between 0.1 and 1.
		aiLevelPercentage += arenaWinsNormalised * 0.2f;
		aiLevelPercentage = Mathf.Clamp(aiLevelPercentage, 0.1f, 1f);
		return aiLevelPercentage;
	}

	private void DeleteAndResetGame()
	{
		Debug.Log("DeleteAndResetGame");
		GameSaveManager.DeleteData();
		// The handler is attached before LoadData, so the load completion is caught even if it is
		// raised during the call.
		GameSaveManager.OnLoaded += HandlePostDeleteLoaded;
		GameSaveManager.LoadData();
		MapGameStateDataManager.DeleteGameStateData();
		BattleGameStateDataManager.DeleteGameStateData();
	}

	private void HandlePostDeleteLoaded(LoadResult obj)
	{
		Debug.Log("HandlePostDeleteLoaded");
		// Detaches itself so each reset reacts to exactly one load.
		GameSaveManager.OnLoaded -= HandlePostDeleteLoaded;
		PersistentMonoSingleton<RankManager>.Instance.ResetRank();
		RCutSceneState rCutSceneState = (RCutSceneState)scene.game.StateMachine.GetState("RCutSceneState");
		// The attract-loop flag must be set on the cut scene state before the cut scene is loaded.
		rCutSceneState.isAttractLoop = true;
		scene.game.LoadScene(GameStateId.CutScene);
	}

	private void HandleOnStateChanged(Type lastStateType, Type newStateType)
	{
		inactiveTime = 0f;
	}
}
