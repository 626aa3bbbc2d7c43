/*
 * Builds and runs the arena map. Init either restores a saved map state or starts a new
 * tournament, then creates the grid, the object pools, one RMRobot per user, the hazards, the turn
 * manager and the state machine, in that order. Loop advances the state machine and both cursors
 * each frame. In kiosk mode it wipes the save after 90 seconds without a state change. Robot death
 * events feed the win and lose checks, which switch the state machine to the arena end states. The
 * remaining members answer queries about alive, dead and per-turn robots, and hand data to states
 * before switching to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using BRIRIZA.CDS;
using System.Linq;

public class RMModel : MVCModelBase {

    /// <summary>
    /// Seconds since the last state change. It is only counted in kiosk mode and is zeroed by
    /// HandleOnStateChanged, so player input that causes no state change does not reset it.
    /// </summary>
    private float inactiveTime;

    public RMModel() {
    }

    /// <summary>
    /// Raised whenever any robot's health changes, through OnRobotChangeHealth.
    /// </summary>
    public event Action OnHasToUpdateLeaderboard;
    
    public StateMachineRMModel stateMachine { get; private set; }

    public RMScene scene { get; private set; }
    
    /// <summary>
    /// AI and non-AI robots are split by RUser.IsAI. robotDictionary holds both, keyed by
    /// arenaRobotId.
    /// </summary>
    public List<RMRobot> aiRobotList { get; private set; }
    public List<RMRobot> nonAIRobotList { get; private set; }
    public Dictionary<string, RMRobot> robotDictionary { get; private set; }

    public RMGrid grid { get; private set; }

    public RMMouseCursor mouseCursor { get; private set; }
    public RMGamePadCursorController gamePadCursorController { get; private set; }

    public PoolManager poolManager{ get; private set; }


//  ██╗███╗   ███╗████████╗
//  ██║████╗ ████║╚══██╔══╝
//  ██║██╔████╔██║   ██║   
//  ██║██║╚██╔╝██║   ██║   
//  ██║██║ ╚═╝ ██║   ██║   
//  ╚═╝╚═╝     ╚═╝   ╚═╝   
//                         

    public void Init(RMScene scene) {
        Debug.Log("RMModel Init");

        this.scene = scene;

        // Start new arena, or load a saved state

        if(scene.game.gridModel == null) {

            // When no grid model exists yet, a saved map state is tried first. If one loads, the
            // tournament and grid are rebuilt from it; otherwise a fresh tournament starts.
            scene.game.mapGameStateData = MapGameStateDataManager.LoadMapGameStateData();

            if(scene.game.mapGameStateData != null) {
                PersistentMonoSingleton<Main>.Instance.currentTournament = RMTournamentModel.InstantiateTournamentFromStateData(scene.game.mapGameStateData.tournamentStateData);
                scene.game.CreateGridAndUserFromSavedGameState();

            } else {
                
                // A new run uses the tournament at database index 1, a random character, and the
                // map of the tournament's current arena, which is 0 for a newly constructed
                // tournament.
                TournamentData tournamentData = TournamentDatabase.RetrieveTournamentDataByIndex(1);
                RMTournamentModel rmTournament = new RMTournamentModel(tournamentData);

                CharacterProperties character;
                
                character = MonoSingleton<CharacterManager>.Instance.RetrieveRandomCharacter();

                MapProperties mapProperties = MapProperties.RetrieveMapPropertiesFromTournament(rmTournament, rmTournament.currentArenaIndex);

                scene.game.CreateNewGridAndUser(character, mapProperties, false);

                PersistentMonoSingleton<Main>.Instance.currentTournament = rmTournament;
                

            }
            

        }
        
        // Create grid

        grid = new RMGrid(scene);

        // Must follow the grid creation, because CreatePoolList reads grid.model.mapProperties to
        // pick the map's run-dust effect.
        CreatePoolList();

        // Create robots
        
        aiRobotList = new List<RMRobot>();
        nonAIRobotList = new List<RMRobot>();
        robotDictionary = new Dictionary<string, RMRobot>();

        // Every user gets a robot. Each arenaRobotId must be unique, because Dictionary.Add throws
        // on a duplicate key.
        for(int i = 0; i < scene.game.userList.Count; i++) {

            RUser user = scene.game.userList[i];

            RMRobot robot = new RMRobot(scene, user, grid);
            
            string robotId = scene.game.userList[i].Robot.arenaRobotId;
            robotDictionary.Add(robotId, robot);
            // Death drives the win and lose checks, and any health change asks for a leaderboard
            // refresh.
            robot.controller.OnDead += HandleOnRobotDead;

            user.Robot.OnChangeHealth += OnRobotChangeHealth;

            if(!user.IsAI) {
                nonAIRobotList.Add(robot);
            } else {
                aiRobotList.Add(robot);
            }
        }

        // The first non-AI robot is the one the UI and camera follow, so at least one non-AI user
        // is required; indexing an empty list throws.
        RMRobot currentRobot = nonAIRobotList[0];
        scene.view.sceneUIView.UpdateRobot(currentRobot.controller);
        scene.view.gameCamera.Init();
        scene.view.gameCamera.SetPosition(currentRobot.view.transform.position);

        // The start turn index comes from an existing turn manager, is overridden by the saved
        // state's index when one was loaded, or is reset to 0 for a new arena.
        int indexStart = 0;
        if(scene.game.turnManager != null) {
            indexStart = scene.game.turnManager.currentTurnIndex;
        }

        if(scene.game.mapGameStateData != null) {
            indexStart = scene.game.mapGameStateData.currentTurnIndex;
            // Hazards are initialised before the saved hazard data is applied, then every robot is
            // checked against the restored hazards.
            grid.model.InitHazards();
            grid.model.UpdateHazardsByMapGameStateData(scene.game.mapGameStateData);
        
            foreach(KeyValuePair<string, RMRobot> pair in robotDictionary) {
                grid.model.CheckForHazards(pair.Value.controller, false);
            }
        } else {
            if(scene.game.isNewArena) {
                indexStart = 0;
                grid.model.InitHazards();
                // For a new arena, AI robots standing in danger are moved after the hazards are
                // placed.
                grid.model.RepositionRobotsInDanger(scene.model.aiRobotList);
            }
        }
        
        grid.model.Init(scene);
        grid.view.InitHazards();

        grid.model.UpdateFogAndNight(currentRobot.controller);

        grid.model.mapProperties.CheckNewFeatures();
        
        // Replaces any previous turn manager so that turns start from indexStart.
        scene.game.turnManager = new RMTurnManager(scene.game, indexStart);

        Debug.Log("RMTurnManager has turn index = " + scene.game.turnManager.currentTurnIndex);

        // Create state machine

        CreateStateMachine();
        
        // The cursors are created after the state machine. The subscription at the end means that
        // every state change from then on resets the kiosk inactivity timer.
        mouseCursor = new RMMouseCursor(scene.view.gameCamera.cachedCamera);
        gamePadCursorController = new RMGamePadCursorController();
        gamePadCursorController.Init(scene);

        stateMachine.OnStateChanged += HandleOnStateChanged;
    }
    
    /// <summary>
    /// Registers prefab pools by string key with their initial sizes, for example 50 standard
    /// move-hex markers. RunDustFX comes from the current map's hex properties; the rest come from
    /// the shared asset databases.
    /// </summary>
    private void CreatePoolList() {
        HexMapProperties mapProperties =  MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveHexMapPropertiesByMapId(grid.model.mapProperties.mapId);

        this.poolManager = new PoolManager();

        poolManager.createPool("FloatNumber_UI", MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.floatNumber_UI, 5);
        poolManager.createPool("FloatNumber_Map", MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.floatNumber_Map, 5);
        poolManager.createPool("RunDustFX", mapProperties.runDustFX, 15);
         
        poolManager.createPool("ShockwaveFX", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.shockwaveFX, 2);
        poolManager.createPool("MeteorFX", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.meteorFX, 25);
        poolManager.createPool("CurrentFX", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.currentFX, 10);

        poolManager.createPool("MoveHex_Standard", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Standard, 50);
        poolManager.createPool("MoveHex_", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Invalid, 15);
        poolManager.createPool("MoveHex_Player", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Player, 1);
        poolManager.createPool("MoveHex_Enemy", MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Enemy, 7);

    }
    

    /// <summary>
    /// The health value is ignored. Any change just forwards to OnHasToUpdateLeaderboard when it
    /// has a subscriber.
    /// </summary>
    private void OnRobotChangeHealth(int health) {
        if (OnHasToUpdateLeaderboard != null) {
            OnHasToUpdateLeaderboard();
        }
    }

//  ██╗      ██████╗  ██████╗ ██████╗ 
//  ██║     ██╔═══██╗██╔═══██╗██╔══██╗
//  ██║     ██║   ██║██║   ██║██████╔╝
//  ██║     ██║   ██║██║   ██║██╔═══╝ 
//  ███████╗╚██████╔╝╚██████╔╝██║     
//  ╚══════╝ ╚═════╝  ╚═════╝ ╚═╝     
//                                    

    public void Loop(float deltaTime) {
        // Each frame runs the state machine first, then the mouse and gamepad cursors, then the
        // kiosk timer.
        stateMachine.Update(deltaTime);

        mouseCursor.UpdateCursor();
        gamePadCursorController.UpdateController(deltaTime);

        if(GameConfig.isKioskMode) {
            // Example: at 60 fps with no state change, about 5400 frames pass before the 90-second
            // threshold triggers a reset and the timer restarts from 0.
            inactiveTime += deltaTime;
            if(inactiveTime > 90) {
                inactiveTime = 0;
                DeleteAndResetGame();
            }
        }
    }

    /// <summary>
    /// Alive here means Health above 0 across every robot in the dictionary, whereas the win and
    /// lose checks test isDead instead.
    /// </summary>
    public List<RMRobot> retrieveAliveRobotList() {
        List<RMRobot> aliveList = robotDictionary.Select((robotPair) => robotPair.Value).Where(robot => robot.model.user.Robot.Health > 0).ToList();
        return aliveList;
    }

    public List<RMRobot> RetrieveAIAliveRobotList() {
        List<RMRobot> aliveList = aiRobotList.Where(robot => robot.model.user.Robot.Health > 0).ToList();
        return aliveList;
    }

    public int NumAIAliveRobots {
        get {
            return RetrieveAIAliveRobotList().Count;
        }
    }

    /// <summary>
    /// Returns null for a null or empty id, and for an id that has no robot.
    /// </summary>
    public RMRobot RetrieveRobotByArenaRobotId(string arenaRobotId) {
        if(arenaRobotId.IsNullOrEmpty()) { return null; }

        if(robotDictionary.ContainsKey(arenaRobotId)) {
            return robotDictionary[arenaRobotId];
        } else {
            return null;
        }
    }
    
    /// <summary>
    /// RMDialogueIntroState, passed to the constructor, is the initial state. The rest are
    /// registered for later ChangeState and GetState calls, which in this class use the state class
    /// names as strings.
    /// </summary>
    private void CreateStateMachine() {
        stateMachine = new StateMachineRMModel(this, new RMDialogueIntroState());
        
        stateMachine.AddState(new RMPreSceneState());
        stateMachine.AddState(new RMArenaIntroState());

        stateMachine.AddState(new RMIntroState());
        stateMachine.AddState(new RMIntroPopUpState());
        stateMachine.AddState(new RMPlanMoveState());
        stateMachine.AddState(new RMRobotMoveState());
        stateMachine.AddState(new RMRobotTeleportState());
        stateMachine.AddState(new RMCheckWinUnlockState());
        stateMachine.AddState(new RMCheckLoseUnlockState());
        stateMachine.AddState(new RMDialogueOutroState());
        stateMachine.AddState(new RMPreBattleState());

        stateMachine.AddState(new RMRobotDeathState());
        stateMachine.AddState(new RMCheckDeepCloneState());
        stateMachine.AddState(new RMArenaWinState());
        stateMachine.AddState(new RMArenaLoseState());

        stateMachine.AddState(new RMShopState());
        stateMachine.AddState(new RMTreasureState());
        stateMachine.AddState(new RMNarrativeState());
        stateMachine.AddState(new RMCheckNarrativeOutcomeState());
        stateMachine.AddState(new RMAddOrRemoveHazardState());
        stateMachine.AddState(new RMUnlockNarrativeOrTreasureState());

        stateMachine.AddState(new RMPauseState());
        stateMachine.AddState(new RMStartTurnState());
        stateMachine.AddState(new RMEndTurnState());
        stateMachine.AddState(new RMMissTurnState());
        
        
        stateMachine.AddState(new RMQuickLoadState());

        stateMachine.AddState(new RMCheckHazardState());
        stateMachine.AddState(new RMHazardEarthquakeState());
        stateMachine.AddState(new RMHazardCurrentState());
        stateMachine.AddState(new RMHazardMeteorState());
        stateMachine.AddState(new RMHazardRingState());
        stateMachine.AddState(new RMHazardGuardState());

        stateMachine.AddState(new RMFleeState());
        stateMachine.AddState(new RMAcceptOnlineInvitationState());
        
    }
    
    /// <summary>
    /// Converts the robot's world position to viewport space, which runs from 0 to 1 on screen, and
    /// shifts it so the screen centre is (0,0). A robot at viewport (0.75, 0.5) gives (0.25, 0).
    /// </summary>
    public void PlayShockWaveAnimation(RMRobotModel robot) {
        Vector3 point = scene.view.gameCamera.cachedCamera.WorldToViewportPoint(robot.viewTransform.position);
        point = new Vector3(point.x - 0.5f, point.y - 0.5f, point.z);

        scene.view.gameCamera.Shockwave(point);
    }


    /// <summary>
    /// Vibration and pad colour react only to AI deaths; the sound and shockwave play for every
    /// death.
    /// </summary>
    private void HandleOnRobotDead(RMRobotController robotController) {
        if (robotController.IsAI) {
            PersistentMonoSingleton<PadVibrationManager>.Instance.VibrateActiveDevice(MonoSingleton<MapVibrationDatabase>.Instance.aiRobotDies);
            PersistentMonoSingleton<PadColourManager>.Instance.SetPadColourOverTime(0,MonoSingleton<MapPadColourDatabase>.Instance.robotKilled);
        }
        
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.RobotExplode, MonoSingleton<MapAudioDatabase>.Instance.RobotExplodeLevel, false);
        
        PlayShockWaveAnimation(robotController.model);
        
        // The dead robot is cleared from its hex, and a death marker carrying its character's
        // robot id is placed there.
        HexData hexData = grid.model.RetrieveHexData(robotController.model.hexCoord);
        hexData.RemoveRobotController();

        DeathHexData deathHexData = new DeathHexData(robotController.model.hexCoord, robotController.model.user.Robot.Character.robotId);
        grid.model.AddDeathHex(hexData, deathHexData);

        scene.view.scoreboardUIView.UpdateRank();
        
        // Skipped once a win or lose state is current. An AI death can only lead to the win check,
        // and a human death only to the lose check.
        if (!IsArenaEndState) {
            if (robotController.model.user.IsAI) {
                CheckHasWonArena();
            } else {
                CheckHasLostArena(robotController);
            }
        }
    }
   
    /// <summary>
    /// If other human robots remain, the dead robot's turn ends. After a one-second pause, run on a
    /// coroutine hosted by MonoBehaviourProxy, the state machine moves to RMCheckHazardState.
    /// </summary>
    private void CheckHasLostArena(RMRobotController robotController) {
        if (HasUserLostArena()) {
            stateMachine.ChangeState("RMArenaLoseState");
        } else {
            Debug.Log("CheckHasLostArena - not lost in T8, so end turn");
            robotController.EndTurn();

            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(PauseAfterNonFinalRobotDeath());
        }
    }

    private IEnumerator PauseAfterNonFinalRobotDeath() {
        Debug.Log("PauseAfterNonFinalRobotDeath - start pause");
        yield return new WaitForSeconds(1f);
        Debug.Log("PauseAfterNonFinalRobotDeath - end pause");
        stateMachine.ChangeState("RMCheckHazardState");
    }

    private void CheckHasWonArena() {
        bool hasWon = HasUserWonArena();

        Debug.Log("CHECK HAS WON ARENA: " + hasWon);
        if(hasWon) {
            stateMachine.ChangeState("RMArenaWinState");
        }
    }

    /// <summary>
    /// Counts non-AI robots with isDead set. An empty list also returns true, since 0 &gt;= 0.
    /// </summary>
    private bool HasUserLostArena() {
        int numDeadRobots = 0;

        for(int i = 0; i < scene.model.nonAIRobotList.Count; i++) {
            RMRobot robot = scene.model.nonAIRobotList[i];
            if(robot.model.user.Robot.isDead) {
                numDeadRobots++;
            }
        }

        if(numDeadRobots >= scene.model.nonAIRobotList.Count) {
            return true;
        }

        return false;
    }

    public List<RMRobot> AliveNonAIRobots() {
        List<RMRobot> alive = new List<RMRobot>();
        for(int i = 0; i < scene.model.nonAIRobotList.Count; i++) {
            RMRobot robot = scene.model.nonAIRobotList[i];
            if(!robot.model.user.Robot.isDead) {
                alive.Add(robot);
            }
        }
        return alive;
    }

    /// <summary>
    /// Sums Money over non-AI robots that are not dead. For example, two alive robots with 30 and
    /// 12 give 42.
    /// </summary>
    public int AliveNonAIRobotsCash() {
        int cash = 0;
        List<RMRobot> alive = AliveNonAIRobots();
        for(int i = 0; i < alive.Count; i++) {
            RMRobot robot = alive[i];
            cash += robot.model.user.Robot.Money;
        }
        return cash;
    }

    /// <summary>
    /// Same walk as AliveNonAIRobotsCash, summing inflictedOverkill instead.
    /// </summary>
    public int AliveNonAIRobotsOverkill() {
        int overkill = 0;
        List<RMRobot> alive = AliveNonAIRobots();
        for(int i = 0; i < alive.Count; i++) {
            RMRobot robot = alive[i];
            overkill += robot.model.user.Robot.inflictedOverkill;
        }
        return overkill;
    }

    public List<RMRobot> DeadNonAIRobots() {
        List<RMRobot> dead = new List<RMRobot>();
        for(int i = 0; i < scene.model.nonAIRobotList.Count; i++) {
            RMRobot robot = scene.model.nonAIRobotList[i];
            if(robot.model.user.Robot.isDead) {
                dead.Add(robot);
            }
        }
        return dead;
    }
    
    /// <summary>
    /// Mirrors HasUserLostArena over the AI list. With no AI robots the count check passes and this
    /// reports a win.
    /// </summary>
    private bool HasUserWonArena() {
        int numDeadRobots = 0;

        for(int i = 0; i < scene.model.aiRobotList.Count; i++) {
            RMRobot robot = scene.model.aiRobotList[i];
            if(robot.model.user.Robot.isDead) {
                numDeadRobots++;
            }
        }

        if(numDeadRobots >= scene.model.aiRobotList.Count) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The state's fields are set before ChangeState, so the state already has its shop data and
    /// robot when it is entered.
    /// </summary>
    public void ChangeToShopState(ShopData shopData, RMRobotController robot) {
        RMShopState shopState = (RMShopState) stateMachine.GetState("RMShopState");
        shopState.shopData = shopData;
        shopState.robot = robot;
        stateMachine.ChangeState("RMShopState");
    }

    /// <summary>
    /// Same pattern as ChangeToShopState, handing the treasure data to the treasure state.
    /// </summary>
    public void ChangeToTreasureState(TreasureData treasureData) {
        RMTreasureState shopState = (RMTreasureState) stateMachine.GetState("RMTreasureState");
        shopState.treasureData = treasureData;
        stateMachine.ChangeState("RMTreasureState");
    }

    /// <summary>
    /// Same pattern, handing over the narrative id, its coordinate and its type.
    /// </summary>
    public void ChangeToNarrativeState(string narrativeId, AxCoord narrativeCoord, NarrativeType type = NarrativeType.Normal) {
        RMNarrativeState shopState = (RMNarrativeState) stateMachine.GetState("RMNarrativeState");
        shopState.narrativeId = narrativeId;
        shopState.narrativeCoord = narrativeCoord;
        shopState.type = type;
        stateMachine.ChangeState("RMNarrativeState");
    }

    /// <summary>
    /// OnLoaded is subscribed before LoadData so the handler catches this load. The map and battle
    /// state data are then deleted as well.
    /// </summary>
    private void DeleteAndResetGame() {
        Debug.Log("DeleteAndResetGame");
        GameSaveManager.DeleteData();
        GameSaveManager.OnLoaded += HandlePostDeleteLoaded;
        GameSaveManager.LoadData();
        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();
    }

    /// <summary>
    /// Unsubscribes first so the handler runs once per reset. It then resets the rank and loads the
    /// cutscene with the attract-loop flag set.
    /// </summary>
    private void HandlePostDeleteLoaded(LoadResult obj) {
        Debug.Log("HandlePostDeleteLoaded");
        GameSaveManager.OnLoaded -= HandlePostDeleteLoaded;

        PersistentMonoSingleton<RankManager>.Instance.ResetRank();

        RCutSceneState stateForKiosk = ((RCutSceneState)(scene.game.StateMachine.GetState("RCutSceneState")));
        stateForKiosk.isAttractLoop = true;
        scene.game.LoadScene(GameStateId.CutScene);
    }

    /// <summary>
    /// userList[0] is the attacker and userList[1] the defender, so at least two users are
    /// required. The battle location is the attacker's terrain type, and each robot's terrain gain
    /// is computed with its own hex passed first.
    /// </summary>
    public void StartBattle(List<RUser> userList) {
        Debug.Log("RMModel StartBattle: " + userList[0].Name + " vs " + userList[1].Name);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.StartAttack, MonoSingleton<MapAudioDatabase>.Instance.StartAttackLevel, false);

        BattleConfig battleConfig = new BattleConfig();
        battleConfig.userList = new List<RUser>();
        battleConfig.userList.AddRange(userList);

        RRobot attackingRobot = userList[0].Robot;
        RRobot defendingRobot = userList[1].Robot;
        HexData attackingHexData = grid.model.RetrieveHexData(attackingRobot.mapHexCoord);
        HexData defendingHexData = grid.model.RetrieveHexData(defendingRobot.mapHexCoord);
        battleConfig.mapId = grid.model.mapProperties.mapId;
        battleConfig.location = attackingHexData.properties.type;
        attackingRobot.CalculateTerrainGain(attackingHexData, defendingHexData);
        defendingRobot.CalculateTerrainGain(defendingHexData, attackingHexData);

        // The config is stored on the game before RMPreBattleState is entered.
        scene.game.battleConfig = battleConfig;
        
        stateMachine.ChangeState("RMPreBattleState");
    }

    private void HandleOnStateChanged(Type lastStateType, Type newStateType) {
        inactiveTime = 0;
    }
    
    /// <summary>
    /// Recomputes both checks from isDead each time it is read.
    /// </summary>
    public bool HasArenaEnded {
        get {
            bool hasWon = HasUserWonArena();
            bool hasLost = HasUserLostArena();
            return (hasWon || hasLost);
        }
    }

    /// <summary>
    /// True only while the current state is the win state or the lose state.
    /// </summary>
    public bool IsArenaEndState {
        get {
            bool isArenaWinState = TypeX.IsTypeOf<RMArenaWinState>(stateMachine.currentState);
            bool isArenaLoseState = TypeX.IsTypeOf<RMArenaLoseState>(stateMachine.currentState);

            return (isArenaWinState || isArenaLoseState);
        }
    }

    /// <summary>
    /// Turn robots are resolved through the turn manager's users and then the dictionary, so these
    /// return null if an id has no robot.
    /// </summary>
    public RMRobot PrevTurnRobot {
        get {
            string prevRobotId = scene.game.turnManager.PrevTurnUser.Robot.arenaRobotId;
            return RetrieveRobotByArenaRobotId(prevRobotId);
        }
    }

    public RMRobot CurrentTurnRobot {
        get {
            string currentRobotId = scene.game.turnManager.CurrentUser.Robot.arenaRobotId;
            return RetrieveRobotByArenaRobotId(currentRobotId);
        }
    }

    public RMRobot NextTurnRobot {
        get {
            string nextRobotId = scene.game.turnManager.NextTurnUser.Robot.arenaRobotId;
            return RetrieveRobotByArenaRobotId(nextRobotId);
        }
    }
}
