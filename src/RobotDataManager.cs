/*
 * Loads, creates and saves per-robot data in the game save, and keeps the owned, new and
 * multiplayer unlock lists in step. Each robot's RobotData is stored as JSON text, UTF-8 encoded
 * then Base64 encoded, under a fixed prefix plus the robot id. RetrieveRobotData falls back to
 * CreateRobotData, which writes defaults and registers the robot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RobotDataManager
{
	public static bool HasRobotData(string robotId)
	{
		return GameSaveManager.HasRobotData(RobotIdToGameSaveManagerString(robotId));
	}
	
	public static RobotData RetrieveRobotData(string robotId)
	{
		RobotData robotData;

		try
		{
			// A missing entry is not an error: defaults are created and saved.
			if (HasRobotData(robotId))
			{
				string savedString = GameSaveManager.RetrieveStringValue(RobotIdToGameSaveManagerString(robotId));
				byte[] data = Convert.FromBase64String(savedString);

				robotData = RobotData.ParseJsonToRobotData(System.Text.Encoding.UTF8.GetString(data));
			}
			else
			{
				robotData = CreateRobotData(robotId);
			}
		}
		catch (FormatException)
		{
			// A bad Base64 string or an unparseable number throws FormatException; the robot is
			// then reset to defaults, which overwrites the stored entry. Other exceptions are not
			// caught here.
			robotData = CreateRobotData(robotId);

			Debug.Log("Deleting old robot data file and creating new one because the format wasn't correct.");
		}
		
		return robotData;
	}

	public static RobotData CreateRobotData(string robotId)
	{
		// Equips the first two initial augments, e.g. three initial ids equip the first two, one
		// id equips just that one, none equips nothing.
		List<string> ownedAugmentIdList = new List<string>(AugmentDatabase.RetrieveInitialAugmentIdList(robotId)); // Provide initial augments
		List<string> equippedAugmentIdList = new List<string>();

		for (int i = 0; i < 2; i++)
		{
			if (i < ownedAugmentIdList.Count)
			{
				string augmentId = ownedAugmentIdList[i];
				equippedAugmentIdList.Add(augmentId);
			}
		}

		RobotData robotData = new RobotData(ownedAugmentIdList, equippedAugmentIdList);
		robotData.maxEquippedAugments = 2;
		robotData.maxHealth = 10;
		robotData.tournamentLastKilledBy = string.Empty;


		StoreRobotData(robotId, robotData);

		List<string> ownedRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedRobotIdList);
		List<string> newRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.newRobotIdList);

		// Contains checks keep the owned and new lists free of duplicates when a robot is
		// recreated.
		if (!ownedRobotIdList.Contains(robotId))
			ownedRobotIdList.Add(robotId);

		if (!newRobotIdList.Contains(robotId))
			newRobotIdList.Add(robotId);

		GameSaveManager.StoreListValue(GameSaveDataId.ownedRobotIdList, ownedRobotIdList);	
		GameSaveManager.StoreListValue(GameSaveDataId.newRobotIdList, newRobotIdList);

		// Sentry kinds are not added to the multiplayer list; others are unlocked with
		// alreadyNotified true, so they skip the new-multiplayer list.
		if (robotId != CharacterId.Sentry && robotId != CharacterId.EliteSentry) 
		{
		    UnlockMPRobot(robotId, true);
		}

		return robotData;
	}

	/// <summary>
	/// Returns true only when the robot was not already in the multiplayer owned list; the list is
	/// stored either way.
	/// </summary>
	public static bool UnlockMPRobot(string robotId, bool alreadyNotified = false)
	{
        Debug.Log("************ UnlockMPRobot: " + robotId);

        bool unlockedRobotNowAvailable = false;

		List<string> ownedMPRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);

		if (!ownedMPRobotIdList.Contains(robotId)) 
		{
			ownedMPRobotIdList.Add(robotId);

			unlockedRobotNowAvailable = true;
		}

		GameSaveManager.StoreListValue(GameSaveDataId.ownedMPRobotIdList, ownedMPRobotIdList);
        if(!alreadyNotified)
        {
		    List<string> newMPRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.newMPRobotIdList);
		    if (!newMPRobotIdList.Contains(robotId))
            {
			    newMPRobotIdList.Add(robotId);
            }
		    GameSaveManager.StoreListValue(GameSaveDataId.newMPRobotIdList, newMPRobotIdList);
        }

		// Checked on every call, so the achievement request repeats even when nothing new was
		// unlocked.
		if(MonoSingleton<CharacterManager>.Instance.CheckHasUnlockedAllNonDLCRobots(ownedMPRobotIdList))
		{
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.FullHouse, null);
		}
        
        return unlockedRobotNowAvailable;
	}

    /// <summary>
    /// Passes alreadyNotified true, so DLC robots never enter the new-multiplayer list from here.
    /// </summary>
    public static void UnlockRobotDLC(DLCData data)
    {
        Debug.Log("UnlockRobotDLC: " + data.name);

		List<string> ids = data.contentIDs;
		foreach(string robotId in ids)
		{
            Debug.Log("Unlocking DLC robot: " + robotId);
            UnlockMPRobot(robotId, true);
		}
	}

	/// <summary>
	/// Only removes ids from the multiplayer owned list; the new-multiplayer list and per-robot
	/// saves are left as is.
	/// </summary>
	public static void RelockRobotDLC(DLCData data)
	{
		List<string> ids = data.contentIDs;
		List<string> ownedMPRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);

		foreach(string id in ids)
		{
			if(ownedMPRobotIdList.Contains(id))
			{
				ownedMPRobotIdList.Remove(id);
			}
		}

		GameSaveManager.StoreListValue(GameSaveDataId.ownedMPRobotIdList, ownedMPRobotIdList);
	}

	public static void StoreRobotData(string robotId, RobotData robotData)
	{
		string jsonString = RobotData.ParseRobotDataToJson(robotData);
		byte[] data = System.Text.Encoding.UTF8.GetBytes(jsonString);
		
		// Same encoding RetrieveRobotData decodes: JSON text, UTF-8 bytes, then Base64.
		GameSaveManager.StoreStringValue(RobotIdToGameSaveManagerString(robotId), Convert.ToBase64String(data));
		
		GameSaveManager.SaveData();
	}

	public static void StoreRobotLastKilledBy(string robotId, string lastKilledBy)
	{
		Debug.Log("StoreRobotLastKilledBy " + robotId + ", lastKilledBy = " + lastKilledBy);

		// Retrieval may itself create and save defaults if the robot has none yet.
		RobotData robotData = RetrieveRobotData(robotId);
		robotData.tournamentLastKilledBy = lastKilledBy;

		string jsonString = RobotData.ParseRobotDataToJson(robotData);
		byte[] data = System.Text.Encoding.UTF8.GetBytes(jsonString);

		GameSaveManager.StoreStringValue(RobotIdToGameSaveManagerString(robotId), Convert.ToBase64String(data));
		
		GameSaveManager.SaveData();
	}

	private static string RobotIdToGameSaveManagerString(string robotId)
	{
		// No separator: robot id X1 gives robot_data_managerX1.
		return ROBOTDM + robotId;
	}

	private static readonly string ROBOTDM = "robot_data_manager";
}
