/*
 * Reads the generic narrative option sheet into per-type pools and serves random option sets for a
 * generic narrative. Rows whose OptionType is "exit" go to one pool and all others go to a general
 * pool; both pools are keyed by Type and each keeps its own running probability total.
 * RetrieveRandomGenericNarrativeOptionDataListByType draws general options uniformly with distinct
 * option types, then appends one exit option chosen by weight. CreateDatabase must finish before
 * any lookup. It also reads LocalizedTextDatabase and AugmentDatabase's category list while
 * parsing, so those must be ready before it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericNarrativeOptionData
{
	public string id;
	public string type;
	public string optionType;
	/// <summary>
	/// Running total of Probability within this option's pool (exit or general, for its Type) at
	/// the moment the row was read; the exit draw compares against it.
	/// </summary>
	public int optionCumulativeProbability;
	public string optionText;
	public string outcomeText;
	public int optionMoney;
	public int optionHealth;
	public string optionAugment;
	public int outcomeMoney;
	public int outcomeHealth;
	public string outcomeUnlockId;
	public bool outcomeFlee;
}

public class GenericNarrativeOptionDatabase
{
	public class ColumnId
	{
		public static string Id = "Id";
		public static string Type = "Type";
		public static string OptionType = "OptionType";
		public static string OptionIsActive = "Active";
		public static string OptionProbability = "Probability";
		public static string OptionText = "OptionText";
		public static string OutcomeText = "OutcomeText";
		public static string OptionMoney = "OptionMoney";
		public static string OptionHealth = "OptionHealth";
		public static string OptionAugment = "OptionAugment";
		public static string OutcomeMoney = "OutcomeMoney";
		public static string OutcomeHealth = "OutcomeHealth";
		public static string OutcomeUnlockId = "OutcomeUnlockId";
		public static string OutcomeFlee = "OutcomeFlee";
	}

	/// <summary>
	/// Exit options for each Type, in file order.
	/// </summary>
	public static Dictionary<string, List<GenericNarrativeOptionData>> exitTypeNarrativeOptionDictionary { get; private set; }

	/// <summary>
	/// Maps each header cell of the first row to its column index; every RetrieveDatabaseValue call
	/// looks up columns through it.
	/// </summary>
	private static Dictionary<string, int> genericNarrativeOptionDataColumnIdDictionary;
	private static Dictionary<string, List<GenericNarrativeOptionData>> genericNarrativeOptionDataDictionary;
	/// <summary>
	/// Sum of Probability for each Type's general pool.
	/// </summary>
	private static Dictionary<string, int> genericNarrativeOptionTotalProbabilityDictionary;
	/// <summary>
	/// Sum of Probability for each Type's exit pool; this is the exclusive upper bound of the exit
	/// draw.
	/// </summary>
	private static Dictionary<string, int> exitTypeGenericNarrativeOptionTotalProbabilityDictionary;

	public static System.Collections.IEnumerator CreateDatabase(string fileContent)
	{
		// A second call returns at once, so the first load's data and language stay in place.
		if (genericNarrativeOptionDataDictionary != null)
		{
			yield break;
		}

		genericNarrativeOptionDataDictionary = new Dictionary<string, List<GenericNarrativeOptionData>>();
		exitTypeNarrativeOptionDictionary = new Dictionary<string, List<GenericNarrativeOptionData>>();
		genericNarrativeOptionTotalProbabilityDictionary = new Dictionary<string, int>();
		exitTypeGenericNarrativeOptionTotalProbabilityDictionary = new Dictionary<string, int>();

		string[] lines = fileContent.Split('\n');

		string[] idValueList = lines[0].Split('\t');
		genericNarrativeOptionDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

		int numLines = lines.Length;

		for (int i = 1; i < numLines; i++)
		{
			if (i % 3 == 0)
			{
				yield return null;
			}

			string line = lines[i];
			string[] values = line.Split('\t');

			// Rows whose first cell is blank are skipped.
			if (values[0].Trim() != string.Empty) // empty lines
			{
				// bool.Parse accepts only true or false, in any letter case, and throws otherwise,
				// so every non-blank row needs a valid Active cell.
				bool isActive = bool.Parse(RetrieveDatabaseValue(ColumnId.OptionIsActive, values));
				if (isActive)
				{
					GenericNarrativeOptionData newGenericNarrativeOptionData = new GenericNarrativeOptionData();

					newGenericNarrativeOptionData.id = RetrieveDatabaseValue(ColumnId.Id, values);
					newGenericNarrativeOptionData.type = RetrieveDatabaseValue(ColumnId.Type, values);
					newGenericNarrativeOptionData.optionType = RetrieveDatabaseValue(ColumnId.OptionType, values);
					newGenericNarrativeOptionData.optionText = RetrieveLocalizedValue(ColumnId.OptionText, values, LocalizedTextDatabase.Instance.currentLanguage.languageCode);
					newGenericNarrativeOptionData.outcomeText = RetrieveLocalizedValue(ColumnId.OutcomeText, values, LocalizedTextDatabase.Instance.currentLanguage.languageCode);

					newGenericNarrativeOptionData.optionMoney = CustomUtil.TryParseInt(RetrieveDatabaseValue(ColumnId.OptionMoney, values));
					newGenericNarrativeOptionData.optionHealth = CustomUtil.TryParseInt(RetrieveDatabaseValue(ColumnId.OptionHealth, values));
					newGenericNarrativeOptionData.optionAugment = RetrieveDatabaseValue(ColumnId.OptionAugment, values);
					newGenericNarrativeOptionData.outcomeMoney = CustomUtil.TryParseInt(RetrieveDatabaseValue(ColumnId.OutcomeMoney, values));
					newGenericNarrativeOptionData.outcomeHealth = CustomUtil.TryParseInt(RetrieveDatabaseValue(ColumnId.OutcomeHealth, values));
					newGenericNarrativeOptionData.outcomeUnlockId = RetrieveDatabaseValue(ColumnId.OutcomeUnlockId, values);

					string outcomeFleeString = RetrieveDatabaseValue(ColumnId.OutcomeFlee, values);
					bool outcomeFlee;
					// A blank or unreadable flee cell leaves outcomeFlee false; the check further
					// down reports the unreadable case.
					bool.TryParse(outcomeFleeString, out outcomeFlee);
					newGenericNarrativeOptionData.outcomeFlee = outcomeFlee;

					// also check for invalid values and log errors
					if (StringX.IsNullOrEmpty(newGenericNarrativeOptionData.optionText))
					{
						Debug.LogError("Generic option " + newGenericNarrativeOptionData.id + " has no option text.");
					}
					if (StringX.IsNullOrEmpty(newGenericNarrativeOptionData.outcomeText))
					{
						Debug.LogError("Generic option " + newGenericNarrativeOptionData.id + " has no option outcome text.");
					}
					// A negative cost is clamped to zero before the option is stored, so later
					// scaling only ever sees costs of zero or more.
					if (newGenericNarrativeOptionData.optionMoney < 0)
					{
						newGenericNarrativeOptionData.optionMoney = 0;
						Debug.LogError("Generic option " + newGenericNarrativeOptionData.id + " has an illegal negative cost.");
					}
					// When set, a required augment must name a known augment category.
					if (!StringX.IsNullOrEmpty(newGenericNarrativeOptionData.optionAugment) && !AugmentDatabase.augmentCategoryList.Contains(newGenericNarrativeOptionData.optionAugment))
					{
						Debug.LogError("Generic option " + newGenericNarrativeOptionData.id + " has invalid augment category required ID: '" + newGenericNarrativeOptionData.optionAugment + "'");
					}
					// Any non-blank flee cell that does not parse as true is reported, including a
					// literal false.
					if (!StringX.IsNullOrEmpty(outcomeFleeString) && !newGenericNarrativeOptionData.outcomeFlee)
					{
						Debug.LogError("Generic option " + newGenericNarrativeOptionData.id + " has invalid data in flee outcome: '" + outcomeFleeString + "'");
					}

					// Each row checks and, if needed, adds its Type to both pools. Every Type in
					// the file therefore has a key in both dictionaries, even if it has only exit
					// or only general options.
					if (!genericNarrativeOptionDataDictionary.ContainsKey(newGenericNarrativeOptionData.type))
					{
						genericNarrativeOptionDataDictionary.Add(newGenericNarrativeOptionData.type, new List<GenericNarrativeOptionData>());
						genericNarrativeOptionTotalProbabilityDictionary.Add(newGenericNarrativeOptionData.type, 0);
					}
					if (!exitTypeNarrativeOptionDictionary.ContainsKey(newGenericNarrativeOptionData.type))
					{
						exitTypeNarrativeOptionDictionary.Add(newGenericNarrativeOptionData.type, new List<GenericNarrativeOptionData>());
						exitTypeGenericNarrativeOptionTotalProbabilityDictionary.Add(newGenericNarrativeOptionData.type, 0);
					}

					// Probability goes through int.Parse, so a blank or non-numeric cell on an
					// active row throws.
					int optionProbability = int.Parse(RetrieveDatabaseValue(ColumnId.OptionProbability, values));
					int currentTotalProbability;
					// Only the exact lowercase text exit selects the exit pool.
					if (newGenericNarrativeOptionData.optionType == "exit")
					{
						exitTypeNarrativeOptionDictionary[newGenericNarrativeOptionData.type].Add(newGenericNarrativeOptionData);

						currentTotalProbability = exitTypeGenericNarrativeOptionTotalProbabilityDictionary[newGenericNarrativeOptionData.type] + optionProbability;
						exitTypeGenericNarrativeOptionTotalProbabilityDictionary[newGenericNarrativeOptionData.type] = currentTotalProbability;
					}
					else // general type
					{
						genericNarrativeOptionDataDictionary[newGenericNarrativeOptionData.type].Add(newGenericNarrativeOptionData);

						currentTotalProbability = genericNarrativeOptionTotalProbabilityDictionary[newGenericNarrativeOptionData.type] + optionProbability;
						genericNarrativeOptionTotalProbabilityDictionary[newGenericNarrativeOptionData.type] = currentTotalProbability;
					}

					// Example: two exit rows of one Type with probabilities 4 and 6 store 4 and
					// 10.
					newGenericNarrativeOptionData.optionCumulativeProbability = currentTotalProbability;
				}
			}
		}
	}

	static string RetrieveDatabaseValue(string columnId, string[] values)
	{
		int colNum = genericNarrativeOptionDataColumnIdDictionary[columnId];
		return values[colNum].Trim();
	}

	static string RetrieveLocalizedValue(string columnId, string[] values, string languageCode)
	{
		string colId = columnId + "_" + languageCode;
		return RetrieveDatabaseValue(colId, values);
	}

	public static List<GenericNarrativeOptionData> RetrieveRandomGenericNarrativeOptionDataListByType(string type, int numGenericNarrativeOptions)
	{
		List<GenericNarrativeOptionData> genericNarrativeOptionDataList = new List<GenericNarrativeOptionData>();

		// Works on a copy, so the removals below leave the stored pool intact; an unknown type
		// throws KeyNotFoundException here.
		List<GenericNarrativeOptionData> list = new List<GenericNarrativeOptionData>(genericNarrativeOptionDataDictionary[type]);

		int i = 0;

		List<string> optionTypeList = new List<string>();

		// Draws without replacement and keeps a pick only if its optionType has not been used yet.
		// It stops at the requested count or when the pool runs out. Example: option types X, X, Y
		// with a request of 3 give at most 2 options.
		while (i < numGenericNarrativeOptions && list.Count > 0)
		{
			int randomIndex = Random.Range(0, list.Count);

			GenericNarrativeOptionData genericNarrativeOptionData = list[randomIndex];

			list.RemoveAt(randomIndex);

			if (!optionTypeList.Contains(genericNarrativeOptionData.optionType))
			{
				i++;
				genericNarrativeOptionDataList.Add(genericNarrativeOptionData);
				optionTypeList.Add(genericNarrativeOptionData.optionType);
			}
		}

		// The exit option is always appended last, after the general picks, so the list holds one
		// more entry than the general count.
		GenericNarrativeOptionData exitTypeGenericNarrativeOptionData = RetrieveRandomExitTypeGenericNarrativeOptionByType(type);

		genericNarrativeOptionDataList.Add(exitTypeGenericNarrativeOptionData);

		return genericNarrativeOptionDataList;
	}

	private static GenericNarrativeOptionData RetrieveRandomExitTypeGenericNarrativeOptionByType(string type)
	{
		List<GenericNarrativeOptionData> list = exitTypeNarrativeOptionDictionary[type];

		// The int overload excludes the maximum. With stored totals 4 and 10 the draw is 0 to 9: 0
		// to 3 picks the first option and 4 to 9 the second.
		int random = Random.Range(0, exitTypeGenericNarrativeOptionTotalProbabilityDictionary[type]);

		for (int i = 0; i < list.Count; i++)
		{
			if (random < list[i].optionCumulativeProbability)
			{
				return list[i];
			}
		}

		// Reached when no stored total exceeds the draw, for example when the Type has no exit
		// options.
		return null;
	}

	public static int RetrieveRandomGenericNarrativeOptionCountByType(string type)
	{
		// Counts only general options; exit options are not included.
		if (!genericNarrativeOptionDataDictionary.ContainsKey(type)) { return 0; }

		return genericNarrativeOptionDataDictionary[type].Count;
	}
}
