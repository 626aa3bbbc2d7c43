/*
 * Starts the fixed tutorial battle as soon as the state is entered, without showing any menu.
 * Enter marks the game as a single-player offline tutorial. LoadTutorial then builds a Franklin
 * player and a Sentry enemy, and CreateTutorialBattleConfig packs them into a BattleConfig, makes
 * tournament 0 current and loads the battle scene. The title menu state is told to start from the
 * title menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class RT1PLocalTutorialState : RTState
{
	public RT1PLocalTutorialState()
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		
		Main.Instance.currentGameMode = GameMode.Tutorial;
		Main.Instance.useTutorial = true;
		Main.Instance.isMultiplayer = false;
		Main.Instance.isOnline = false;
		Main.Instance.isFriendBattle = false;
		
		Main.Instance.currentBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentBattleIndex);
	
		LoadTutorial();
	}
	
    private void LoadTutorial()
    {
		RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState(typeof(RTitleMenuState).Name);
        titleMenuState.startFromMenuId = MenuId.TitleMenu;

		List<RUser> userList = new List<RUser>();
		
		//rb_player = Player, rb_enemy = Enemy
		string player = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player");
		string enemy = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enemy");
		RobotData robotData = RobotDataManager.RetrieveRobotData(CharacterId.Franklin);
        CharacterProperties cProperties1 = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Franklin);

        CharacterProperties cProperties2 = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Sentry);
		// The fourth argument is the starting health: the player gets 15 and the enemy 3.
		RUser user1 = RUser.CreateUser(player, cProperties1.robotId, cProperties1, 15, AxCoord.zero, 4, 0, false, 0, -1); 
		RUser user2 = RUser.CreateUser(enemy, cProperties2.robotId, cProperties2, 3, AxCoord.zero, 4, 0, true, 0, -1);
				
		userList.Add (user1);
		userList.Add (user2);

		CreateTutorialBattleConfig(userList);
	}
	
    /// <summary>
    /// Expects at least two users with the player first. userList[1] is added to turnOrder first,
    /// so the enemy moves before the player.
    /// </summary>
    protected void CreateTutorialBattleConfig( List<RUser> userList )
    {
        BattleConfig battleConfig = new BattleConfig();
        battleConfig.userList.Add( userList[0] );
        battleConfig.userList.Add( userList[1] );
        
        battleConfig.turnOrder.Add( userList[1] );
        battleConfig.turnOrder.Add( userList[0] );
        battleConfig.mapId = HexMapId.Tutorial;
        battleConfig.location = LocationType.Grass;
        
        // Tournament 0 is made current before map index 0 is read from it.
        Main.Instance.currentTournament = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(0));
        MapProperties mapProperties = MapProperties.RetrieveMapPropertiesFromTournament(Main.Instance.currentTournament, 0);
        context.scene.game.battleConfig = battleConfig;
        context.scene.game.CreateNewGridAndUser( userList[0].Robot.Character, mapProperties, false);
        context.scene.game.LoadScene(GameStateId.Battle);
    }
}
