/*
 * Loads the generic narrative sheet into static lookups and then draws one entry at random,
 * weighted by its Probability column. The sheet is tab-separated text whose first row names the
 * columns. CreateDatabase must run to completion first, as a coroutine, because
 * RetrieveRandomGenericNarrativeData reads the type list, running totals and dictionary that it
 * fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericNarrativeDatabase
{
	public class ColumnId
	{
		public static string Type = "Type";
		public static string ImageId = "ImageId";
		public static string IsActive = "Active";
		public static string Probability = "Probability";
		public static string Title = "Title";
		public static string Introduction = "Introduction";
	}

	/// <summary>
	/// Types in file order; each index lines up with the same index in cumulativeProbabilityList.
	/// </summary>
	public static List<string> typeList { get; private set; }

	private static Dictionary<string, GenericNarrativeData> genericNarrativeDataDictionary;
	static Dictionary<string, int> genericNarrativeDataColumnIdDictionary = null;
	/// <summary>
	/// Running total of probabilities after each active row, e.g. weights 5, 3, 2 store 5, 8, 10.
	/// </summary>
	static List<int> cumulativeProbabilityList;
	static int totalProbability;

	public static System.Collections.IEnumerator CreateDatabase(string fileContent)
	{
		if (genericNarrativeDataDictionary != null)
		{
			yield break;
		}

		typeList = new List<string>();
		cumulativeProbabilityList = new List<int>();
		genericNarrativeDataDictionary = new Dictionary<string, GenericNarrativeData>();

		string[] lines = fileContent.Split('\n');

		string[] idValueList = lines[0].Split('\t');
		genericNarrativeDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

		int numLines = lines.Length;

		for (int i = 1; i < numLines; i++)
		{
			// Hands control back to Unity every third line, so a large sheet is parsed across
			// several frames.
			if (i % 3 == 0)
			{
				yield return null;
			}

			string line = lines[i];
			string[] values = line.Split('\t');

			if (values[0].Trim() != string.Empty) // empty lines
			{
				bool isActive = bool.Parse(RetrieveDatabaseValue(ColumnId.IsActive, values));
				if (isActive)
				{
					GenericNarrativeData newBasicNarrativeData = new GenericNarrativeData();

					newBasicNarrativeData.type = RetrieveDatabaseValue(ColumnId.Type, values);

					newBasicNarrativeData.imageId = RetrieveDatabaseValue(ColumnId.ImageId, values);

					newBasicNarrativeData.probability = int.Parse(RetrieveDatabaseValue(ColumnId.Probability, values));

					// Text comes from a column named after the language active at load time, and
					// the early return means later calls never reload it.
					newBasicNarrativeData.title = RetrieveLocalizedValue(ColumnId.Title, values, LocalizedTextDatabase.Instance.currentLanguage.languageCode);

					newBasicNarrativeData.introduction = RetrieveLocalizedValue(ColumnId.Introduction, values, LocalizedTextDatabase.Instance.currentLanguage.languageCode);

					totalProbability += newBasicNarrativeData.probability;

					// A repeated Type throws here, because Dictionary.Add rejects duplicate keys.
					genericNarrativeDataDictionary.Add(newBasicNarrativeData.type, newBasicNarrativeData);
					typeList.Add(newBasicNarrativeData.type);
					cumulativeProbabilityList.Add(totalProbability);
				}
			}
		}
	}

	static string RetrieveDatabaseValue(string columnId, string[] values)
	{
		int colNum = genericNarrativeDataColumnIdDictionary[columnId];
		return values[colNum].Trim();
	}

	static string RetrieveLocalizedValue(string columnId, string[] values, string languageCode)
	{
		string colId = columnId + "_" + languageCode;
		return RetrieveDatabaseValue(colId, values);
	}

	public static GenericNarrativeData RetrieveRandomGenericNarrativeData()
	{
		string type;

		// The int overload excludes the maximum, so with totals 5, 8, 10 the draw is 0 to 9; a
		// draw of 6 stops at the first total above it, 8, which picks the second type.
		int random = Random.Range(0, totalProbability);

		for (int i = 0; i < typeList.Count; i++)
		{
			if (cumulativeProbabilityList[i] > random)
			{
				type = typeList[i];
				return genericNarrativeDataDictionary[type];
			}
		}

		return null;
	}
}
