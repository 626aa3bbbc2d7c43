/*
 * Builds a static, in-memory catalogue of augments from tab-separated text, then answers lookups
 * and random draws against it. CreateDatabase must finish before any other method is called,
 * because every lookup reads the dictionaries and lists it fills. It runs only once and is spread
 * across frames as a coroutine. Each visible row becomes one AugmentData that is indexed by id,
 * sorted into the map or battle list, and linked to robots as a heart, initial, tournament-pool or
 * quick-battle-pool augment. The query methods filter these collections by tournament unlock
 * index, price tier, category, multiplayer win rule and drawn-token validity, and the random
 * helpers draw from the results with UnityEngine.Random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UC;

public class AugmentDatabase
{
    /// <summary>
    /// Ids of visible rows in file order, one entry per distinct id; RetrieveRandomAugmentId draws
    /// from this list.
    /// </summary>
    public static List<string> augmentIdList { get; private set; }
    /// <summary>
    /// Distinct categories of visible rows, in the order each one first appears.
    /// </summary>
    public static List<string> augmentCategoryList { get; private set; }    
    /// <summary>
    /// Visible augments split by Type by the switch in CreateDatabase; used for typed random draws
    /// and, for battle augments, by the multiplayer and quick-battle filters.
    /// </summary>
    public static List<AugmentData> mapAugmentDataList { get; private set; }
    public static List<AugmentData> battleAugmentDataList { get; private set; }

    /// <summary>
    /// Maps header names from the file's first line to column indices; RetrieveDatabaseValue reads
    /// it.
    /// </summary>
    private static Dictionary<string, int> augmentDataColumnIdDictionary;
    /// <summary>
    /// Id to AugmentData for visible rows, where the first row with a given id wins. It stays null
    /// until CreateDatabase starts, and the guard there tests exactly that.
    /// </summary>
    private static Dictionary<string, AugmentData> augmentDataDictionary;

    /// <summary>
    /// Robot id to the augment ids it starts with, filled from both the initial and the heart
    /// columns.
    /// </summary>
    private static Dictionary<string, List<string>> initialAugmentIdDictionary;
    /// <summary>
    /// Robot id to its single heart augment id; only the first row that names a robot is kept.
    /// </summary>
    private static Dictionary<string, string> heartAugmentIdDictionary;
    /// <summary>
    /// Robot id to the augment ids listed in the AI pool column; read by the tournament pool
    /// lookups.
    /// </summary>
    private static Dictionary<string, List<string>> tournamentAugmentPoolIdDictionary;
    /// <summary>
    /// Robot id to the augment ids listed in the quick-battle AI pool column.
    /// </summary>
    private static Dictionary<string, List<string>> quickBattleAugmentPoolIdDictionary;

    /// <summary>
    /// Header names as they must appear in the first line of the file.
    /// </summary>
    public class ColumnId
    {
        public static string Id = "Id";
        public static string Category = "Category";
        public static string PriceTier = "PriceTier";
        public static string Type = "Type";
        public static string Hidden = "Hidden";
        public static string InShop = "InShop";
		public static string Value = "Value";
		public static string TurnsToCharge = "TurnsToCharge";
		public static string TurnsActive = "TurnsActive";
		public static string HasToCharge = "HasToCharge";
	    public static string HasToBeActivated = "HasToBeActivated";
        /// <summary>
        /// The property name differs from its header: this reads the column headed Stackable, which
        /// fills canBeCombined.
        /// </summary>
        public static string CanBeCombined = "Stackable";
		public static string UnlockedWithTournament = "UnlockedWithTournament";
        public static string RequiresMapID = "RequiresMapID";
        public static string RequiresTokenId = "RequiresTokenId";
        public static string RequiresHazardID = "RequiresHazardID";
        public static string RequiresNotHazardID = "RequiresNotHazardID";
        public static string InitialAugmentForRobotID = "InitialAugmentForRobotID";
        public static string HeartAugmentForRobotID = "HeartAugmentForRobotID";
        public static string AugmentPoolForAIRobotID = "AugmentPoolForAIRobotID";
        public static string AugmentPoolForQuickBattleAIRobotID = "AugmentPoolForQuickBattleAIRobotID";
        public static string IgnoreInOnlineMPMode = "IgnoreInOnlineMPMode";
		public static string IgnoreInNonHandheldLocalMP = "IgnoreInNonHandheldLocalMP";

    }
    
    /// <summary>
    /// Converts the database file content into a dictionary of AugmentData objects. This method yield returns periodically
    /// as the conversion can take up to a few seconds.
    /// </summary>
    public static IEnumerator CreateDatabase(string fileContent)
    {
        // A second call finds the dictionary already built and ends at once, ignoring its
        // fileContent.
        if (augmentDataDictionary != null) yield break;

        augmentIdList = new List<string>();
        augmentCategoryList = new List<string>();
        augmentDataDictionary = new Dictionary<string, AugmentData>();
        mapAugmentDataList = new List<AugmentData>();
        battleAugmentDataList = new List<AugmentData>();

        initialAugmentIdDictionary = new Dictionary<string, List<string>>();
        heartAugmentIdDictionary = new Dictionary<string, string>();
        tournamentAugmentPoolIdDictionary = new Dictionary<string, List<string>>();
        quickBattleAugmentPoolIdDictionary = new Dictionary<string, List<string>>();

        // Rows are split on newline only, so a trailing carriage return stays on each row's last
        // cell until the Trim in RetrieveDatabaseValue removes it.
        string[] lines = fileContent.Split('\n');
        string[] idValueList = lines[0].Split('\t');
        // Because the header row becomes the column lookup, columns can be in any order, but each
        // ColumnId name read below must be present.
        augmentDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

        int length = lines.Length;
        for (int i = 1; i < length; ++i)
        {
            // Yields on rows 3, 6, 9 and so on, which is about one frame per three rows; the
            // caller has to keep running the coroutine until it ends.
            if (i % 3 == 0)
                yield return null;//return to prevent long load times/out of memory errors. This method will resume here next frame.

            string line = lines[i];
            string[] values = line.Split('\t');

            // Rows whose first cell is blank, such as a trailing empty line, are skipped.
            if (values[0].Trim() != string.Empty)
            {
                AugmentData ad = new AugmentData();
                ad.id = RetrieveDatabaseValue(ColumnId.Id, values);

                ad.category = RetrieveDatabaseValue(ColumnId.Category, values);
                // These parses run before the Hidden check, so a malformed number or bool throws
                // even on a hidden row.
                ad.priceTier = int.Parse(RetrieveDatabaseValue(ColumnId.PriceTier, values));
                ad.type = ParseAugmentType(RetrieveDatabaseValue(ColumnId.Type, values));
				ad.value = int.Parse(RetrieveDatabaseValue(ColumnId.Value, values));
				ad.turnsToCharge = int.Parse(RetrieveDatabaseValue(ColumnId.TurnsToCharge, values));
				ad.turnsActive = int.Parse(RetrieveDatabaseValue(ColumnId.TurnsActive, values));
				ad.hasToCharge = bool.Parse(RetrieveDatabaseValue(ColumnId.HasToCharge, values));
                ad.hasToBeActivated = bool.Parse(RetrieveDatabaseValue(ColumnId.HasToBeActivated, values));
                ad.canBeCombined = bool.Parse(RetrieveDatabaseValue(ColumnId.CanBeCombined, values));
                // Every parsed row is marked as in the shop, and the inShop checks below and in
                // the query methods read this field.
                ad.inShop = true;
                // Hidden rows are parsed but never stored, so they end up in no list, dictionary
                // or robot mapping.
                bool hide = bool.Parse(RetrieveDatabaseValue(ColumnId.Hidden, values));

                if (!hide)
                {
					// Localisation keys are built from the category, so all rows in one category
					// share one name and one description template; a category Shield, for example,
					// reads rb_augment_Shield_name.
					string nameLocId = "rb_augment_" + ad.category + "_name";
					string descLocId = "rb_augment_" + ad.category + "_desc";

                    string name = MonoSingleton<LocalizedTextDatabase>.Instance.Get(nameLocId);
					// Placeholders in the shared template are replaced with this row's numbers, so
					// two rows of one category can show different text.
					name = name.Replace("#value", ad.value.ToString());
                    name = name.Replace("#turnsActive", ad.turnsActive.ToString());

                    string desc = MonoSingleton<LocalizedTextDatabase>.Instance.Get(descLocId);
                    desc = desc.Replace("#value", ad.value.ToString());
                    desc = desc.Replace("#turnsToCharge", ad.turnsToCharge.ToString());
                    desc = desc.Replace("#turnsActive", ad.turnsActive.ToString());
                    // The fuel and energy placeholders get fixed numbers, not values from the row.
                    desc = desc.Replace("#maxFuel", 5.ToString());
                    desc = desc.Replace("#maxEnergy", 6.ToString());

                    if(ad.category == AugmentCategory.AttackShortCircuit || ad.category == AugmentCategory.DefenceShortCircuit)
                        desc = desc.Replace("#shortModEnergy", 0.ToString()); //SHORT CIRCUIT MODIFIER SET TO 0


                    ad.name = name;
                    ad.desc = desc;

                    //IF THIS ISN'T A DUPLICATE, ADD TO LISTS
                    if (!augmentDataDictionary.ContainsKey(ad.id))
                    {
                        // A duplicate id keeps the first row's data here, but the steps below
                        // still run for it and add its category and robot links under the same id.
                        augmentIdList.Add(ad.id);
                        augmentDataDictionary.Add(ad.id, ad);

                        //ADD AUGMENTS BY TYPE
                        switch (ad.type)
                        {
                            case AugmentData.Type.Map:
                                mapAugmentDataList.Add(ad);
                                break;
                            case AugmentData.Type.Battle:
                                battleAugmentDataList.Add(ad);
                                break;
                        }
                    }

                    //IF THIS IS THE FIRST EXAMPLE OF THIS CATEGORY, ADD TO CATEGORY LIST
                    if (!augmentCategoryList.Contains(ad.category))
                        augmentCategoryList.Add(ad.category);
                    
                    //PARSE TOURNAMENT PROPERTIES
                    string stringMap = RetrieveDatabaseValue(ColumnId.RequiresMapID, values);
                    string stringHazardIdList = RetrieveDatabaseValue(ColumnId.RequiresHazardID, values);
                    string stringNotHazardIdList = RetrieveDatabaseValue(ColumnId.RequiresNotHazardID, values);
                    // These fields are set after the object has been stored, and the dictionary
                    // and type lists hold this same object, so they still see the values.
                    ad.unlockedWithTournamentIndex = int.Parse(RetrieveDatabaseValue(ColumnId.UnlockedWithTournament, values));
                    // An empty or unknown map name becomes HexMapId.None through ParseArenaMapId.
                    ad.requiresMapId = ParseArenaMapId(stringMap);
                    ad.requiresTokenId = RetrieveDatabaseValue(ColumnId.RequiresTokenId, values);
                    // Comma-separated hazard ids; an empty cell gives an empty list.
                    ad.requiredHazardIdList = ParseHazardIdList(stringHazardIdList);
                    ad.requiresNotHazardIdList = ParseHazardIdList(stringNotHazardIdList);
                    string ignoreInNonHandheldLocalMP = RetrieveDatabaseValue(ColumnId.IgnoreInNonHandheldLocalMP, values);
					// This column may be blank, unlike the other bool columns, where bool.Parse
					// would reject an empty value.
					if (ignoreInNonHandheldLocalMP.IsNullOrEmpty())
					{
						// Default to false
						ad.ignoreInNonHandheldLocalMP = false;
					}
					else
					{
						ad.ignoreInNonHandheldLocalMP = bool.Parse(ignoreInNonHandheldLocalMP);
					}

                    // Kept as raw text; CanBeUsedInMPMode and
                    // RetrieveAugmentListForQuickBattleUser compare it against cash and battles.
                    ad.ignoreInMPMode = RetrieveDatabaseValue(ColumnId.IgnoreInOnlineMPMode, values);

                    //PARSE ROBOT PROPERTIES
                    string stringInitialAugmentRobotId = RetrieveDatabaseValue(ColumnId.InitialAugmentForRobotID, values);
                    string stringHeartAugmentRobotId = RetrieveDatabaseValue(ColumnId.HeartAugmentForRobotID, values);
                    string stringTournamentPoolAugmentRobotId = RetrieveDatabaseValue(ColumnId.AugmentPoolForAIRobotID, values);
                    string stringQuickBattlePoolAugmentRobotId = RetrieveDatabaseValue(ColumnId.AugmentPoolForQuickBattleAIRobotID, values);

                    //PARSE FOR HEART
                    if (!stringHeartAugmentRobotId.IsNullOrEmpty())
                    {
                        // The heart cell holds a single robot id, not a list. If two rows name the
                        // same robot, the first stays its heart, but both ids are added to its
                        // initial list below.
                        if (!heartAugmentIdDictionary.ContainsKey(stringHeartAugmentRobotId))
                            heartAugmentIdDictionary.Add(stringHeartAugmentRobotId, ad.id);
                        
                        // A heart augment also counts as an initial augment for that robot.
                        if (!initialAugmentIdDictionary.ContainsKey(stringHeartAugmentRobotId))
                            initialAugmentIdDictionary.Add(stringHeartAugmentRobotId, new List<string>());
                        initialAugmentIdDictionary[stringHeartAugmentRobotId].Add(ad.id);
                    }

                    //PARSE FOR INITIAL AUGMENTS
                    if (!stringInitialAugmentRobotId.IsNullOrEmpty())
                    {
                        // Splits a comma list and trims each id. Empty pieces, such as those from
                        // a,,b or a trailing comma, are skipped, and a robot's list is created
                        // when its first id arrives.
                        string[] robotIdList = stringInitialAugmentRobotId.Split(',');
                        for (int j = 0; j < robotIdList.Length; j++)
                        {
                            string robotId = robotIdList[j];
                            robotId = robotId.Trim();
                            if(!robotId.IsNullOrEmpty())
                            {
                                if (!initialAugmentIdDictionary.ContainsKey(robotId))
                                    initialAugmentIdDictionary.Add(robotId, new List<string>());
                                initialAugmentIdDictionary[robotId].Add(ad.id);
                            }
                        }
                    }

                    //PARSE FOR TOURNAMENT ROBOT POOL AUGMENTS
                    if (ad.inShop && !stringTournamentPoolAugmentRobotId.IsNullOrEmpty())
                    {
                        // Uses the same comma-list parsing as for initial augments, but fills the
                        // tournament pool.
                        string[] robotIdList = stringTournamentPoolAugmentRobotId.Split(',');
                        for (int j = 0; j < robotIdList.Length; j++)
                        {
                            string robotId = robotIdList[j];
                            robotId = robotId.Trim();
                            if (!robotId.IsNullOrEmpty())
                            {
                                if (!tournamentAugmentPoolIdDictionary.ContainsKey(robotId))
                                    tournamentAugmentPoolIdDictionary.Add(robotId, new List<string>());
                                tournamentAugmentPoolIdDictionary[robotId].Add(ad.id);
                            }
                        }
                    }

                    //PARSE FOR QUICK BATTLE ROBOT POOL AUGMENTS
                    if (!stringQuickBattlePoolAugmentRobotId.IsNullOrEmpty())
                    {
                        // Same parsing again, this time into the quick-battle pool; one augment
                        // can sit in any number of robots' pools.
                        string[] robotIdList = stringQuickBattlePoolAugmentRobotId.Split(',');
                        for (int j = 0; j < robotIdList.Length; j++)
                        {
                            string robotId = robotIdList[j];
                            robotId = robotId.Trim();
                            if(!robotId.IsNullOrEmpty())
                            {
                                if (!quickBattleAugmentPoolIdDictionary.ContainsKey(robotId))
                                    quickBattleAugmentPoolIdDictionary.Add(robotId, new List<string>());
                                quickBattleAugmentPoolIdDictionary[robotId].Add(ad.id);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits on commas, trims each piece and drops empty ones; for example " a, ,b" gives [a, b],
    /// and an empty string gives an empty list.
    /// </summary>
    private static List<string> ParseHazardIdList(string stringList)
    {
        List<string> hazardIdList = new List<string>();

        string[] idList = stringList.Split(',');
        for (int i = 0; i < idList.Length; i++)
        {
            string trimmedId = idList[i].Trim();
            if (!trimmedId.IsNullOrEmpty())
                hazardIdList.Add(idList[i].Trim());
        }

        return hazardIdList;
    }

    private static string RetrieveDatabaseValue(string columnId, string[] values)
    {
        // Finds the column index by header name, then trims that cell. It needs CreateDatabase to
        // have set the column lookup, and a row with fewer cells than that index throws.
        int index = augmentDataColumnIdDictionary[columnId];
        string value = values[index].Trim();
        return value;
    }

    private static HexMapId ParseArenaMapId(string stringId)
    {
        try
        {
            // Enum.Parse is case-sensitive and throws on an empty or unknown name; the catch turns
            // any such exception into HexMapId.None.
            return (HexMapId)Enum.Parse(typeof(HexMapId), stringId);
        }
        catch 
        {
            return HexMapId.None;
        }
    }

    private static AugmentData.Type ParseAugmentType(string stringType)
    {
        // Compares the string case-sensitively with each enum member's name. An unmatched string
        // is logged and falls back to Map, so the row still loads as a map augment.
        Array values = Enum.GetValues(typeof(AugmentData.Type));
        foreach (AugmentData.Type id in values)
        {
            if (stringType == id.ToString())
                return id;
        }

        Debug.LogError("Couldn't find augment type: " + stringType);
        return AugmentData.Type.Map;
    }

    public static AugmentData RetrieveAugmentDataById(string augmentId)
    {
        // For an unknown id this logs an error and returns null; callers such as
        // ParseIdsToAugmentList pass that null on.
        if (augmentDataDictionary.ContainsKey(augmentId))
            return augmentDataDictionary[augmentId];

        Debug.LogError("Couldn't find augment with id: " + augmentId);
        return null;
    }

    public static List<AugmentData> RetrieveAugmentListByCategory(string augmentCategory)
    {
        List<AugmentData> augmentList = new List<AugmentData>();

        // Scans every stored augment, since there is no index by category.
        foreach (AugmentData augment in augmentDataDictionary.Values)
        {
            if (augment.category == augmentCategory)
                augmentList.Add(augment);
        }

        return augmentList;
    }

    public static string RetrieveRandomAugmentId()
    {
        // Every stored id, of either type, has an equal chance. The list must not be empty,
        // because the int overload of Random.Range excludes its upper bound.
        int max = augmentIdList.Count;
        int i = UnityEngine.Random.Range(0, max);
        return augmentIdList[i];
    }

    public static List<string> RetrieveRandomAugmentIdList(int tournamentIndex, int numAugments)
    {
        // Inside this method, this local list hides the static augmentIdList property.
        List<string> augmentIdList = new List<string>();

        // The pool is a fresh list, and drawn ids are removed from it, so this call never repeats
        // an id; asking for 5 from a pool of 3 returns those 3 in random order.
        List<string> augmentBasePoolIdList = RetrieveAugmentIdListAvailableOnTournament(tournamentIndex);
        for (int i = 0; i < numAugments; i++)
        {
            if (augmentBasePoolIdList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, augmentBasePoolIdList.Count);
                string augmentId = augmentBasePoolIdList[index];
                augmentIdList.Add(augmentId);
                augmentBasePoolIdList.RemoveAt(index);
            }
            else
            {
                break;
            }
        }

        return augmentIdList;
    }

    public static string RetrieveRandomAugmentIdByType(AugmentData.Type augmentType)
    {
        // Draws uniformly from the list that matches the type, and any other Type value falls back
        // to an id of any type. The chosen list must not be empty.
        switch (augmentType)
        {
            case AugmentData.Type.Map:
                {
                    int wholeDeckIndex = UnityEngine.Random.Range(0, mapAugmentDataList.Count);
                    return mapAugmentDataList[wholeDeckIndex].id;
                }
            case AugmentData.Type.Battle:
                {
                    int battleDeckIndex = UnityEngine.Random.Range(0, battleAugmentDataList.Count);
                    return battleAugmentDataList[battleDeckIndex].id;
                }
            default:
                return RetrieveRandomAugmentId();
        }
    }

    /// <summary>
    /// Filters battle augments for a multiplayer draw. Non-handheld play drops rows flagged
    /// ignoreInNonHandheldLocalMP, the win rule can drop more, the price tier must not exceed
    /// maxPriceTier, and the category must not be in invalidCategoryList.
    /// </summary>
    private static List<AugmentData> RetrieveAugmentListForMPBattle(int maxPriceTier, bool isLocalHandHeld, MultiplayerWinRule mpMode, List<string> invalidCategoryList)
    {
        List<AugmentData> augments = new List<AugmentData>();
        foreach (AugmentData augment in battleAugmentDataList)
        {
            if (isLocalHandHeld || !augment.ignoreInNonHandheldLocalMP)
            {
                if (CanBeUsedInMPMode(augment, mpMode))
                {
                    if (augment.priceTier <= maxPriceTier && !invalidCategoryList.Contains(augment.category))
                    {
                        augments.Add(augment);
                    }
                }
            }
        }

        augments.OrderByDescending(a => a.priceTier);
        return augments;
    }

    private static bool CanBeUsedInMPMode(AugmentData augmentData, MultiplayerWinRule winRule)
    {
		// Only the exact strings cash and battles exclude anything; an empty or any other value
		// allows every win rule.
		if (augmentData.ignoreInMPMode == "cash")
		{
			//Ignores in cash games
			return winRule != MultiplayerWinRule.Money;
		}
		else if (augmentData.ignoreInMPMode == "battles")
		{
			//Ignores in battle games
			return winRule != MultiplayerWinRule.Battles;
		}

		return true;
    }

    /// <summary>
    /// Each draw rebuilds the filtered list using the growing usedCategoryList. No two picks share
    /// a category, and categories already in the caller's list are excluded too. The caller's list
    /// is appended to, so it ends up holding every category picked. When the filter leaves nothing,
    /// that draw is skipped, so fewer than numAugments can be returned.
    /// </summary>
    public static List<AugmentData> RetrieveRandomAugmentListForMPBattle(int numAugments, int maxPriceTier, bool isLocalHandHeld, MultiplayerWinRule mpMode, ref List<string> usedCategoryList)
    {
        List<AugmentData> randomAugmentList = new List<AugmentData>();
        for (int i = 0; i < numAugments; i++)
        {
            List<AugmentData> augmentList = RetrieveAugmentListForMPBattle(maxPriceTier, isLocalHandHeld, mpMode, usedCategoryList);

            if (augmentList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, augmentList.Count);
                AugmentData augmentData = augmentList[index];
                randomAugmentList.Add(augmentData);
                usedCategoryList.Add(augmentData.category);
            }
        }

        return randomAugmentList;
    }

    public static List<string> RetrieveAugmentListForQuickBattleUser()
    {
        List<string> augmentList = new List<string>();
        foreach (AugmentData augment in battleAugmentDataList)
        {
            // Keeps battle augments that are not excluded from battle win-rule games and that pass
            // IsValidFromDrawnTokens.
            bool isExcludedFromBattles = augment.ignoreInMPMode == "battles";
            bool isValidFromDrawnTokens = augment.IsValidFromDrawnTokens();
            if (!isExcludedFromBattles && isValidFromDrawnTokens)
            augmentList.Add(augment.id);
        }


        return augmentList;
    }


    /// <summary>
    /// Scans every stored augment and keeps those in the shop that are allowed at this tournament
    /// index and valid under IsValidFromDrawnTokens.
    /// </summary>
    public static List<string> RetrieveAugmentIdListByTournamentArenaAndDrawnTokens(TournamentData tournamentData, MapProperties mapProperties)
    {
        List<string> augmentList = new List<string>();
        foreach (KeyValuePair<string, AugmentData> kvp in augmentDataDictionary)
        {
            AugmentData augment = kvp.Value;

            bool isShopAugment = augment.inShop;
            bool isOnCurrentTournament = augment.CanAppearOnTournamentIndex(tournamentData.index);
            bool isOnCurrentArena = true;
            bool isValidFromDrawnTokens = augment.IsValidFromDrawnTokens();

            if (isShopAugment && isOnCurrentTournament && isOnCurrentArena && isValidFromDrawnTokens)
            {
                augmentList.Add(augment.id);
            }
        }

        return augmentList;
    }

    public static List<string> RetrieveRobotPoolAugmentIdListByArenaAndDrawnTokens(string robotId, MapProperties mapProperties)
    {
        List<string> augmentList = new List<string>();
        // Starts from this robot's tournament pool rather than the whole catalogue, then applies
        // the shop and drawn-token checks.
        List<string> robotAugmentList = RetrieveRobotTournamentPoolAugmentIdList(robotId);
        foreach (string id in robotAugmentList)
        {
            AugmentData augment = RetrieveAugmentDataById(id);

            bool isShopAugment = augment.inShop;
            bool isOnCurrentArena = true;
            bool isValidFromDrawnTokens = augment.IsValidFromDrawnTokens();

            if (isShopAugment &&  isOnCurrentArena && isValidFromDrawnTokens)
            {
                augmentList.Add(augment.id);
            }
        }

        return augmentList;
    }

    /// <summary>
    /// The checks run in order and stop at the first failure; unlike the list filters above, this
    /// one also asks CanAppearOnArena.
    /// </summary>
    public static bool IsAugmentValidInArena(AugmentData augmentData, TournamentData tournamentData, MapProperties mapProperties)
    {
        if (!augmentData.CanAppearOnTournamentIndex(tournamentData.index))
            return false;

        if (!augmentData.CanAppearOnArena(mapProperties))
            return false;

        if (!augmentData.IsValidFromDrawnTokens())
            return false;

        return true;
    }

    public static string RetrieveHeartAugment(string robotId)
    {
        // Returns an empty string, not null, when the robot has no heart augment.
        if (heartAugmentIdDictionary.ContainsKey(robotId))
            return heartAugmentIdDictionary[robotId];

        return string.Empty;
    }

    /// <summary>
    /// The result is always 0 or 1, because each robot keeps at most one heart.
    /// </summary>
    public static int RetrieveHeartAugmentCount(string robotId)
    {
        bool hasHeart = !RetrieveHeartAugment(robotId).IsNullOrEmpty();
        if (hasHeart)
            return 1;

        return 0;
    }

    public static List<string> RetrieveInitialAugmentIdList(string robotId)
    {
        // A known robot gets the stored list itself, so any change a caller makes alters the
        // database. An unknown robot gets a new empty list that is not stored.
        if (initialAugmentIdDictionary.ContainsKey(robotId))
            return initialAugmentIdDictionary[robotId];

        return new List<string>();
    }

    public static List<string> RetrieveRobotTournamentPoolAugmentIdList(string robotId)
    {
        // Works like RetrieveInitialAugmentIdList: the stored list for a known robot, a new empty
        // list otherwise.
        if (tournamentAugmentPoolIdDictionary.ContainsKey(robotId))
            return tournamentAugmentPoolIdDictionary[robotId];

        return new List<string>();
    }

    public static List<string> RetrieveRobotQuickBattlePoolAugmentIdList(string robotId)
    {
        // Works like RetrieveInitialAugmentIdList: the stored list for a known robot, a new empty
        // list otherwise.
        if (quickBattleAugmentPoolIdDictionary.ContainsKey(robotId))
            return quickBattleAugmentPoolIdDictionary[robotId];

        return new List<string>();
    }

    /// <summary>
    /// Joins ids with a leading separator, so [a, b] gives ", a, b". ParseIdsToAugmentList skips
    /// the empty first piece, so the two methods round-trip.
    /// </summary>
    public static string ParseAugmentListToIds(List<AugmentData> augmentDataList)
    {
        string stringList = String.Empty;

        for (int i = 0; i < augmentDataList.Count; i++)
        {
            stringList += ", " + augmentDataList[i].id;
        }

        return stringList;
    }

    public static List<AugmentData> ParseIdsToAugmentList(string augmentIds)
    {
        List<AugmentData> augmentList = new List<AugmentData>();

        // Each non-empty trimmed piece is looked up; an unknown id adds a null entry after
        // RetrieveAugmentDataById logs an error.
        string[] idList = augmentIds.Split(',');
        for (int i = 0; i < idList.Length; i++)
        {
            string trimmedId = idList[i].Trim();
            if (!trimmedId.IsNullOrEmpty())
            {
                AugmentData augment = RetrieveAugmentDataById(trimmedId);
                augmentList.Add(augment);
            }
        }

        return augmentList;
    }

    /// <summary>
    /// Makes numAugments attempts to equip one random augment of the given type from the pool, and
    /// stops early once the robot has 8 equipped.
    /// </summary>
    public static void EquipRandomAugmentListFromPool(RRobot robot, AugmentData.Type type, List<string> augmentIdList, int numAugments)
    {
        for (int k = 0; k < numAugments; k++)
        {
            if (robot.augmentManager.NumEquippedAugments >= 8)
                return;

            // The pool is copied on each pass, so draws can remove ids without touching the
            // caller's list; every pass starts again from the full pool.
            List<string> augmentDataIdList = new List<string>(augmentIdList);

            if (augmentDataIdList.Count > 0)
            {
                AugmentData randomData;
                bool isRandomAugmentValid;
                
                //KEEP CHOOSING A RANDOM AUGMENT UNTIL IT IS VALID, OR WE'VE NO MORE TO CHOOSE FROM
                do
                {
                    int index = UnityEngine.Random.Range(0, augmentDataIdList.Count);
                    randomData = AugmentDatabase.RetrieveAugmentDataById(augmentDataIdList[index]);
                    augmentDataIdList.RemoveAt(index);

                    // A pick is valid if it is stackable or no augment of its category is equipped
                    // yet, and it is of the requested type. A non-stackable augment whose category
                    // is already equipped is skipped, and another id is drawn.
                    isRandomAugmentValid = randomData.canBeCombined || !robot.augmentManager.HasEquippedAugmentByCategory(randomData.category);
                    isRandomAugmentValid = isRandomAugmentValid && randomData.type == type;
                } while (!isRandomAugmentValid && augmentDataIdList.Count > 0);

                // If the pool runs out with no valid pick, this pass equips nothing.
                if (isRandomAugmentValid)
                {
                    robot.augmentManager.OwnAndEquipAugment(new AugmentModel(randomData));
                }
            }
        }
    }

    public static List<string> RetrieveAugmentIdListAvailableOnTournament(int tournamentIndex)
    {
        List<string> augmentIdList = new List<string>();
        // Collects tournaments 0 up to tournamentIndex minus 1, leaving out the given index
        // itself; 2 gives ids unlocked with 0 and 1, and 0 gives an empty list.
        for (int i = 0; i < tournamentIndex; i++)
        {
            augmentIdList.AddRange(RetrieveAugmentIdListByTournamentIndex(i)); 
        }

        return augmentIdList;
    }

    public static List<string> RetrieveAugmentIdListByTournamentIndex(int tournamentIndex)
    {
        List<string> augmentIdList = new List<string>();
        foreach (KeyValuePair<string, AugmentData> kvp in augmentDataDictionary)
        {
            // Needs an exact match on the unlock index read from the UnlockedWithTournament
            // column.
            if (kvp.Value.unlockedWithTournamentIndex == tournamentIndex)
                augmentIdList.Add(kvp.Key);
        }

        return augmentIdList;
    }

    /// <summary>
    /// Sums priceTier over the list; tiers 1, 2 and 3 give 6, and an empty list gives 0.
    /// </summary>
    public static int RetrieveAugmentListTierValue(List<AugmentData> augmentList)
    {
        int tierValue = 0;

        for (int i = 0; i < augmentList.Count; i++)
        {
            AugmentData augmentData = augmentList[i];
            tierValue += augmentData.priceTier;
        }

        return tierValue;
    }
}
