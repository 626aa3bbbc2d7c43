/*
 * Converts a robot's saved state between a plain object, a JSON text and the live robot's augment
 * lists. Parsing reads the keys named in RobotDataJsonParam. The equipped list and last-killer
 * field are optional, while owned augments, max health and max equipped augments must be present.
 * ParseRobotDataToJson writes all five keys, so its output carries every key the parser reads.
 */
using Json = System.Json;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Holds one robot's persisted values; the property names are not the JSON keys, which come from
/// RobotDataJsonParam.
/// </summary>
public class RobotData
{
	// Json param members
	public int maxHealth { get; set; }
	public int maxEquippedAugments { get; set; }
	public List<string> ownedAugmentIdList { get; set; }
	public List<string> equippedAugmentIdList { get; set; }
	/// <summary>
	/// Empty string when no killer is recorded; parsing fills it that way when the key is missing.
	/// </summary>
	public string tournamentLastKilledBy;

	public RobotData(List<string> ownedAugmentIdList, List<string> equippedAugmentIdList)
	{
		this.ownedAugmentIdList = ownedAugmentIdList;
		this.equippedAugmentIdList = equippedAugmentIdList;
	}

	// Converters from and to json
	public static RobotData ParseJsonToRobotData(string json)
	{
		Json.JsonObject jsonObject = Json.JsonValue.Parse(json) as Json.JsonObject;

		return ParseJsonToRobotData(jsonObject);
	}

	public static RobotData ParseJsonToRobotData(Json.JsonObject jsonObject)
	{
		// Retrieve List<string> ownedAugmentsIds
		Json.JsonArray jsonArrayOwnedAugments = Json.JsonValue.Parse(jsonObject[RobotDataJsonParam.OwnedAugmentIdList].ToString()) as Json.JsonArray;
		List<string> ownedAugmentIdList = JsonDataHelper.JsonArrayToStringList(jsonArrayOwnedAugments);

		// Retrieve List<string> equippedAugmentsIds
		List<string> equippedAugmentIdList = new List<string>();
		// Data without the equipped key gets an empty list rather than failing.
		if (jsonObject.ContainsKey(RobotDataJsonParam.EquippedAugmentIdList))
		{
			Json.JsonArray jsonArrayEquippedAugments = Json.JsonValue.Parse(jsonObject[RobotDataJsonParam.EquippedAugmentIdList].ToString()) as Json.JsonArray;
			equippedAugmentIdList = JsonDataHelper.JsonArrayToStringList(jsonArrayEquippedAugments);
		}

		RobotData robotData = new RobotData(ownedAugmentIdList, equippedAugmentIdList);
		// Numbers are read via their JSON text, e.g. 10 becomes "10" and parses back to 10; a
		// missing key here is not defaulted.
		robotData.maxHealth 				= int.Parse(jsonObject[RobotDataJsonParam.MaxHealth].ToString());
		robotData.maxEquippedAugments 	= int.Parse(jsonObject[RobotDataJsonParam.MaxEquippedAugments].ToString());

		string tournamentLastKilledByTemp = string.Empty;
		if (jsonObject.ContainsKey(RobotDataJsonParam.TournamentLastKilledBy))
		{
			// A JSON string's text form keeps its quotes, e.g. "abc" with quotes, so the first and
			// last characters are cut to get abc.
			tournamentLastKilledByTemp = jsonObject[RobotDataJsonParam.TournamentLastKilledBy].ToString();
			// Remove excess "" from string
			tournamentLastKilledByTemp = tournamentLastKilledByTemp.Substring(1, tournamentLastKilledByTemp.Length - 2);
		}

		robotData.tournamentLastKilledBy = tournamentLastKilledByTemp;

		return robotData;
	}

	/// <summary>
	/// Writes every field, including an empty last-killer string, so the result always carries all
	/// five keys.
	/// </summary>
	public static string ParseRobotDataToJson(RobotData robotData)
	{
		Json.JsonObject botSaveDataJsonObject = new Json.JsonObject();

		Json.JsonArray ownedAugmentIdJsonArray = JsonDataHelper.StringListToJsonArray(robotData.ownedAugmentIdList);
		botSaveDataJsonObject.Add(RobotDataJsonParam.OwnedAugmentIdList, ownedAugmentIdJsonArray);

		Json.JsonArray equippedAugmentIdJsonArray = JsonDataHelper.StringListToJsonArray(robotData.equippedAugmentIdList);
		botSaveDataJsonObject.Add(RobotDataJsonParam.EquippedAugmentIdList, equippedAugmentIdJsonArray);

		botSaveDataJsonObject.Add(RobotDataJsonParam.MaxHealth, robotData.maxHealth);
		botSaveDataJsonObject.Add(RobotDataJsonParam.MaxEquippedAugments, robotData.maxEquippedAugments);
		botSaveDataJsonObject.Add(RobotDataJsonParam.TournamentLastKilledBy, robotData.tournamentLastKilledBy);

		return botSaveDataJsonObject.ToString();
	}

	/// <summary>
	/// Snapshots a live robot: augment ids are copied in the augment manager's list order,
	/// alongside its health and slot limits.
	/// </summary>
	public static RobotData ParseRobotToRobotData(RRobot robot)
	{
		List<string> ownedAugmentIdList = new List<string>();
		foreach (AugmentModel augmentModel in robot.augmentManager.ownedAugmentList)
		{
			ownedAugmentIdList.Add(augmentModel.augmentData.id);
		}

		List<string> equippedAugmentIdList = new List<string>();
		foreach (AugmentModel augmentEquipModel in robot.augmentManager.equippedAugmentList)
		{
			equippedAugmentIdList.Add(augmentEquipModel.augmentData.id);
		}

		RobotData robotData = new RobotData(ownedAugmentIdList, equippedAugmentIdList);
		robotData.maxHealth 		= robot.maxHealth;
		robotData.maxEquippedAugments 	= robot.maxEquippedAugments;
		robotData.tournamentLastKilledBy 	= robot.tournamentLastKilledBy;

		return robotData;
	}

	private static string RetrieveJsonParam(Json.JsonObject jsonObject, string paramId, string defaultValue)
	{
		if (jsonObject.ContainsKey(paramId))
		{
			return JsonDataHelper.JsonValueToString(jsonObject[paramId].ToString());
		}
		else
		{
			return defaultValue;
		}
	}
}

/// <summary>
/// Key names used in the stored JSON; changing one means data written under the old name is no
/// longer found under it.
/// </summary>
public class RobotDataJsonParam
{
	// Json param static strings
	public static string MaxHealth = "MaxHealth";
	public static string MaxEquippedAugments = "MaxEquippedAugments";
	public static string OwnedAugmentIdList = "OwnedAugmentIdList";
	public static string EquippedAugmentIdList = "EquippedAugmentIdList";
	public static string TournamentLastKilledBy = "TournamentLastKilledBy";
}
