/*
 * Defines the per-tournament configuration record and loads it from a tab-separated table into
 * static lookups keyed by tournament id, with a list that keeps file row order for index access.
 * TournamentData also works out results from its fields: a 1-3 star rating from cash and overkill
 * scores, whether a hazard, maze or island can appear, and whether it is the tutorial or last
 * tournament. CreateDatabase must be driven to completion before any static lookup, since they
 * read the collections it creates. IsLast also calls back into the database for the tournament
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TournamentData {

    /// <summary>
    /// Key in the database dictionary and suffix of the localized name key.
    /// </summary>
    public string id; 

    /// <summary>
    /// Value of the Index column. IsTutorial tests it for 0, IsLast compares it with the loaded
    /// count, and RetrieveCashStars uses it to pick the cash threshold.
    /// </summary>
    public int index;
    public string name;
    public string robotUnlockId;
    public string arenaUnlockId;

    public int numArenas; 
    public int numEnemies;
    public int maxVariantIndex;
    public int gridSize; 
    public int numTreasureCash;
    public int numTreasureBoost;
    public int numNarratives;
    public int numDiversion;
    public int numShop; 
    public int initialNumAIAugments;
    public int numAIAugmentsIncrement;
    public int aiFuelDeckDifficultyLevel;
    public bool isAITokenDeckSimple;
    public float minAIPercentage;
    public float maxAIPercentage;
    public float aiPercentageIncrement;
    public int aiRobotHealth;
    public bool hasSpecialBoosts;
    public bool hasAugments;
    public bool isHandHidden;
    public int mapComplexity;
    public float mazeProbability;
    public float islandProbability;
    public float fogProbability;
    public float ringProbability;
    public float cloudProbability;
    public float nightProbability;
    public float stormProbability;
    public float guardsProbability;
    public float earthquakeProbability;
    public float currentProbability;
    public float meteorProbability;

    public float userModToUberModRatio;
    public float userSpecialBoostRatio;
    public float aiModToUberModRatio;
    public float aiSpecialBoostRatio;
    public int maxHealthUpgrade;
    public int maxAugSlotsUpgrade;

    public float aiChaseHumanModifier;

    public HazardRankData hazardRankData;

    /// <summary>
    /// The star rating is the lower of the cash and overkill ratings, so both scores must reach a
    /// tier to earn it: 3 cash stars and 2 overkill stars give 2. The tutorial, index 0, returns 3
    /// without reading either score.
    /// </summary>
    public int RetrieveStars(int cashValue, int overkillValue) {

        if (IsTutorial) {
            return 3;
        }

        int cashStars = RetrieveCashStars(cashValue);
        int overkillStars = RetrieveOverkillStars(overkillValue);
        return Mathf.Min(cashStars, overkillStars);

    }

    int RetrieveCashStars(int cashValue) {

        // The three-star target is looked up by tournament index, and two stars need half of it,
        // rounded down by integer division. A target of 501 gives 250, so 300 cash earns 2 stars
        // and 200 earns 1.
        int threeStarCash = RBGameProperties.Tournament3StarCashPerArena[index];
        int twoStarCash = threeStarCash / 2;

        if (cashValue >= threeStarCash) {
            return 3;
        } else if (cashValue >= twoStarCash) {
            return 2;
        } else {
            return 1;
        }

    }

    int RetrieveOverkillStars(int overkillValue) {

        // numEnemies / 2 is integer division done before the float multiply. With 4 arenas and 6
        // enemies that gives 4 * 3 * 5.25 = 63 for three stars and 63 / 2 = 31 for two. With 7
        // enemies the half is still 3, so the target does not change.
        int threeStarOverkill = Mathf.RoundToInt((numArenas * (numEnemies / 2)) * 5.25f);
        int twoStarOverkill = threeStarOverkill / 2;

        if (overkillValue >= threeStarOverkill) {
            return 3;
        } else if (overkillValue >= twoStarOverkill) {
            return 2;
        } else {
            return 1;
        }

    }

    /// <summary>
    /// Matches exact, case-sensitive hazard names. Any id not listed returns false, including maze
    /// and island, which have their own properties. A hazard counts as possible whenever its
    /// probability is above zero, however small.
    /// </summary>
    public bool CanHaveHazard(string hazardId) {

        switch (hazardId) {
            case "Cloud": {
                    return cloudProbability > 0;
                }
            case "Ring":  {
                    return ringProbability > 0;
                }
            case "Guards": {
                    return guardsProbability > 0;
                }
            case "Storm": {
                    return stormProbability > 0;
                }
            case "Earthquake": {
                    return earthquakeProbability > 0;
                }
            case "Current": {
                    return currentProbability > 0;
                }
            case "Meteor": {
                    return meteorProbability > 0;
                }
            case "Fog": {
                    return fogProbability > 0;
                }
            case "Night": {
                    return nightProbability > 0;
                }
        }

        return false;

    }

    public bool IsTutorial {
        get {
            return index == 0;
        }
    }

    /// <summary>
    /// Compares the Index column value with the number of loaded rows, while
    /// RetrieveLastTournamentData uses the last row position. The two agree only when Index values
    /// run from 0 to count minus 1 in file order.
    /// </summary>
    public bool IsLast {
        get {
            return index == TournamentDatabase.NumTournaments - 1;
        }
    }

    public bool CanHaveMaze {
        get {
            return mazeProbability > 0;
        }
    }

    public bool CanHaveIsland {
        get {
            return islandProbability > 0;
        }
    }

    /// <summary>
    /// Exact id comparison; any other id, or one with different casing, gives false.
    /// </summary>
    public bool isT8 { get { return id == "tournament_8"; } }
}

/// <summary>
/// Each value holds a rank clamped into the HazardRankManager range during loading.
/// </summary>
public class HazardRankData {
    public int cloudRank;
    public int ringRank;
    public int guardRank;
    public int stormRank;
    public int earthquakeRank;
    public int currentRank;
    public int meteorRank;
}
public class TournamentDatabase {

    /// <summary>
    /// Header names looked up in the first row. A field name here need not match its header text:
    /// MapIslandComplexity fills mapComplexity.
    /// </summary>
    public class ColumnId {

        public static string id = "Id";
        public static string index = "Index";
        public static string robotUnlockId = "RobotUnlockId";
        public static string arenaUnlockId = "ArenaUnlockId";
        public static string NumArenas = "NumArenas";
        public static string NumEnemies = "NumEnemies";
        public static string MaxVariantIndex = "MaxVariantIndex";
        public static string GridSize = "GridSize";
        public static string NumTreasure_Cash = "NumTreasure_Cash";
        public static string NumTreasure_Boost = "NumTreasure_Boost";
        public static string NumNarrative = "NumNarrative";
        public static string NumDiversion = "NumDiversion";
        public static string NumShop = "NumShop";
        public static string InitialNumAIAugments = "InitialNumAIAugments";
        public static string NumAIAugmentsIncrement = "NumAIAugmentsIncrement";
        public static string aiFuelDeckDifficultyLevel = "AIFuelDeckDifficultyLevel";
        public static string isAITokenDeckSimple = "isAITokenDeckSimple";
        public static string minAIPercentage = "MinAIPercentage";
        public static string maxAIPercentage = "MaxAIPercentage";
        public static string aiPercentageIncrement = "AIPercentageIncrement";
        public static string aiRobotHealth = "AIRobotHealth";
        public static string hasAugments = "HasAugments";
        public static string hasSpecialBoosts = "HasSpecialBoosts";
        public static string HandHidden = "HandHidden";
        public static string MapIslandComplexity = "MapIslandComplexity";
        public static string MazeProbability = "MazeProbability";
        public static string IslandProbability = "IslandProbability";
        public static string FogProbability = "FogProbability";
        public static string RingProbability = "RingProbability";
        public static string CloudProbability = "CloudProbability";
        public static string NightProbability = "NightProbability";
        public static string StormProbability = "StormProbability";
        public static string GuardsProbability = "GuardsProbability";
        public static string EarthquakeProbability = "EarthquakeProbability";
        public static string CurrerntProbability = "CurrentProbability";
        public static string MeteorProbability = "MeteorProbability";

        public static string CloudRank = "CloudRank";
        public static string RingRank = "RingRank";
        public static string GuardRank = "GuardRank";
        public static string StormRank = "StormRank";
        public static string EarthquakeRank = "EarthquakeRank";
        public static string CurrentRank = "CurrentRank";
        public static string MeteorRank = "MeteorRank";

        public static string UserModToUberModRatio = "UserModToUberModRatio";
        public static string UserSpecialBoostRatio = "UserSpecialBoostRatio";
        public static string AIModToUberModRatio = "AIModToUberModRatio";
        public static string AISpecialBoostRatio = "AISpecialBoostRatio";
        public static string MaxHealthUpgrade = "MaxHealthUpgrade";
        public static string MaxAugSlotsUpgrade = "MaxAugSlotsUpgrade";

        public static string AIChaseHumanModifier = "AIChaseHumanModifier";

    }

    /// <summary>
    /// Column name to position, built from the header row.
    /// </summary>
    static Dictionary<string, int> tournamentDataColumnIdDictionary;
    static Dictionary<string, TournamentData> tournamentDataDictionary;
	/// <summary>
	/// Ids of accepted rows in file order; NumTournaments and the by-index lookups read this list.
	/// </summary>
	static List<string> tournamentIdList;

	public TournamentDatabase(){
		
	}

	/// <summary>
	/// Coroutine that the caller must iterate. It exits at once if the dictionary already exists,
	/// so the data is built only once per process. Because the dictionary is assigned before
	/// parsing, a second call made while the first is still yielding also exits, and lookups in
	/// that window see only the rows parsed so far.
	/// </summary>
	public static IEnumerator CreateDatabase(string fileContent) {

        if (tournamentDataDictionary != null) {
            yield break;
        }

        tournamentIdList = new List<string> ();
		tournamentDataDictionary = new Dictionary<string, TournamentData>();

		// Rows are split on newline only, and Trim on each cell removes any carriage return. The
		// first row maps header names to column positions.
		string[] lines = fileContent.Split(new char[]{'\n'});
		string[] idValueList = lines [0].Split (new char[]{'\t'});		
        tournamentDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

		int lineLength = lines.Length;
		for (int i = 1; i < lineLength; i++) {
			
			// Yields one frame at rows 3, 6, 9 and so on: a file with a header and 7 data rows
			// yields at rows 3 and 6, two frames in all.
			if(i % 3 == 0) {
				yield return null;
			}

			string line = lines[i];
			string[] values = line.Split(new char[]{'\t'});
			// Rows whose first cell is blank are skipped. Any number or bool that fails to parse
			// throws, ending the coroutine with earlier rows kept and later ones missing.
			if(values[0].Trim() != string.Empty) {

                TournamentData tournamentData = new TournamentData();
                // Created before parsing, so hazardRankData is never null for a loaded tournament.
                tournamentData.hazardRankData = new HazardRankData();

                tournamentData.id = RetrieveDatabaseValue(ColumnId.id, values);
				// The name is looked up once here, not on each read.
				tournamentData.name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tournament_name_" + tournamentData.id);
                tournamentData.index = int.Parse(RetrieveDatabaseValue(ColumnId.index, values));
                // Lower-cased, so GetTournamentForRobotUnlock only matches a lower-case robot id.
                tournamentData.robotUnlockId = RetrieveDatabaseValue(ColumnId.robotUnlockId, values).ToLower();
                tournamentData.arenaUnlockId = RetrieveDatabaseValue(ColumnId.arenaUnlockId, values);
                tournamentData.numArenas = int.Parse(RetrieveDatabaseValue(ColumnId.NumArenas, values));
                tournamentData.numEnemies = int.Parse(RetrieveDatabaseValue(ColumnId.NumEnemies, values));
                tournamentData.maxVariantIndex = int.Parse(RetrieveDatabaseValue(ColumnId.MaxVariantIndex, values));
                tournamentData.gridSize = int.Parse(RetrieveDatabaseValue(ColumnId.GridSize, values));
                tournamentData.numTreasureCash = int.Parse(RetrieveDatabaseValue(ColumnId.NumTreasure_Cash, values));
                tournamentData.numTreasureBoost = int.Parse(RetrieveDatabaseValue(ColumnId.NumTreasure_Boost, values));
                tournamentData.numNarratives = int.Parse(RetrieveDatabaseValue(ColumnId.NumNarrative, values));
                tournamentData.numDiversion = int.Parse(RetrieveDatabaseValue(ColumnId.NumDiversion, values));
                tournamentData.numShop = int.Parse(RetrieveDatabaseValue(ColumnId.NumShop, values));
                tournamentData.initialNumAIAugments = int.Parse(RetrieveDatabaseValue(ColumnId.InitialNumAIAugments, values));
                tournamentData.numAIAugmentsIncrement = int.Parse(RetrieveDatabaseValue(ColumnId.NumAIAugmentsIncrement, values));
                tournamentData.aiFuelDeckDifficultyLevel = int.Parse(RetrieveDatabaseValue(ColumnId.aiFuelDeckDifficultyLevel, values));
                tournamentData.isAITokenDeckSimple = bool.Parse(RetrieveDatabaseValue(ColumnId.isAITokenDeckSimple, values));
                // Floats parse with the invariant culture, so the file must use '.' as the decimal
                // separator whatever the device locale.
                tournamentData.minAIPercentage = float.Parse(RetrieveDatabaseValue(ColumnId.minAIPercentage, values), CultureInfo.InvariantCulture);
                tournamentData.maxAIPercentage = float.Parse(RetrieveDatabaseValue(ColumnId.maxAIPercentage, values), CultureInfo.InvariantCulture);
                tournamentData.aiPercentageIncrement = float.Parse(RetrieveDatabaseValue(ColumnId.aiPercentageIncrement, values), CultureInfo.InvariantCulture);
                tournamentData.aiRobotHealth = int.Parse(RetrieveDatabaseValue(ColumnId.aiRobotHealth, values));
                tournamentData.hasAugments = bool.Parse(RetrieveDatabaseValue(ColumnId.hasAugments, values));
                tournamentData.hasSpecialBoosts = bool.Parse(RetrieveDatabaseValue(ColumnId.hasSpecialBoosts, values));
                tournamentData.isHandHidden = bool.Parse(RetrieveDatabaseValue(ColumnId.HandHidden, values));
                tournamentData.mapComplexity = int.Parse(RetrieveDatabaseValue(ColumnId.MapIslandComplexity, values));
                tournamentData.mazeProbability = float.Parse(RetrieveDatabaseValue(ColumnId.MazeProbability, values), CultureInfo.InvariantCulture);
                tournamentData.islandProbability = float.Parse(RetrieveDatabaseValue(ColumnId.IslandProbability, values), CultureInfo.InvariantCulture);
                tournamentData.fogProbability = float.Parse(RetrieveDatabaseValue(ColumnId.FogProbability, values), CultureInfo.InvariantCulture);
                tournamentData.ringProbability = float.Parse(RetrieveDatabaseValue(ColumnId.RingProbability, values), CultureInfo.InvariantCulture);
                tournamentData.cloudProbability = float.Parse(RetrieveDatabaseValue(ColumnId.CloudProbability, values), CultureInfo.InvariantCulture);
                tournamentData.nightProbability = float.Parse(RetrieveDatabaseValue(ColumnId.NightProbability, values), CultureInfo.InvariantCulture);
                tournamentData.stormProbability = float.Parse(RetrieveDatabaseValue(ColumnId.StormProbability, values), CultureInfo.InvariantCulture);
                tournamentData.guardsProbability = float.Parse(RetrieveDatabaseValue(ColumnId.GuardsProbability, values), CultureInfo.InvariantCulture);
                tournamentData.earthquakeProbability = float.Parse(RetrieveDatabaseValue(ColumnId.EarthquakeProbability, values), CultureInfo.InvariantCulture);
                tournamentData.currentProbability = float.Parse(RetrieveDatabaseValue(ColumnId.CurrerntProbability, values), CultureInfo.InvariantCulture);
                tournamentData.meteorProbability = float.Parse(RetrieveDatabaseValue(ColumnId.MeteorProbability, values), CultureInfo.InvariantCulture);

                tournamentData.userModToUberModRatio = float.Parse(RetrieveDatabaseValue(ColumnId.UserModToUberModRatio, values), CultureInfo.InvariantCulture);
                tournamentData.userSpecialBoostRatio = float.Parse(RetrieveDatabaseValue(ColumnId.UserSpecialBoostRatio, values), CultureInfo.InvariantCulture);
                tournamentData.aiModToUberModRatio = float.Parse(RetrieveDatabaseValue(ColumnId.AIModToUberModRatio, values), CultureInfo.InvariantCulture);
                tournamentData.aiSpecialBoostRatio = float.Parse(RetrieveDatabaseValue(ColumnId.AISpecialBoostRatio, values), CultureInfo.InvariantCulture);
                tournamentData.maxHealthUpgrade = int.Parse(RetrieveDatabaseValue(ColumnId.MaxHealthUpgrade, values));
                tournamentData.maxAugSlotsUpgrade = int.Parse(RetrieveDatabaseValue(ColumnId.MaxAugSlotsUpgrade, values));

                tournamentData.aiChaseHumanModifier = float.Parse(RetrieveDatabaseValue(ColumnId.AIChaseHumanModifier, values), CultureInfo.InvariantCulture);

                // Rank cells are clamped, not rejected: with a range of 1 to 3, a cell of 5
                // becomes 3 and 0 becomes 1. The clamp only applies after int.Parse, which still
                // throws on non-numeric text.
                int minRank = HazardRankManager.minRank;
                int maxRank = HazardRankManager.maxRank;
                tournamentData.hazardRankData.cloudRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.CloudRank, values)), minRank, maxRank);
                tournamentData.hazardRankData.ringRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.RingRank, values)), minRank, maxRank);
                tournamentData.hazardRankData.guardRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.GuardRank, values)), minRank, maxRank);
                tournamentData.hazardRankData.stormRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.StormRank, values)), minRank, maxRank);
                tournamentData.hazardRankData.earthquakeRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.EarthquakeRank, values)), minRank, maxRank);
                tournamentData.hazardRankData.currentRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.CurrentRank, values)), minRank, maxRank);
                tournamentData.hazardRankData.meteorRank = Mathf.Clamp(int.Parse(RetrieveDatabaseValue(ColumnId.MeteorRank, values)), minRank, maxRank);


                // The first row with a given id wins. A repeat is logged and kept out of both the
                // dictionary and the ordered list, so indices count accepted rows only.
                if (tournamentDataDictionary.ContainsKey(tournamentData.id)) {
					Debug.LogError("TOURNAMENT DATABASE ALREADY CONTAINS ID: " + tournamentData.id);

				} else {
					tournamentIdList.Add(tournamentData.id);
					tournamentDataDictionary.Add(tournamentData.id, tournamentData);

				}
			    
			}
			
		}

	}

    /// <summary>
    /// Linear scan over the dictionary values that returns the first match in enumeration order, or
    /// null. Because stored ids are lower-case, a mixed-case argument never matches.
    /// </summary>
    public static TournamentData GetTournamentForRobotUnlock(string robotID)
    {
        foreach (TournamentData data in tournamentDataDictionary.Values)
        {
            if (data.robotUnlockId == robotID)
            {
                return data;
            }
        }

        return null;
    }

    static string RetrieveDatabaseValue(string columnId, string[] values) {

		// Throws KeyNotFoundException if the header lacks the column and IndexOutOfRangeException
		// if the row is shorter than that column position.
		int index = tournamentDataColumnIdDictionary [columnId];
		return values [index].Trim ();

	}

	/// <summary>
	/// Converts each id string through HexProperties.ParseHexMapId, keeping the order; an empty
	/// input gives an empty list.
	/// </summary>
	public static List<HexMapId> ParseMapIdPoolList(List<string> idList) {

		List<HexMapId> mapIdPoolList = new List<HexMapId> ();
		for (int i = 0; i < idList.Count; i++) {
			mapIdPoolList.Add (HexProperties.ParseHexMapId (idList [i]));
		}

		return mapIdPoolList;

	}

	/// <summary>
	/// Logs and returns null for an unknown id instead of throwing, so callers must check for null.
	/// </summary>
	public static TournamentData RetrieveTournamentData(string id) {

		if (tournamentDataDictionary.ContainsKey (id)) {

			return tournamentDataDictionary[id];

		} else {
			Debug.LogError ("TOURNAMENT DATABASE DOESN'T HAVE A TOURNAMENT WITH THE ID: " + id);
			return null;
		}

	}

    /// <summary>
    /// Returns a new list on each call, so changing it does not affect the database. Its order
    /// follows dictionary enumeration, not tournamentIdList.
    /// </summary>
    public static List<TournamentData> RetrieveTournamentDataList() {

        return new List<TournamentData>(tournamentDataDictionary.Values);
     
    }

    /// <summary>
    /// The index is a position among accepted file rows, not the Index column; an out-of-range
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    public static TournamentData RetrieveTournamentDataByIndex(int index) {

		string tournamentId = tournamentIdList [index];
		return RetrieveTournamentData (tournamentId);

	}

    /// <summary>
    /// With no tournaments loaded the index is -1 and the lookup throws.
    /// </summary>
    public static TournamentData RetrieveLastTournamentData() {

        int index = NumTournaments - 1;
        return RetrieveTournamentDataByIndex(index);

    }

    /// <summary>
    /// Counts accepted rows; throws NullReferenceException if CreateDatabase has not run.
    /// </summary>
    public static int NumTournaments{
		get {
		    return tournamentIdList.Count;
		}
	}

}
