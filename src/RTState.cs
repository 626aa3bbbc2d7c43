/*
 * Shared base for these game states. It either builds a two-player battle from the current versus
 * configuration and loads the battle scene, or loads a single-player map. LoadMultiplayerBattle
 * creates both users, equipping augments from the config when online or letting the config
 * generate them offline. CreateBattleConfig then fixes turn order by host role, picks a random
 * owned arena and location, sets up a tournament model with augments and special boosts, and
 * builds the grid before switching scenes.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RTState : StateRTModel
{
    protected RTState() 
    {
    }

    protected void LoadMultiplayerBattle(bool isHost) 
    {
        var userList = CreateBattleUserList();
        CreateBattleConfig(userList, isHost);
    }

    private List<RUser> CreateBattleUserList()
    {
        var userList = new List<RUser>();
        // Both users start with the mode's life value at AxCoord.zero, each with the config's
        // stars and crown for that side.
        var versusConfig = context.scene.game.versusMatch.versusConfig;

        var p1Character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(versusConfig.p1RobotId);
        var p2Character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(versusConfig.p2RobotId);

        var p1Name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_one");
        var p2Name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player_two");

        Debug.Log("Creating 2 users with life " + context.scene.game.versusMatch.versusConfig.modeOption.life);
        var p1User = RUser.CreateUser(p1Name, p1Character.robotId, p1Character, context.scene.game.versusMatch.versusConfig.modeOption.life, AxCoord.zero, 0, 0, false, versusConfig.p1Stars, versusConfig.p1CrownID);
        var p2User = RUser.CreateUser(p2Name, p2Character.robotId, p2Character, context.scene.game.versusMatch.versusConfig.modeOption.life, AxCoord.zero, 0, 0, false, versusConfig.p2Stars, versusConfig.p2CrownID);

        Debug.Log("P1 has crown " + versusConfig.p1CrownID + ", and stars " + versusConfig.p1Stars);
        Debug.Log("P2 has crown " + versusConfig.p2CrownID + ", and stars " + versusConfig.p2Stars);

        // Online, each robot equips the augment list carried in the config; offline, the config
        // makes both augment sets itself, sized by numAugmentsPerBattle.
        if (PersistentMonoSingleton<Main>.Instance.isOnline)
        {
            EquipAugmentListToRobot(p1User.Robot, versusConfig.p1AugmentDataList);
            EquipAugmentListToRobot(p2User.Robot, versusConfig.p2AugmentDataList);
        }
        else
        {
            versusConfig.CreateAugmentList(p1User.Robot, p2User.Robot, versusConfig.modeOption.numAugmentsPerBattle);
        }

        // Player one is index 0 and player two is index 1, which CreateBattleConfig relies on.
        userList.Add(p1User);
        userList.Add(p2User);
        return userList;
    }

    protected void EquipAugmentListToRobot(RRobot robot, List<AugmentData> augmentIdList)
    {
        // Each entry is wrapped in a new AugmentModel that the robot both owns and equips.
        for(var i = 0; i < augmentIdList.Count; i++)
        {
            var augmentData = augmentIdList[i];
            robot.augmentManager.OwnAndEquipAugment(new AugmentModel(augmentData));
        }
    }

    protected void CreateBattleConfig(List<RUser> userList, bool isHost)
    {
        var battleConfig = new BattleConfig();
        // Expects at least two users; only the first two are used.
        battleConfig.userList.Add(userList[0]);
        battleConfig.userList.Add(userList[1]);

        // The host moves first: a host gets the order [p1, p2], a guest gets [p2, p1].
        battleConfig.turnOrder.Add(userList[isHost ? 0 : 1]);
        battleConfig.turnOrder.Add(userList[isHost ? 1 : 0]);

        var ownedArenaIdList = GameSaveManager.RetrieveOwnedArenaList();
        // Random.Range with ints excludes the upper bound, so any owned arena can be picked; the
        // owned list must not be empty, since indexing an empty list throws.
        var selectedArenaIdIdx = Random.Range(0, ownedArenaIdList.Count);
        var selectedArenaId = ownedArenaIdList[selectedArenaIdIdx];
        battleConfig.mapId = HexProperties.ParseHexMapId(selectedArenaId);
        battleConfig.location = CustomUtil.RetrieveRandomEnum<LocationType>();

        PersistentMonoSingleton<Main>.Instance.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(1));

        var numDrawnBoost = GameSaveManager.RetrieveIntValue(GameSaveDataId.numDrawnBoosts);
        // Three random special boosts are drawn in multiplayer, or once the saved draw count
        // reaches 3.
        if(PersistentMonoSingleton<Main>.Instance.isMultiplayer || numDrawnBoost >= 3)
        {
            var specialBoostIdList = RBCardFactory.RetrieveRandomSpecialBoostList(3);
            PersistentMonoSingleton<Main>.Instance.currentTournament.specialBoostIdList = specialBoostIdList;
        }
        // These settings overwrite the values the tournament data held, so every battle built here
        // has augments and special boosts.
        PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.hasAugments = true;
        PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.hasSpecialBoosts = true;
        PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.userModToUberModRatio = 11.0f;
        PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.userSpecialBoostRatio = 1.5f;

        var mapProperties = MapProperties.RetrieveMapPropertiesFromTournament(PersistentMonoSingleton<Main>.Instance.currentTournament, 0);

        context.scene.game.battleConfig = battleConfig;
        // The grid is built around player one's character.
        context.scene.game.CreateNewGridAndUser(userList[0].Robot.Character, mapProperties, false);

        // Load the scene for the multiplayer battle.
        context.scene.game.LoadScene(GameStateId.Battle);
    }

    protected void LoadMap(CharacterProperties character, MapProperties mapProperties)
    {
        context.scene.game.CreateNewGridAndUser(character, mapProperties, false);

        // Tournaments with index 0 to 2 open on a cut scene; later ones go straight to the map.
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index < 3)
        {
            context.scene.game.LoadScene(GameStateId.CutScene);
        }
        else
        {
            context.scene.game.LoadScene(GameStateId.Map);
        }
    }

    protected void LoadCutScene()
    {
        context.scene.game.LoadScene(GameStateId.CutScene);
    }
}
