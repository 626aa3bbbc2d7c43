/*
 * Holds the running game's state: the screen state machine, the list of player and AI users, the
 * hex grid and the map turn manager. Init must run first because it creates the state machine that
 * Loop, DrawGUI and LoadScene use. A new run goes through CreateNewGridAndUser, which either
 * builds the tutorial or calls CreateMap. CreateMap builds the grid, then the robots, with
 * per-arena rules for the last tournament, then clears blocked paths.
 * CreateGridAndUserFromSavedGameState instead rebuilds from mapGameStateData, and
 * RetrieveMapGameStateData and RetrieveBattleGameStateData produce save data in the same shape.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;

public class Game
{
    /// <summary>
    /// Created in Init. Later code looks states up with GetState using strings such as
    /// RLoadingState, RBattleState and RTitleMenuState.
    /// </summary>
    public StateMachineGame StateMachine { get; private set; }
    
    /// <summary>
    /// Holds player and AI users together. It is rebuilt by the creation methods. CreateRobotList
    /// expects the player at index 0.
    /// </summary>
    public List<RUser> userList;
    /// <summary>
    /// Holds the player robots that fought in arena 1 of the last tournament, including dead ones.
    /// StoreT8A1UserList fills it and the save restore refills it. Arena 2 setup uses it to exclude
    /// those characters, and the final arena uses it to pick survivors.
    /// </summary>
    private List<RUser> tournament8Arena1UserList;
    /// <summary>
    /// CreateGrid sets this to true and the save restore sets it to false.
    /// </summary>
    public bool isNewArena;
    
    public RMTurnManager turnManager;
    public RMGridModel gridModel;
    
    public BattleConfig battleConfig;
    public VersusMatch versusMatch;
    
    private RBActionCard actionCardToShowOnLoading;
    private RLoadingUIView loadingMenuUIView;
    /// <summary>
    /// Held between LoadScene and the OnShowLoadingEnd callback. A second LoadScene call before the
    /// fade ends overwrites it.
    /// </summary>
    private string stateToLoadId;
    
    public MapGameStateData mapGameStateData;
    public BattleGameStateData battleGameStateData;
    
    /// <summary>
    /// When true and Main.battleRobot is not empty, CreateRobotList uses that character for every
    /// enemy.
    /// </summary>
    private bool isBattleSceneLaunchedInEditor;

    public void Init()
    {
        Debug.Log("Init Game");
        
        MonoSingleton<LocalizedTextDatabase>.Instance.AddCustomSpriteTag("_money_", 0);
        MonoSingleton<LocalizedTextDatabase>.Instance.AddCustomSpriteTag("_energy_", 1);
        MonoSingleton<LocalizedTextDatabase>.Instance.AddCustomSpriteTag("_terrainGain_", 2);
        
        // Tournament index 1 becomes the current tournament at startup. CreateNewGridAndUser and
        // the map builders read it.
        PersistentMonoSingleton<Main>.Instance.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));

        // RIdleState is the initial state passed to the constructor. The rest are only registered
        // and entered later.
        StateMachine = new StateMachineGame(this, new RIdleState());
        StateMachine.AddState(new RPreSplashState());
        StateMachine.AddState(new RSplashState());
        StateMachine.AddState(new RTitleMenuState());
        StateMachine.AddState(new RLoadingState());
        StateMachine.AddState(new RBattleState());
        StateMachine.AddState(new RMapState());
        StateMachine.AddState(new RCutSceneState());
    }
    
    public void Reset()
    {
        Debug.Log("Reset Game");
        turnManager = null;
        gridModel = null;
        battleConfig = null;
        versusMatch = null;
    }
    
    public void CreateNewGridAndUser(CharacterProperties character, MapProperties mapProperties, bool isBattleSceneLaunchedInEditor = false)
    {
        // Starting a new run always resets the tournament to arena 0.
        PersistentMonoSingleton<Main>.Instance.currentTournament.selectedRobotId = character.robotId;
        PersistentMonoSingleton<Main>.Instance.currentTournament.SetArenaIndex(0);
        
        this.isBattleSceneLaunchedInEditor = isBattleSceneLaunchedInEditor;
        
        // The tutorial path ignores both character and mapProperties and builds a fixed map and a
        // fixed set of robots.
        if (PersistentMonoSingleton<Main>.Instance.useTutorial)
        {
            CreateGrid(MapProperties.TutorialMapProperties);
            CreateTutorialRobotList();
        }
        else
        {
            string robotNameLocUpper = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player").ToUpper();
            
            RUser user = RUser.CreateUser(robotNameLocUpper, character.robotId, character, 10, AxCoord.zero, 4, 0, false, PersistentMonoSingleton<RankManager>.Instance.Stars, PersistentMonoSingleton<RankManager>.Instance.CurrentCrownTypeNo);
            // This overwrites maxHealth and Health with the stored robot data, so the stored
            // values decide the player's starting health.
            UpdateRobotFromRobotData(user.Robot);
            userList = new List<RUser>();
            userList.Add(user);
            
            CreateMap(mapProperties);
        }
    }

    /// <summary>
    /// Applies persisted robot data to a robot: it sets health to the full stored maximum, then
    /// copies the last killer and the equip cap, then adds every owned augment and equips those
    /// also listed as equipped. The equipped list is copied so removing matches leaves robotData
    /// untouched. Each removal lets one equipped entry match only one owned entry. For example,
    /// with owned [a, a] and equipped [a], the first a is equipped and the second is only owned.
    /// </summary>
    private void UpdateRobotFromRobotData(RRobot robot)
    {
        RobotData robotData = RobotDataManager.RetrieveRobotData(robot.Character.robotId);
        List<string> equippedAugmentIdList = new List<string>(robotData.equippedAugmentIdList);

        robot.maxHealth = robotData.maxHealth;
        robot.Health = robotData.maxHealth;
        robot.tournamentLastKilledBy = robotData.tournamentLastKilledBy;
        robot.UpdateMaxEquippedAugments(robotData.maxEquippedAugments);
        bool heartAugmentSet = false;
        foreach (var augmentId in robotData.ownedAugmentIdList)
        {
            AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(augmentId);
            var augmentModel = new AugmentModel(augmentData);

            bool isHeartAugment = AugmentDatabase.RetrieveHeartAugment(robot.Character.robotId) == augmentId;
            // Only the first owned entry matching the heart augment id gets the flag, even if that
            // id is owned more than once.
            if (isHeartAugment && !heartAugmentSet)
            {
                augmentModel.isHeartAugment = true;
                heartAugmentSet = true;
            }

            robot.augmentManager.AddAugmentToOwned(augmentModel, false);
            if (equippedAugmentIdList.Contains(augmentId))
            {
                robot.augmentManager.Equip(augmentModel);
                equippedAugmentIdList.Remove(augmentId);
            }
        }
    }

    /// <summary>
    /// mapGameStateData must be set before this call. Users are rebuilt in saved order, which is
    /// the order RetrieveMapGameStateData wrote them, so indexes such as the player at 0 survive a
    /// reload.
    /// </summary>
    public void CreateGridAndUserFromSavedGameState()
    {
        isNewArena = false;
        userList = new List<RUser>();
        
        foreach (var robotStateData in mapGameStateData.robotStateDataList)
        {
            RUser user = RUser.InstantiateUserFromStateData(robotStateData);
            userList.Add(user);
        }

        if (!mapGameStateData.tournament8Arena1PlayerRobots.IsNullOrEmpty())
        {
            tournament8Arena1UserList = new List<RUser>();
            foreach (var robotStateData in mapGameStateData.tournament8Arena1PlayerRobots)
            {
                RUser user = RUser.InstantiateUserFromStateData(robotStateData);
                tournament8Arena1UserList.Add(user);
            }
        }
        
        //same loop as above - but we can only set arch enemy once all robots have been instantiated
        foreach (var robotStateData in mapGameStateData.robotStateDataList)
        {
            if (!robotStateData.archEnemyId.IsNullOrEmpty())
            {
                RUser user = this.RetrieveUserByArenaRobotId(robotStateData.arenaRobotId);
                RUser archEnemyUser = this.RetrieveUserByArenaRobotId(robotStateData.archEnemyId);
                if (archEnemyUser != null)
                {
                    user.Robot.SetArchEnemy(archEnemyUser.Robot);
                }
            }
        }
        
        // The grid and the turn manager come from the save as well, so no new layout is generated
        // and CheckForPath is not run.
        gridModel = RMGridModel.InstantiateGridFromStateData(this, PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData, mapGameStateData.gridStateData);
        turnManager = new RMTurnManager(this, mapGameStateData.currentTurnIndex);
    }

    public void CreateNewMap(MapProperties mapProperties)
    {
        CreateMap(mapProperties);
    }

    //add walls to blocked paths
    public void CheckForPath()
    {
        // Both properties build new lists on each read, so they are read once here rather than
        // inside the loops.
        var enemyUsers = AIUserList;
        var players = NonAIUserList;
        
        bool layoutChange = false;
        
        for (int j = 0; j < players.Count; j++)
        {
            RRobot player = players[j].Robot;
            AxCoord userAxCoord = player.mapHexCoord;
            Debug.Log("PATH CHECKING FOR " + player.RobotName);
            if (!player.isDead && !player.hasToRevive)
            {
                for (int i = 0; i < enemyUsers.Count; i++)
                {
                    
                    RRobot enemy = enemyUsers[i].Robot;
                    if (!enemy.isDead && !enemy.hasToRevive)
                    {
                        AxCoord enemyAxCoord = enemy.mapHexCoord;
                        double cost;
                
                        Func<HexData, int> moveingCostFunc = delegate(HexData hex)
                        {
                            return hex.Energy;
                        };
                
                        List<HexData> hexes = gridModel.RetrieveNearestAdjacentHex(moveingCostFunc, userAxCoord, enemyAxCoord, out cost);
                        foreach (HexData hexData in hexes)
                        {
                            if (hexData.Energy == 10)
                            {
                                Debug.Log("*** PATH BLOCKED *** Path to " + enemy.RobotName + " blocked, so changing " + hexData.hexCoord + " to grass");
                                hexData.changeHexProperties(MonoSingleton<RAssetDatabase>.Instance.hexPropertiesDatabase.grassHexProperties);
                                layoutChange = true;
                            }
                        }
                    }
                }
            }
        }

        if (layoutChange)
        {
            gridModel.UpdateNeighbourList();
        }
    }

    /// <summary>
    /// The order matters. The grid must exist before robots are placed on its hexes. In the last
    /// tournament the arena-1 players are stored before CreateT8RobotList replaces userList.
    /// CheckForPath runs last because it reads the robots' positions.
    /// </summary>
    private void CreateMap(MapProperties mapProperties)
    {
        CreateGrid(mapProperties);
        
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsLast)
        {
            StoreT8A1UserList();
            CreateT8RobotList();
        }
        else
        {
            CreateRobotList();
        }

        CheckForPath();
    }
    
    /// <summary>
    /// Draws random hexes without replacement from a copy, so the caller's list is unchanged, until
    /// isValidFunc accepts one. If the list is empty or no hex is valid, the copy runs out.
    /// Random.Range(0, 0) then returns 0 and indexing the empty list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public AxCoord RetrieveValidPosition(List<HexData> hexDataList, Func<HexData, bool> isValidFunc)
    {
        List<HexData> tempHexList = new List<HexData>(hexDataList);
        
        int index;
        HexData hexData;
        
        do
        {
            index = UnityEngine.Random.Range(0, tempHexList.Count);
            hexData = tempHexList[index];
            tempHexList.Remove(hexData);
        }
        while (!isValidFunc(hexData));
        
        return hexData.hexCoord;
    }
    
    /// <summary>
    /// The tutorial layout is fixed: one Franklin player and two Sentry enemies at hard-coded axial
    /// coordinates.
    /// </summary>
    private void CreateTutorialRobotList()
    {
        userList = new List<RUser>();
        AxCoord axCoord;
        
        CharacterProperties franklinProp = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Franklin);
        CharacterProperties sentryProp = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Sentry);

        string robotNameLocUpper = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player").ToUpper();
        string sentryNameLocUpper = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enemy").ToUpper();

        axCoord = new AxCoord(-6, -1);
        gridModel.UpdateHexData(axCoord);
        userList.Add(RUser.CreateUser(robotNameLocUpper, franklinProp.robotId, franklinProp, 15, axCoord, 4, 0, false, 0, -1));  //player
        
        axCoord = new AxCoord(1, -6);
        gridModel.UpdateHexData(axCoord);
        // Both sentries share one character. The _1 and _2 suffixes make their id strings differ.
        userList.Add(RUser.CreateUser(sentryNameLocUpper, sentryProp.robotId + "_1", sentryProp, 3, axCoord, 4, 0, true, 0, -1));  //enemy
        
        axCoord = new AxCoord(6, -6);
        gridModel.UpdateHexData(axCoord);
        userList.Add(RUser.CreateUser(sentryNameLocUpper, sentryProp.robotId + "_2", sentryProp, 3, axCoord, 4, 0, true, 0, -1));  //enemy
    }

    /// <summary>
    /// Arena 0 uses every single-player character in random order. Arena 1 uses only characters not
    /// played in arena 1. Arena 2 gathers the survivors. Any other arena index leaves userList
    /// unchanged.
    /// </summary>
    private void CreateT8RobotList()
    {
        int arenaIndex = PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
        List<string> characterIdList = new List<string>();
        switch (arenaIndex)
        {
            case 0:
                //gather all robots in random order
                characterIdList = new List<string>(CharacterId.mode1PCharacterIdList);
                characterIdList.Shuffle();
                CreateT8RobotsFromList(characterIdList);
                break;
            case 1:
                //create 2nd arena, with remaining robots as enemies
                characterIdList = this.GetT8A2UserList();
                characterIdList.Shuffle();
                CreateT8RobotsFromList(characterIdList);
                break;
            case 2:
                //combine all surviving robots, place them at random 
                this.CreateT8FinalArenaRobots();
                break;
        }
    }

    /// <summary>
    /// Runs only when arena index 1 is being built, while userList still holds the arena-1 users.
    /// It keeps the non-AI users whether alive or dead.
    /// </summary>
    private void StoreT8A1UserList()
    {
        int arenaIndex = PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
        if (arenaIndex == 1)
        {
            tournament8Arena1UserList = new List<RUser>();
            for (int i = 0; i < userList.Count; i++)
            {
                RUser user = userList[i];
                if (!user.IsAI)
                {
                    tournament8Arena1UserList.Add(user);
                }
            }
            Debug.Log("Saved " + tournament8Arena1UserList.Count + " robots from arena 1");
        }
    }
    
    /// <summary>
    /// Returns the single-player character ids that no arena-1 player used, in the database's
    /// order, before the caller shuffles them. For example, ids [A..H] with arena-1 players A, C, E
    /// and G give [B, D, F, H].
    /// </summary>
    private List<string> GetT8A2UserList()
    {
        List<string> tempCharacterIdList = new List<string>(CharacterId.mode1PCharacterIdList);
        List<string> userCharacterIdList = new List<string>();

        for (int e = 0; e < tempCharacterIdList.Count; e++)
        {
            string characterId = tempCharacterIdList[e];
            bool foundRobot = false;
            for (int i = 0; i < tournament8Arena1UserList.Count; i++)
            {
                RUser user = tournament8Arena1UserList[i];
                if (user.Robot.Character.robotId == characterId)
                {
                    foundRobot = true;
                    break;
                }
            }
            
            if (!foundRobot)
            {
                userCharacterIdList.Add(characterId);
            }
        }

        return userCharacterIdList;
    }
    
    /// <summary>
    /// Creates four players from the first four ids, so the list needs at least four entries or
    /// indexing throws. It then adds four EliteSentry enemies. Each chosen hex is removed from
    /// tempHexList, so no two robots share a hex.
    /// </summary>
    private void CreateT8RobotsFromList(List<string> characterIDList)
    {
        string robotNameLocUpper = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player").ToUpper();
        string sentryNameLocUpper = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enemy").ToUpper();
        RemoveEnemyList();

        userList = new List<RUser>();
        List<HexData> tempHexList = new List<HexData>(this.gridModel.hexList.Values);
        TournamentData tournamentData = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData;
        HexData hexData;
        AxCoord axCoord;

        
        for (int i = 0; i < 4; i++)
        {
            CharacterProperties playerProp = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(characterIDList[i]);
            // Players go in first because the enemy position check measures distance to every user
            // already in userList. That keeps enemies more than 3 hexes from the players and from
            // earlier enemies too.
            axCoord = this.RetrieveValidPosition(tempHexList, this.CheckIsValidPosition_FuncUser);
            
            RUser user = RUser.CreateUser(robotNameLocUpper, playerProp.robotId, playerProp, 10, axCoord, 4, 0, false, 0, -1);
            UpdateRobotFromRobotData(user.Robot);

            hexData = this.gridModel.RetrieveHexData(axCoord);
            tempHexList.Remove(hexData);
            
            userList.Add(user);  //player
        }
        
        for (int i = 0; i < 4; i++)
        {
            // Enemy health starts from the tournament's aiRobotHealth and is rounded up after the
            // difficulty scale. For example, 30 gives 38 on Hard (37.5) and 45 on Deadly.
            int maxHealth = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.aiRobotHealth;
            if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Hard)
            {
                maxHealth = Mathf.CeilToInt(maxHealth * 1.25f);
            }
            else if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Deadly)
            {
                maxHealth = Mathf.CeilToInt(maxHealth * 1.5f);
            }
            
            CharacterProperties sentryProp = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.EliteSentry);
            axCoord = this.RetrieveValidPosition(tempHexList, this.CheckIsValidPosition_FuncEnemy);
            // The loop index suffix, _0 to _3, makes the four sentries' id strings differ.
            RUser user = RUser.CreateUser(sentryNameLocUpper, sentryProp.robotId + "_" + i, sentryProp, maxHealth, axCoord, 4, 100, true, 0, -1);

            hexData = this.gridModel.RetrieveHexData(axCoord);
            tempHexList.Remove(hexData);
            
            //update augments
            this.UpdateAIUserAugmentList(user, tournamentData);
            userList.Add(user);  //enemy
        }
        
        Debug.Log("*** USERS ***");
        for (int i = 0; i < userList.Count; i++)
        {
            Debug.Log("User: " + userList[i].Robot.Character.Name);
        }
    }
    
    /// <summary>
    /// Merges the living arena-1 players with the living non-AI users of arena 2, shuffles them and
    /// places each on a random valid hex. One Kernel boss is then added. It is placed last, so its
    /// distance check covers all the re-deployed robots.
    /// </summary>
    private void CreateT8FinalArenaRobots()
    {
        //get all the surviving player robots from the first 2 arenas
        List<RUser> robotUserList = new List<RUser>();
        for (int i = 0; i < tournament8Arena1UserList.Count; i++)
        {
            RUser user = tournament8Arena1UserList[i];
            if (!user.Robot.isDead)
            {
                robotUserList.Add(user);  //arena 1 survivor
            }
        }
        
        for (int i = 0; i < userList.Count; i++)
        {
            RUser user = userList[i];
            if (!user.IsAI && !user.Robot.isDead)
            {
                robotUserList.Add(user);  //arena 2 survivor
            }
        }
        robotUserList.Shuffle();
        Debug.Log("Re-deploying " + robotUserList.Count + " robots from arenas 1 and 2");
        RemoveEnemyList();
        
        
        userList = new List<RUser>();
        List<HexData> tempHexList = new List<HexData>(this.gridModel.hexList.Values);
        HexData hexData;
        AxCoord axCoord;
        string enemyNameLoc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enemy").ToUpper();
        string playerNameLoc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player").ToUpper();
        List<string> tempCharacterIdList = new List<string>(CharacterId.mode1PCharacterIdList);

        for (int i = 0; i < robotUserList.Count; i++)
        {
            RUser userFromList = robotUserList[i];
            RobotUserStateData stateData = userFromList.RetrieveStateData();
            // Each survivor is rebuilt from its own state data into a new user. Its map position
            // is then overwritten with the freshly chosen hex.
            RUser user = RUser.InstantiateUserFromStateData(stateData);
            

            axCoord = this.RetrieveValidPosition(tempHexList, this.CheckIsValidPosition_FuncUser);
            user.Robot.mapHexCoord = axCoord;
            
            hexData = this.gridModel.RetrieveHexData(axCoord);
            tempHexList.Remove(hexData);
            
            userList.Add(user);
        }
        
        TournamentData tournamentData = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData;
        CharacterProperties sentryProp = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Kernel);
        axCoord = this.RetrieveValidPosition(tempHexList, this.CheckIsValidPosition_FuncEnemy);
        this.gridModel.UpdateHexData(axCoord);
        // Boss health is fixed at 100 before scaling: Hard gives 125 and Deadly gives 150.
        int maxHealth = 100;
        if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Hard)
        {
            maxHealth = Mathf.CeilToInt(maxHealth * 1.25f);
        }
        else if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Deadly)
        {
            maxHealth = Mathf.CeilToInt(maxHealth * 1.5f);
        }
        RUser ktUser = RUser.CreateUser(enemyNameLoc, sentryProp.robotId, sentryProp, maxHealth, axCoord, 4, 0, true, 0, -1);
        this.UpdateAIUserAugmentList(ktUser, tournamentData);
        userList.Add(ktUser);
        
        Debug.Log("*** USERS ***");
        for (int i = 0; i < userList.Count; i++)
        {
            Debug.Log("User: " + userList[i].Robot.Character.Name);
        }
    }
    
    private void RemoveEnemyList()
    {
        // Iterating backwards means removing an AI user does not skip the element that slides into
        // its index.
        for (int i = userList.Count - 1; i >= 0; i--)
        {
            RUser user = userList[i];
            if (user.IsAI)
            {
                userList.Remove(user);
            }
        }
    }

    /// <summary>
    /// Moves the existing player (userList[0]) to a random valid spawn hex, clears old AI users,
    /// then creates tournamentData.numEnemies enemies. Each enemy gets a different base character,
    /// none equal to the player's, and a random variant up to maxVariantIndex. More enemies than
    /// remaining base characters would index an empty list and throw.
    /// </summary>
    private void CreateRobotList()
    {
        List<HexData> startHexValueList = this.gridModel.RetrieveHexDataListFromCoordList(this.gridModel.spawnCoordList); ;
        // The player is moved before enemies are placed, because the enemy distance check reads
        // the player's new position.
        AxCoord axCoord = this.RetrieveValidPosition(startHexValueList, this.CheckIsValidPosition_FuncUser);
        userList[0].Robot.mapHexCoord = axCoord;
        
        string enemyNameLoc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enemy").ToUpper();
        
        RemoveEnemyList();

        RUser user;
        
        user = userList[0];
        var tempCharacterIdList = new List<string>(CharacterId.mode1PCharacterIdList);
        
        tempCharacterIdList.Remove(user.Robot.Character.robotId);

        List<HexData> tempHexList = new List<HexData>(this.gridModel.hexList.Values);
        TournamentData tournamentData = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData;
        for (int i = 0; i < tournamentData.numEnemies; i++)
        {
            Debug.Log("create enemy " + i);
            axCoord = this.RetrieveValidPosition(tempHexList, this.CheckIsValidPosition_FuncEnemy);
            HexData hexData = this.gridModel.RetrieveHexData(axCoord);
            tempHexList.Remove(hexData);
            int characterIndex = UnityEngine.Random.Range(0, tempCharacterIdList.Count);
            CharacterProperties enemyCharacter = MonoSingleton<CharacterManager>.Instance.RetrieveRandomCharacterVariantFromBase(tempCharacterIdList[characterIndex], tournamentData.maxVariantIndex);

            if (PersistentMonoSingleton<Main>.Instance.battleRobot != string.Empty && isBattleSceneLaunchedInEditor)
            {
                enemyCharacter = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(PersistentMonoSingleton<Main>.Instance.battleRobot);
            }

            // Health is aiRobotHealth times the variant multiplier, plus 30% of that scaled by the
            // arena-wins value, then the difficulty factor, with a floor of 1. For example, 20 ×
            // 1.5 = 30, wins 1.0 adds 9 to give 39, and Hard gives round(48.75) = 49.
            int healthForVariant = Mathf.RoundToInt(PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.aiRobotHealth * enemyCharacter.healthMultiplier);
            float wins = GameSaveManager.GetArenaWinsNormalised();
            healthForVariant += Mathf.RoundToInt(wins * healthForVariant * 0.3f);
            
            if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Hard)
            {
                healthForVariant = Mathf.RoundToInt(healthForVariant * 1.25f);
            }
            else if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Deadly)
            {
                healthForVariant = Mathf.RoundToInt(healthForVariant * 1.5f);
            }
            
            if (healthForVariant < 1)
            {
                healthForVariant = 1;
            }

            user = RUser.CreateUser(enemyNameLoc, enemyCharacter.robotId, enemyCharacter, healthForVariant, axCoord, 4, 100, true, 0, -1);
            
            //update augments
            this.UpdateAIUserAugmentList(user, tournamentData);
            userList.Add(user);
            // Removing the drawn base id stops two enemies from sharing a base character in this
            // arena.
            tempCharacterIdList.RemoveAt(characterIndex);
            
        }
        
        Debug.Log("*** USERS ***");
        for (int i = 0; i < userList.Count; i++)
        {
            Debug.Log("User: " + userList[i].Robot.Character.Name);
        }
        
        CreateArchEnemies(userList);
    }

    /// <summary>
    /// Phase one acts on the first non-AI user whose last killer is set and is not itself. It gets
    /// as arch enemy the first pooled user with that robot id, and that user leaves the pool. The
    /// outer break stops after that one user even when nothing matched. In phase two each AI user
    /// draws a random target from the remaining pool of players and AI. Each draw removes an entry,
    /// so most users are targeted at most once.
    /// </summary>
    private void CreateArchEnemies(List<RUser> userList)
    {
        List<RUser> availableUsersForAssignment = new List<RUser>(userList);
        for (int i = 0; i < userList.Count; i++)
        {
            RUser nonAIUser = userList[i];
            string characterId = nonAIUser.Robot.Character.robotId;
            string lastKilledById = nonAIUser.Robot.tournamentLastKilledBy;
            if (!nonAIUser.IsAI && lastKilledById != String.Empty && lastKilledById != characterId)
            {
                for (int j = 0; j < availableUsersForAssignment.Count; j++)
                {
                    RUser availableUser = availableUsersForAssignment[j];
                    string availableUserCharacterId = availableUser.Robot.Character.robotId;

                    if (availableUserCharacterId == lastKilledById)
                    {
                        nonAIUser.Robot.SetArchEnemy(availableUser.Robot);
                        availableUsersForAssignment.RemoveAt(j);
                        break;
                    }
                }
                break;
            }
        }
        
        for (int i = 0; i < userList.Count; i++)
        {
            RUser aiUser = userList[i];
            if (!aiUser.IsAI)
            {
                continue;
            }
            int index = UnityEngine.Random.Range(0, availableUsersForAssignment.Count);
            RUser nonAIUser = availableUsersForAssignment[index];
            // If the robot draws itself, the next index is taken, wrapping around. When the robot
            // is all that is left (the player's arch enemy has left the pool), it hunts the player.
            if (aiUser == nonAIUser)
            {
                index = CustomMath.LoopedIndex(index + 1, 0, availableUsersForAssignment.Count - 1);
                nonAIUser = availableUsersForAssignment[index];
            }
            if (aiUser == nonAIUser)
            {
                nonAIUser = userList.Find(user => !user.IsAI);
            }
            // In the fallback case the removed entry is the AI robot itself, and the player is
            // targeted without leaving the pool.
            availableUsersForAssignment.RemoveAt(index);
            
            aiUser.Robot.SetArchEnemy(nonAIUser.Robot);
        }
    }

    /// <summary>
    /// Replaces any previous grid and marks the arena as new.
    /// </summary>
    private void CreateGrid(MapProperties mapProperties)
    {
        isNewArena = true;
        this.gridModel = new RMGridModel(this, mapProperties);
        this.gridModel.CreateHexData();
    }
    
    /// <summary>
    /// The augment count is initial plus the character's extra plus increment × arena index,
    /// clamped to 0..12. For example, 2 + 1 + 2 × 2 = 7. Each augment independently goes to Battle
    /// when the roll is at most 0.65, otherwise to Map. Both draw from the pool for the robot's
    /// base id.
    /// </summary>
    private void UpdateAIUserAugmentList(RUser user, TournamentData tournamentData)
    {
        //equip augments
        int totalNumAugments = tournamentData.initialNumAIAugments + user.Robot.Character.extraAugments + tournamentData.numAIAugmentsIncrement * PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
        totalNumAugments = Mathf.Clamp(totalNumAugments, 0, 12);
        int numBattleAugments = 0;
        int numMapAugments = 0;
        for (int i = 0; i < totalNumAugments; i++)
        {
            float rnd = UnityEngine.Random.Range(0f, 1f);
            if (rnd <= 0.65f)
            {
                numBattleAugments++;
            }
            else
            {
                numMapAugments++;
            }
        }
        List<string> tournamentPoolIdList = AugmentDatabase.RetrieveRobotTournamentPoolAugmentIdList(user.Robot.Character.GetBaseID());
        AugmentDatabase.EquipRandomAugmentListFromPool(user.Robot, AugmentData.Type.Battle, tournamentPoolIdList, numBattleAugments);
        AugmentDatabase.EquipRandomAugmentListFromPool(user.Robot, AugmentData.Type.Map, tournamentPoolIdList, numMapAugments);
    }
    
    /// <summary>
    /// Linear search that returns the first match. When nothing matches it logs an error and
    /// returns null, so callers must check the result.
    /// </summary>
    public RUser RetrieveUserByArenaRobotId(string arenaRobotId)
    {
        foreach (var user in this.userList)
        {
            if (user.Robot.arenaRobotId == arenaRobotId)
            {
                return user;
            }
        }
        Debug.LogError("CAN'T FIND ROBOT WITH ARENA ROBOT ID: " + arenaRobotId);
        return null;
    }

    //using an id to launch the scene is not so cool... but at least it allows us to launch different scenes to test whatever
    public void LoadScene(string stateId)
    {
        Debug.Log("LoadScene: " + stateId);
        this.stateToLoadId = stateId;
        this.actionCardToShowOnLoading = RBActionDeck.RandomActionDeck.Draw();
        this.loadingMenuUIView = UnityEngine.Object.Instantiate<RLoadingUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView).GetComponent<RLoadingUIView>();
        this.loadingMenuUIView.FadeIn( this.actionCardToShowOnLoading, this.OnShowLoadingEnd );
    }
    
    private void OnShowLoadingEnd()
    {
        RLoadingState rLoadingState = (RLoadingState) this.StateMachine.GetState( "RLoadingState" );
        rLoadingState.SetNextSceneToLoad( this.stateToLoadId, this.actionCardToShowOnLoading );
        this.StateMachine.ChangeState( "RLoadingState" );
    }

    public void Loop()
    {
        // Advances the current state by the frame's delta time.
        this.StateMachine.Update(Time.deltaTime);
    }
    
    public void DrawGUI()
    {
        var currentState =  (RGameState) this.StateMachine.currentState;
        currentState.DrawGUI();
    }

    //check for valid functions
    public bool CheckIsValidPosition_FuncUser(HexData hexData)
    {
        return hexData.Energy <= 3
               && hexData.IsEmpty
               && !hexData.HasContent
               && !hexData.inDanger 
               
               //not allow these tiles for now - could cause problems
               && hexData.properties.type != LocationType.Forest
               && !hexData.underAcidCloud
               && !hexData.inGuardRadius;
    }
    
    /// <summary>
    /// Same basic checks as player placement, without the forest, acid cloud and guard radius
    /// exclusions.
    /// </summary>
    public bool CheckIsValidPosition_FuncAfterClone(HexData hexData)
    {
        return hexData.Energy <= 3
               && hexData.IsEmpty
               && !hexData.HasContent
               && !hexData.inDanger;   //not in danger
    }
    
    /// <summary>
    /// minDistanceToUser ends as the smallest axial distance from this hex to any robot in
    /// userList, AI and dead robots included. The first user seeds it. For example, distances 5, 2
    /// and 7 give 2, so the hex fails. With an empty userList it stays 0 and every hex fails.
    /// </summary>
    public bool CheckIsValidPosition_FuncEnemy(HexData hexData)
    {
        //use hex distance instead of pathfinding for this because of the cost of performing the pathfinding
        int minDistanceToUser = 0;
        for (int i = 0; i < userList.Count; i++)
        {
            RUser user = userList[i];
            int distance = HexMath.AxDistance(user.Robot.mapHexCoord.V2, hexData.hexCoord.V2);
            if (i == 0 || distance < minDistanceToUser)
            {
                minDistanceToUser = distance;
            }
        }
        
        return hexData.Energy <= 3 
               && hexData.IsEmpty 
               && !hexData.HasContent 
               && !hexData.inDanger 
               && minDistanceToUser > 3;    //more than 3 hexes away from every user
    }
    
    
    public RTitleMenuState TitleMenuState
    {
        get { return (RTitleMenuState)this.StateMachine.GetState("RTitleMenuState"); }
    }
    
    public RBattleState BattleState
    {
        get { return (RBattleState)this.StateMachine.GetState("RBattleState"); }
    }
    
    /// <summary>
    /// Each read builds a new list, so adding to or removing from it does not change userList.
    /// </summary>
    public List<RUser> NonAIUserList
    {
        get
        {
            List<RUser> nonAIUserList = new List<RUser>();
            for (int i = 0; i < userList.Count; i++)
            {
                var user = userList[i];
                if (!user.IsAI)
                {
                    nonAIUserList.Add(user);
                }
            }
            return nonAIUserList;
        }
    }
    
    public List<RUser> AIUserList
    {
        get
        {
            List<RUser> aiUserList = new List<RUser>();
            for (int i = 0; i < userList.Count; i++)
            {
                var user = userList[i];
                if (user.IsAI)
                {
                    aiUserList.Add(user);
                }
            }
            return aiUserList;
        }
    }
    
    //saves...
    public MapGameStateData RetrieveMapGameStateData()
    {
        MapGameStateData mapGameStateData = new MapGameStateData();
        
        mapGameStateData.robotStateDataList = new List<RobotUserStateData>();
        mapGameStateData.currentTurnIndex = this.turnManager.currentTurnIndex;
        mapGameStateData.tournamentStateData = PersistentMonoSingleton<Main>.Instance.currentTournament.RetrieveStateData();
        mapGameStateData.gridStateData = this.gridModel.RetrieveStateData();

        foreach (RUser user in this.userList)
        {
            RobotUserStateData robotUserStateData = user.RetrieveStateData();
            mapGameStateData.robotStateDataList.Add(robotUserStateData);
        }
        
        if (!this.tournament8Arena1UserList.IsNullOrEmpty())
        {
            mapGameStateData.tournament8Arena1PlayerRobots = new List<RobotUserStateData>();
            foreach (RUser user in this.tournament8Arena1UserList)
            {
                RobotUserStateData robotUserStateData = user.RetrieveStateData();
                mapGameStateData.tournament8Arena1PlayerRobots.Add(robotUserStateData);
            }
        }
        
        return mapGameStateData;
    }
    
    public BattleGameStateData RetrieveBattleGameStateData()
    {
        // Reads the live battle scene model and battleConfig, so it is only usable while a battle
        // is running. Map id and location are stored as strings through ToString.
        var bttlState = (RBattleState) this.StateMachine.GetState("RBattleState");
        BattleGameStateData battleGameStateData = new BattleGameStateData();
        
        battleGameStateData.battleStateData = new BattleStateData();
        battleGameStateData.battleStateData.mapId = this.battleConfig.mapId.ToString();
        battleGameStateData.battleStateData.locationType = this.battleConfig.location.ToString();
        battleGameStateData.battleStateData.currentRoundIndex = bttlState.scene.model.turnManager.currentRound.RoundIndex;
        battleGameStateData.battleStateData.currentTurnIndex = bttlState.scene.model.turnManager.currentRound.TurnIndex;
        
        battleGameStateData.robotStateDataList = new List<BattleRobotStateData>();

        for (int i = 0; i < bttlState.scene.model.playerManager.Players.Count; i++)
        {
            RBRobot player = bttlState.scene.model.playerManager.Players[i];
            BattleRobotStateData battleRobotStateData = player.RetrieveStateData();
            
            battleGameStateData.robotStateDataList.Add(battleRobotStateData);
        }
        
        return battleGameStateData;
    }
}

/// <summary>
/// Names for the game states, one string per state.
/// </summary>
public class GameStateId
{
    public static string Idle = "Idle";
    public static string PreSplash = "PreSplash";
    public static string Splash = "Splash";
    public static string TitleMenu = "TitleMenu";
    public static string CutScene = "CutScene";
    public static string Map = "Map";
    public static string Battle = "Battle";
    public static string Loading = "Loading";
}
