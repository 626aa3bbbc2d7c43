/*
 * Runs the single-player robot pick for a tournament. Enter builds the robot select menu, preset
 * to the tournament's selected robot. Choosing a robot logs it, picks the battle map and clears
 * that robot from the saved new-robot list. It then tells the title menu state to start from
 * tournament selection and calls LoadMap. Back returns to tournament selection. Exit unhooks and
 * destroys the menu while the field is still set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RT1PLocalSelectRobotState : RTState
{
	private RobotSelectUIView robotSelectUIView;
	
	public RT1PLocalSelectRobotState()
	{
    }
	
	public override void Enter()
	{
        base.Enter();
        ShowSelectRobotUI();
    }

	public override void Exit()
	{
		if(robotSelectUIView != null)
		{
			robotSelectUIView.OnRobotChosen -= OnRobotChosen;
			robotSelectUIView.OnBack -= OnRobotSelectBack;
			GameObject.Destroy(robotSelectUIView.gameObject);
            robotSelectUIView = null;
		}
        base.Exit();
    }

	private void ShowSelectRobotUI()
	{
		robotSelectUIView = UIMenu.IntantiateUIMenu<RobotSelectUIView>(
			MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.robotSelectUIPrefab );

		//Set default robot id for tournament
		robotSelectUIView.Init(Main.Instance.currentTournament.selectedRobotId);
		robotSelectUIView.OnRobotChosen += OnRobotChosen;
		robotSelectUIView.OnBack += OnRobotSelectBack;
	}
	
	/// <summary>
	/// The view is unhooked here but not destroyed. The field stays set, which leaves its
	/// destruction to Exit.
	/// </summary>
	private void OnRobotChosen(CharacterProperties character)
	{
		robotSelectUIView.OnRobotChosen -= OnRobotChosen;
		robotSelectUIView.OnBack -= OnRobotSelectBack;
		
		// A tournament index of 2 becomes "T2" in the analytics event.
		string tournamentIndex = "T" + Main.Instance.currentTournament.tournamentData.index;
		AnalyticsEventManager.SendEvent(EventId.Select1PRobot, EventParameterId.RobotID, character.robotId,
		                                                EventParameterId.TournamentIndex, tournamentIndex);
		
		MapProperties mapProperties;
		// A newly unlocked arena overrides the tournament's own first map only once. When the
		// saved id parses to an arena, that arena is used and the saved value is reset to None, so
		// later picks fall back to map 0 of the tournament.
		string mapPropertyStr = GameSaveManager.RetrieveStringValue(GameSaveDataId.newUnlockedArenaId);
		HexMapId mapId = HexProperties.ParseHexMapId(mapPropertyStr);
		if(mapId == HexMapId.None)
		{
			mapProperties = MapProperties.RetrieveMapPropertiesFromTournament( Main.Instance.currentTournament, 0 );
		}
		else
		{
			mapProperties = MapProperties.RetrieveMapPropertiesFromTournament( mapId, Main.Instance.currentTournament.tournamentData, 0 );
			GameSaveManager.StoreStringValue(GameSaveDataId.newUnlockedArenaId, HexMapId.None.ToString());
		}

		//Remove it from newRobotIdList
		List<string> newRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.newRobotIdList);
		// The list is written back only when the chosen robot was in it.
		if(newRobotIdList.Contains(character.robotId))
		{
			newRobotIdList.Remove(character.robotId);
			GameSaveManager.StoreListValue(GameSaveDataId.newRobotIdList, newRobotIdList);
		}

		LoadTournament(character, mapProperties);
	}
	
	private void LoadTournament( CharacterProperties character, MapProperties mapProperties )
    {
        // Setting startFromMenuId before loading tells the title menu state to start from
        // tournament selection.
        RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState(typeof(RTitleMenuState).Name);
        titleMenuState.startFromMenuId = MenuId.TournamentSelectMenu;

		LoadMap(character, mapProperties);
    }
	
	private void OnRobotSelectBack()
	{
		robotSelectUIView.OnRobotChosen -= OnRobotChosen;
		robotSelectUIView.OnBack -= OnRobotSelectBack;
		GameObject.Destroy(robotSelectUIView.gameObject);
		
		context.stateMachine.ChangeState(typeof( RT1PLocalSelectTournamentState ).Name);
	}
}
