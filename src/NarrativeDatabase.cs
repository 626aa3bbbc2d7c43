/*
 * Loads the main narrative sheet into normal narratives keyed by id and robot narratives grouped
 * by robotId, then hands them out by id, by map, at random or per robot. The sheet's third row
 * names the columns and data starts on the fourth. Titles and option texts come from
 * NarrativeTextDatabase by narrative id, so that database must be built first. Each option's money
 * and health are randomized once at load, while the special id genericNarrative builds a fresh
 * narrative on every call from the two generic databases, which must also be loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class NarrativeDatabase
{
    /// <summary>
    /// Reserved id: RetrieveNarrativeData builds a new generic narrative for it instead of looking
    /// it up.
    /// </summary>
    public const string GenericNarrativeId = "genericNarrative";
    public const string RobotNarrativeId = "robotNarrative";

    /// <summary>
    /// Ids of normal narratives only; robot narratives are never added here.
    /// </summary>
    public static List<string> idList { get; private set; }
    private static Dictionary<string, int> narrativeDataColumnIdDictionary;
    private static Dictionary<string, NarrativeData> narrativeDataDictionary;
    /// <summary>
    /// Robot narratives for each robot id, in sheet order; RetrieveRobotNarrativeByRobotId walks
    /// them in this order.
    /// </summary>
    private static Dictionary<string, List<NarrativeData>> robotNarrativeDataDictionary;

    public static IEnumerator CreateDatabase(string fileContent)
    {
        // A second call returns at once and keeps the first load.
        if (narrativeDataDictionary != null)
        {
            yield break;
        }

        idList = new List<string>();
        narrativeDataDictionary = new Dictionary<string, NarrativeData>();
        robotNarrativeDataDictionary = new Dictionary<string, List<NarrativeData>>();
       
		string[] lines = fileContent.Split('\n');
        // Rows 0 and 1 are never read; row 2 holds the column names.
        string[] idValueList = lines[2].Split('\t');
		narrativeDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

        int numLines = lines.Length;
		for (int i = 3;  i < numLines; i++)
        {
			// Because the loop starts at 3, the first data line yields straight away, then every
			// third line after it.
			if (i % 3 == 0)
			{
				yield return null;
			}

			string line = lines[i];
			string[] values = line.Split('\t');

			if (values[0].Trim () != string.Empty)
			{
                // bool.Parse throws on any value other than true or false.
                bool isActive = bool.Parse(RetrieveDatabaseValue(ColumnId.Active, values));

                if (isActive)
				{
					NarrativeData narrativeData = ParseNarrativeData(values);

					// A non-blank robotId marks a robot narrative. Its image id is rebuilt from
					// the robot id and replaces the sheet's imageId.
					if (!narrativeData.robotId.IsNullOrEmpty())
					{
						narrativeData.imageId = "narrative_robot_" + narrativeData.robotId;
						narrativeData.type = NarrativeType.Robot;

						if (!robotNarrativeDataDictionary.ContainsKey(narrativeData.robotId))
						{
							robotNarrativeDataDictionary.Add(narrativeData.robotId, new List<NarrativeData>());
						}

						robotNarrativeDataDictionary[narrativeData.robotId].Add(narrativeData);
					}
					else
					{
						narrativeData.type = NarrativeType.Normal;
						// A repeated id throws, because Dictionary.Add rejects duplicate keys.
						narrativeDataDictionary.Add(narrativeData.id, narrativeData);
						idList.Add(narrativeData.id);
					}
				}
			}

        }
    }

    /// <summary>
    /// Edits normal narratives in place. It clears a parentId that names no stored narrative. It
    /// also clears an option's outcomeUnlockId when the target is missing or when the target's
    /// parent is not this narrative. Robot narratives are not in the dictionary, so they never
    /// count as a valid parent or unlock target.
    /// </summary>
    private static void ValidateNarrativeData()
    {
        foreach (KeyValuePair<string, NarrativeData> entry in narrativeDataDictionary)
        {
            NarrativeData data = entry.Value;
            List<NarrativeOptionData> optionsList = data.optionDataList;

            if (!data.parentId.IsNullOrEmpty())
            {
                if (!narrativeDataDictionary.ContainsKey(data.parentId))
                {
                    Debug.LogError("NARRATIVE " + data.id + " HAS NON-EXISTANT PARENT ID");
                    data.parentId = string.Empty;
                }
            }

            for (int i = 0; i < optionsList.Count; i++)
            {
                NarrativeOptionData optionData = optionsList[i];

                if ((optionData.outcomeUnlockId != null) && (optionData.outcomeUnlockId != string.Empty))
                {
                    if (!narrativeDataDictionary.ContainsKey(optionData.outcomeUnlockId))
                    {
                        Debug.LogError("NARRATIVE " + data.id + " OPTION " + optionData.id + " HAS NON-EXISTANT OUTCOME UNLOCK ID");
                        optionData.outcomeUnlockId = string.Empty;
                    }

                    else
                    {
                        NarrativeData outcomeData = narrativeDataDictionary[optionData.outcomeUnlockId];

                        if (outcomeData.parentId != data.id)
                        {
                            Debug.LogWarning("NARRATIVE " + data.id + " OPTION " + optionData.id + " HAS OUTCOME UNLOCK ID, BUT OUTCOME PARENT IS " + outcomeData.parentId);
                            optionData.outcomeUnlockId = string.Empty;
                        }
                    }
                }
            }


        }
    }
	
	private static NarrativeData ParseNarrativeData(string[] values)
	{
		NarrativeData narrativeData = new NarrativeData();
		narrativeData.id = RetrieveDatabaseValue(ColumnId.id, values);

        // Fetched by narrative id before the other columns; title, introduction and every option's
        // texts come from this record.
        NarrativeTextData narrativeTextData = NarrativeTextDatabase.RetrieveNarrativeTextData(narrativeData.id);
		
		narrativeData.arenaId = RetrieveDatabaseValue(ColumnId.mapId, values);
		narrativeData.robotId = RetrieveDatabaseValue(ColumnId.robotId, values);
		narrativeData.parentId = RetrieveDatabaseValue(ColumnId.parentId, values);
		narrativeData.imageId = RetrieveDatabaseValue(ColumnId.imageId, values);
        narrativeData.title = narrativeTextData.title;
		narrativeData.introduction = narrativeTextData.introduction;
		narrativeData.isActive = bool.Parse(RetrieveDatabaseValue(ColumnId.Active, values));
		
		string distanceFromParentString = RetrieveDatabaseValue(ColumnId.distanceFromParent, values);
		distanceFromParentString = "0";
		int.TryParse(distanceFromParentString, out narrativeData.distanceFromParent);

		string terrainIdString = RetrieveDatabaseValue(ColumnId.terrainId, values);

		// A blank terrainId gives LocationType.None. Any other value goes through Enum.Parse,
		// which throws on a name that is not a LocationType member and matches case by default.
		if (terrainIdString.IsNullOrEmpty())
		{
			narrativeData.locationType = LocationType.None;
		}
		else
		{
			narrativeData.locationType = (LocationType)Enum.Parse(typeof(LocationType), terrainIdString);
		}

        narrativeData.optionDataList = new List<NarrativeOptionData>();

		// The optionText_X cell only decides whether option X exists; its wording comes from
		// narrativeTextData. Options are added in order A to D, skipping blanks, so a narrative
		// has from zero to four.
		string optionText_A = RetrieveDatabaseValue(ColumnId.optionText + "_A", values);

		if (optionText_A != string.Empty)
		{
            narrativeData.optionDataList.Add(ParseNarrativeOptionData(narrativeData.id, "A", values, narrativeTextData));
        }
		
		string optionText_B = RetrieveDatabaseValue(ColumnId.optionText + "_B", values);

		if (optionText_B != string.Empty)
		{
            narrativeData.optionDataList.Add(ParseNarrativeOptionData(narrativeData.id, "B", values, narrativeTextData));
        }
		
		string optionText_C = RetrieveDatabaseValue(ColumnId.optionText + "_C", values);
		
		if (optionText_C != string.Empty)
		{
            narrativeData.optionDataList.Add(ParseNarrativeOptionData(narrativeData.id, "C", values, narrativeTextData));
        }
		
		string optionText_D = RetrieveDatabaseValue(ColumnId.optionText + "_D", values);
		
		if (optionText_D != string.Empty)
		{
            narrativeData.optionDataList.Add(ParseNarrativeOptionData(narrativeData.id, "D", values, narrativeTextData));
        }

        return narrativeData;
	}

	/// <summary>
	/// An unknown column name throws KeyNotFoundException, and a row shorter than the header throws
	/// IndexOutOfRangeException.
	/// </summary>
	private static string RetrieveDatabaseValue(string columnId, string[] values)
	{
		int valueIndex = narrativeDataColumnIdDictionary[columnId];
		
		return values[valueIndex].Trim(); 
	}

    public static NarrativeData RetrieveNarrativeData(string id)
    {
		// Checked before the dictionary lookup, so the generic id never reaches it.
		if (id == GenericNarrativeId)
		{
			return CreateNarrativeFromGenericNarrativeData();
		}

        if (narrativeDataDictionary.ContainsKey(id))
        {
            return narrativeDataDictionary[id];
        }

        // An unknown id is logged and gives null, so callers have to handle a null result.
        Debug.LogError("NARRATIVE DATABASE DOESN'T HAVE NARRATIVE WITH ID: " + id);

        return null;
    }

    public static List<string> RetrieveActiveNarrativeIdListByMapProperties(MapProperties mapProperties)
    {
        List<string> narrativeIdList = new List<string>();

        foreach (KeyValuePair<string, NarrativeData> entry in narrativeDataDictionary)
        {
            // Keeps only narratives with no parent that fit the map's arena and hazards.
            if (entry.Value.isActive && !entry.Value.HasToBeUnlocked && entry.Value.CanBeShown(mapProperties))
            {
                narrativeIdList.Add(entry.Value.id);
            }
        }

        return narrativeIdList;
    }

    public static NarrativeData RetrieveRobotNarrativeByRobotId(string robotId)
    {
        Debug.Log("RetrieveRobotNarrativeByRobotId: " + robotId);

        if (robotNarrativeDataDictionary.ContainsKey(robotId))
        {
            foreach (NarrativeData narrativeData in robotNarrativeDataDictionary[robotId])
            {
                // Seen flags are stored under the save id, an underscore and the narrative id.
                // This method only reads them and never sets them.
                string hasSeenSaveId = GameSaveDataId.HasSeenRobotNarrative + "_" + narrativeData.id;
                bool hasSeen = GameSaveManager.RetrieveBoolValue(hasSeenSaveId, false);

                if (!hasSeen)
                {
                    // Returns the first unseen narrative in sheet order; null when all are seen or
                    // the robot id is unknown.
                    return narrativeData;
                }
            }
        }

        return null;
    }
    
    public static NarrativeData RetrieveRandomNarrativeData()
    {
        // Uniform over normal narratives; idList must hold at least one id.
        int index = UnityEngine.Random.Range(0, idList.Count);
        string id = idList[index];
        return narrativeDataDictionary[id];
    }
    
    public static NarrativeData RetrieveRandomNarrativeDataByTournamentIdAndArenaId(string tournamentId, MapProperties mapProperties)
    {
        List<string> narrativeIdList = RetrieveActiveNarrativeIdListByMapProperties(mapProperties);
        // Uniform among the narratives that pass the map filter. If none pass, indexing the empty
        // list throws.
        int index = UnityEngine.Random.Range(0, narrativeIdList.Count);
        string id = narrativeIdList[index];
        return narrativeDataDictionary[id];
    }

	public static NarrativeData CreateNarrativeFromGenericNarrativeData()
	{
		GenericNarrativeData genericNarrativeData = GenericNarrativeDatabase.RetrieveRandomGenericNarrativeData();
		// Asks for three general options, and the exit option is appended after them, so the
		// result has up to four options.
		List<GenericNarrativeOptionData> genericOptionDatas = GenericNarrativeOptionDatabase.RetrieveRandomGenericNarrativeOptionDataListByType(genericNarrativeData.type, 3);
		NarrativeData narrativeData = new NarrativeData();
		narrativeData.id = GenericNarrativeId;
		narrativeData.type = NarrativeType.Generic;
        // Stored as the enum name None, not lowercased, and with no parent, so HasToBeUnlocked is
        // false.
        narrativeData.arenaId = HexMapId.None.ToString();
		narrativeData.parentId = string.Empty;
		narrativeData.imageId = genericNarrativeData.imageId;
		narrativeData.title = genericNarrativeData.title;
		narrativeData.introduction = genericNarrativeData.introduction;
		narrativeData.isActive = true;
		narrativeData.distanceFromParent = 0;
		narrativeData.locationType = LocationType.None;
		narrativeData.optionDataList = new List<NarrativeOptionData>();

		for (int i = 0; i < genericOptionDatas.Count; i++)
		{
			GenericNarrativeOptionData genericOptionData = genericOptionDatas[i];
			NarrativeOptionData narrativeOptionData = CreateNarrativeOptionFromGenericNarrativeOption(genericOptionData);
			narrativeData.optionDataList.Add(narrativeOptionData);
		}

		return narrativeData;
	}
	
	private static NarrativeOptionData ParseNarrativeOptionData(string narrativeId, string optionId, string[] values, NarrativeTextData narrativeTextData)
	{
		NarrativeOptionData narrativeOptionData = new NarrativeOptionData(optionId);

        // Each option's columns are the base name plus an underscore and the option letter, e.g.
        // optionMoney_B.
        string optionMoney = RetrieveDatabaseValue(ColumnId.optionMoney + "_" + optionId, values);
		string optionHealth = RetrieveDatabaseValue(ColumnId.optionHealth + "_" + optionId, values);
		string outcomeMoney = RetrieveDatabaseValue(ColumnId.outcomeMoney + "_" + optionId, values);
		string outcomeHealth = RetrieveDatabaseValue(ColumnId.outcomeHealth + "_" + optionId, values);
		string outcomeExtraTurn = RetrieveDatabaseValue(ColumnId.outcomeExtraTurn + "_" + optionId, values);
		string outcomeAugmentLoss = RetrieveDatabaseValue(ColumnId.outcomeNumAugmentLoss + "_" + optionId, values);
		string outcomeNumTurnsMissed = RetrieveDatabaseValue(ColumnId.outcomeNumTurnsMissed + "_" + optionId, values);
		string outcomeFlee = RetrieveDatabaseValue(ColumnId.Flee + "_" + optionId, values);
        string outcomeTreasureCash = RetrieveDatabaseValue(ColumnId.TreasureCash + "_" + optionId, values);

        // Sheet money is scaled by 170 and then randomized: a cell of 2 becomes 340, then 289 to
        // 391.
        int monetaryOptionValueAmount = CustomUtil.TryParseInt(optionMoney) * 170;
		int monetaryOutcomeValueAmount = CustomUtil.TryParseInt(outcomeMoney) * 170;
		int healthChangeAmount = CustomUtil.TryParseInt(optionHealth);
		int healthOutcomeAmount = CustomUtil.TryParseInt(outcomeHealth);
		bool extraTurn;
		bool.TryParse(outcomeExtraTurn, out extraTurn);
		int numAugmentsLost = CustomUtil.TryParseInt(outcomeAugmentLoss);
		int numTurnsMissed = CustomUtil.TryParseInt(outcomeNumTurnsMissed);
		bool flee;
		bool.TryParse(outcomeFlee, out flee);
        bool treasureCash;
        bool.TryParse(outcomeTreasureCash, out treasureCash);

        monetaryOptionValueAmount = RandomizeMoney(monetaryOptionValueAmount);
        monetaryOutcomeValueAmount = RandomizeMoney(monetaryOutcomeValueAmount);

        // Zero health skips randomizing so that it stays zero; otherwise RandomizeHealth could
        // shift it by up to 2.
        if (healthChangeAmount != 0)
		{
			healthChangeAmount = RandomizeHealth(healthChangeAmount);
		}

		if (healthOutcomeAmount != 0)
		{
			healthOutcomeAmount = RandomizeHealth(healthOutcomeAmount);
		}

        // Looked up by option letter; throws KeyNotFoundException if the text record has no entry
        // for that option.
        narrativeOptionData.text = narrativeTextData.optionTextDictionary[optionId];
		narrativeOptionData.augment = RetrieveDatabaseValue(ColumnId.optionAugment + "_" + optionId, values);
		narrativeOptionData.money = monetaryOptionValueAmount;
		narrativeOptionData.health = healthChangeAmount;
        narrativeOptionData.outcomeText = narrativeTextData.outcomeTextDictionary[optionId];
        narrativeOptionData.outcomeUnlockId = RetrieveDatabaseValue(ColumnId.outcomeUnlockId + "_" + optionId, values);
        narrativeOptionData.outcomeMoney = monetaryOutcomeValueAmount;
		narrativeOptionData.outcomeHealth = healthOutcomeAmount;
		narrativeOptionData.extraTurn = extraTurn;
		narrativeOptionData.outcomeAugmentIdGain = RetrieveDatabaseValue(ColumnId.outcomeAugmentIdGain + "_" + optionId, values);
		narrativeOptionData.outcomeNumAugmentLoss = numAugmentsLost;
		narrativeOptionData.hazardOnId = RetrieveDatabaseValue(ColumnId.outcomeHazardOnId + "_" + optionId, values);
		narrativeOptionData.hazardOffId = RetrieveDatabaseValue(ColumnId.outcomeHazardOffId + "_" + optionId, values);
		narrativeOptionData.numTurnsMissed = 0;
		narrativeOptionData.flee = flee;
        narrativeOptionData.treasureCash = treasureCash;

        //Check for errors and stuff

        if (narrativeOptionData.text.IsNullOrEmpty())
        {
            Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has no option text.");
        }

        if (narrativeOptionData.outcomeText.IsNullOrEmpty())
        {
            Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has no option outcome text.");
        }

        if (monetaryOptionValueAmount < 0)
		{
			monetaryOptionValueAmount = 0;
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has an illegal negative cost.");
		}

		if (!narrativeOptionData.augment.IsNullOrEmpty() && !AugmentDatabase.augmentCategoryList.Contains(narrativeOptionData.augment))
		{
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has invalid augment required ID: '" + narrativeOptionData.augment + "'");
		}

		// The gained augment must be a known augment id, whereas the required augment above is
		// checked against categories.
		if (!narrativeOptionData.outcomeAugmentIdGain.IsNullOrEmpty() && !AugmentDatabase.augmentIdList.Contains(narrativeOptionData.outcomeAugmentIdGain))
		{
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has invalid augment gain ID: '" + narrativeOptionData.outcomeAugmentIdGain + "'");
		}

		if (!narrativeOptionData.hazardOnId.IsNullOrEmpty() && !HazardId.HazardList.Contains(narrativeOptionData.hazardOnId))
		{
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has invalid hazard ON ID: '" + narrativeOptionData.hazardOnId  + "'");
		}

		if (!narrativeOptionData.hazardOffId.IsNullOrEmpty() && !HazardId.HazardList.Contains(narrativeOptionData.hazardOffId))
		{
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has invalid hazard OFF ID: '" + narrativeOptionData.hazardOffId  + "'");
		}

		if (numTurnsMissed > 0)
		{
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has deprecated outcomeNumTurnsMissed: '" + numTurnsMissed);
		}

		// Any non-blank flee cell that does not parse as true is reported.
		if (!outcomeFlee.IsNullOrEmpty() && !narrativeOptionData.flee && outcomeFlee != "TRUE")
		{
			Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has invalid data in flee outcome: '" + outcomeFlee + "'");
		}

        // The treasure flag is reported but is still kept on the option.
        if (treasureCash)
        {
            Debug.LogError("Option " + optionId + " in Narrative " + narrativeId + " has disabled treasure: '" + treasureCash + "'");
        }

        return narrativeOptionData;
	}

	/// <summary>
	/// Generic options carry no extra turn, augment gain or loss, hazards or treasure, so those
	/// fields get neutral defaults. Money and health go through the same scaling by 170 and the
	/// same randomizing as sheet options.
	/// </summary>
	private static NarrativeOptionData CreateNarrativeOptionFromGenericNarrativeOption(GenericNarrativeOptionData genericNarrativeOptionData)
	{
		NarrativeOptionData narrativeOptionData = new NarrativeOptionData(genericNarrativeOptionData.id);
		int monetaryOptionValueAmount = genericNarrativeOptionData.optionMoney * 170;
		int monetaryOutcomeValueAmount = genericNarrativeOptionData.outcomeMoney * 170;
		int healthChangeAmount = genericNarrativeOptionData.optionHealth;
		int healthOutcomeAmount = genericNarrativeOptionData.outcomeHealth;

        monetaryOptionValueAmount = RandomizeMoney(monetaryOptionValueAmount);
        monetaryOutcomeValueAmount = RandomizeMoney(monetaryOutcomeValueAmount);

        if (healthChangeAmount != 0)
		{
			healthChangeAmount = RandomizeHealth(healthChangeAmount);
		}
		
		if (healthOutcomeAmount != 0)
		{
			healthOutcomeAmount = RandomizeHealth(healthOutcomeAmount);
		}
		
		narrativeOptionData.text = genericNarrativeOptionData.optionText;
		narrativeOptionData.outcomeText = genericNarrativeOptionData.outcomeText;
        narrativeOptionData.money = monetaryOptionValueAmount;
		narrativeOptionData.health = healthChangeAmount;
		narrativeOptionData.augment = genericNarrativeOptionData.optionAugment;
        narrativeOptionData.outcomeMoney = monetaryOutcomeValueAmount;
		narrativeOptionData.outcomeHealth = healthOutcomeAmount;
        narrativeOptionData.outcomeUnlockId = genericNarrativeOptionData.outcomeUnlockId;
		narrativeOptionData.flee = genericNarrativeOptionData.outcomeFlee;
		narrativeOptionData.extraTurn = false;
		narrativeOptionData.outcomeAugmentIdGain = string.Empty;
		narrativeOptionData.outcomeNumAugmentLoss = 0;
		narrativeOptionData.hazardOnId = string.Empty;
		narrativeOptionData.hazardOffId = string.Empty;
		narrativeOptionData.numTurnsMissed = 0;
        narrativeOptionData.treasureCash = false;
        return narrativeOptionData;
	}

	private static int RandomizeHealth(int health)
	{
		// The int overload excludes the maximum, so the modifier is -2 to 2.
		int healthModifier = UnityEngine.Random.Range(-2, 3);
		int randomizedHealth = health + healthModifier;

		// Keeps the sign: a positive amount never drops below 1 and a negative one never rises
		// above -1. For example, 1 plus -2 is -1, which clamps to 1; -1 plus 2 is 1, which clamps
		// to -1.
		if (health > 0)
		{
			randomizedHealth = Mathf.Clamp(randomizedHealth, 1, randomizedHealth);
		}
		else if (health < 0)
		{
			randomizedHealth = Mathf.Clamp(randomizedHealth, randomizedHealth, -1);
		}

		return randomizedHealth;
	}

	private static int RandomizeMoney(int money)
	{
		// The float overload includes both ends, so the factor is 0.85 to 1.15 and the product is
		// floored. Zero stays zero, and 340 times 0.85 gives 289.
		return Mathf.FloorToInt(UnityEngine.Random.Range(0.85f, 1.15f) * money);
	}

    /// <summary>
    /// Header names as written in the sheet's column row; per-option columns add an underscore and
    /// the option letter to these names.
    /// </summary>
    public class ColumnId
    {
        public static string id = "id";
        public static string mapId = "mapId";
        public static string robotId = "robotId";
        public static string parentId = "parentId";
        public static string terrainId = "terrainId";
        public static string imageId = "imageId";
        public static string title = "title";
        public static string introduction = "introduction";
        public static string Active = "active";
        public static string distanceFromParent = "distanceFromParent";
        public static string tournamentId = "tournamentId";
        public static string optionText = "optionText";
        public static string optionMoney = "optionMoney";
        public static string optionHealth = "optionHealth";
        public static string optionAugment = "optionAugment";
        public static string outcomeText = "outcomeText";
        public static string outcomeMoney = "outcomMoney";
        public static string outcomeExtraTurn = "outcomeExtraTurn";
        public static string outcomeAugmentIdGain = "outcomeAugmentIdGain";
        public static string outcomeNumAugmentLoss = "outcomeNumAugmentLoss";
        public static string outcomeHazardOnId = "outcomeHazardOnId";
        public static string outcomeHazardOffId = "outcomeHazardOffId";
		public static string outcomeNumTurnsMissed = "outcomeNumTurnsMissed";
		public static string outcomeHealth = "outcomeHealth";
        public static string outcomeUnlockId = "outcomeUnlockId";
		public static string outcomeLoss = "outcomeLoss";
		public static string Flee = "flee";
        public static string TreasureCash = "treasure";
    }
}
