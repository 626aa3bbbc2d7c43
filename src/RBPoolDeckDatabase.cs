/*
 * Holds deck settings and fixed card lists for building decks. DeckConfig carries two ratios,
 * offers two presets, and halves modToUberModRatio when the robot has the LuckyUberMod augment.
 * RBPoolDeckDatabase builds start-game lists as a chain in which each property copies the previous
 * list and appends cards. It also keeps fuel-cell lists, chosen by AI difficulty level or by
 * whether the AI can attack. The list properties return a fresh list on every read, while the
 * static fields hand the same list instance to every caller.
 */
using System.Collections.Generic;

public class DeckConfig {
    public float specialBoostRatio;
    public float modToUberModRatio;

    public DeckConfig(float specialBoostRatio, float modToUberModRatio) {
        this.specialBoostRatio = specialBoostRatio;
        this.modToUberModRatio = modToUberModRatio;
    }

    /// <summary>
    /// The halved ratio is floored and stored back as a float: 5 becomes 2.5, then 2. Each call
    /// halves again, so two calls on 8 give 4 and then 2.
    /// </summary>
    public void UpdateDeckForAugments(RRobot robot) {
        // FOR SOME REASON, THIS DIVISION BECOMES A PRETTY BIG FLOAT.
        // THEREFORE USE FORCE FLOOR TO RETURN INT.
        if (robot.augmentManager.HasEquippedAugmentById(AugmentId.LuckyUberMod)) {
            modToUberModRatio = UnityEngine.Mathf.FloorToInt(modToUberModRatio * 0.50f);
        }
    }

    /// <summary>
    /// Each read builds a new config, so UpdateDeckForAugments on one instance never changes the
    /// preset.
    /// </summary>
    public static DeckConfig DefaultConfig {
        get {
            return new DeckConfig(specialBoostRatio: 0, modToUberModRatio: 0);
        }
    }

    public static DeckConfig LoadingConfig {
        get {
            return new DeckConfig(specialBoostRatio: 2, modToUberModRatio: 2);
        }
    }
}

public static class RBPoolDeckDatabase {
    #region START GAME CARD LISTS

    // ================================================================================================
    // START GAME CARD LISTS =========================================================================
    public static List<RBCardType> startGameDeckCardList_Standard {
        get {
            return new List<RBCardType>() {
                RBCardType.UpgradeAttack, RBCardType.UpgradeAttack, RBCardType.UpgradeAttack,
                RBCardType.UpgradeDefence, RBCardType.UpgradeDefence, RBCardType.UpgradeDefence,
            };
        }
    }

    /// <summary>
    /// Standard plus three Hack cards, nine in all; the chain below starts instead from the
    /// two-Hack variant.
    /// </summary>
    public static List<RBCardType> startGameDeckCardList_Hack {
        get {
            return new List<RBCardType>(startGameDeckCardList_Standard) {
                 RBCardType.Hack, RBCardType.Hack, RBCardType.Hack,
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Hack_OnlyTwo {
        get {
            return new List<RBCardType>(startGameDeckCardList_Standard) {
                 RBCardType.Hack, RBCardType.Hack,
            };
        }
    }

    /// <summary>
    /// Each step copies the one before and appends its cards. Swap holds 10 cards, Glitch 12, Lock
    /// 14, Boost 15, Energy 16, Damage 17 and Cash 18.
    /// </summary>
    public static List<RBCardType> startGameDeckCardList_Swap {
        get {
            return new List<RBCardType>(startGameDeckCardList_Hack_OnlyTwo) {
                 RBCardType.Swap, RBCardType.Swap,
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Glitch {
        get {
            return new List<RBCardType>(startGameDeckCardList_Swap) {
                 RBCardType.Glitch, RBCardType.Glitch,
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Lock {
        get {
            return new List<RBCardType>(startGameDeckCardList_Glitch) {
                 RBCardType.Lock, RBCardType.Lock,
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Boost {
        get {
            return new List<RBCardType>(startGameDeckCardList_Lock) {
                 RBCardType.StandardBoost
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Energy {
        get {
            return new List<RBCardType>(startGameDeckCardList_Boost) {
                 RBCardType.Energy
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Damage {
        get {
            return new List<RBCardType>(startGameDeckCardList_Energy) {
                 RBCardType.Damage
            };
        }
    }

    public static List<RBCardType> startGameDeckCardList_Cash {
        get {
            return new List<RBCardType>(startGameDeckCardList_Damage) {
                 RBCardType.Cash
            };
        }
    }

    /// <summary>
    /// A fresh copy of the Cash list, the longest in the chain.
    /// </summary>
    public static List<RBCardType> startGameDeckCardList_All {
        get {
            List<RBCardType> list = new List<RBCardType>(startGameDeckCardList_Cash);

            return list;
        }
    }

    /// <summary>
    /// List.Remove drops only the first occurrence, so one of the two Swap cards and one of the two
    /// Lock cards remain: 17 minus 2 leaves 15.
    /// </summary>
    public static List<RBCardType> startGameDeckCardList_AI_Simple {
        get {
            List<RBCardType> list = new List<RBCardType>(startGameDeckCardList_Damage);
            list.Remove(RBCardType.Swap);
            list.Remove(RBCardType.Lock);
            return list;
        }
    }

    public static List<RBCardType> startGameDeckCardList_AI_All {
        get {
            List<RBCardType> list = new List<RBCardType>(startGameDeckCardList_Damage);

            return list;
        }
    }

    /// <summary>
    /// Filled once when the class initializes, from snapshots of the properties, so later reads of
    /// those properties do not change it. Its order differs from the chain, with Boost placed after
    /// Damage.
    /// </summary>
    public static List<List<RBCardType>> cardDeckList = new List<List<RBCardType>>() {
		startGameDeckCardList_Hack,
		startGameDeckCardList_Swap,
		startGameDeckCardList_Glitch,
		startGameDeckCardList_Lock,
		startGameDeckCardList_Energy,
		startGameDeckCardList_Damage,
		startGameDeckCardList_Boost,
		startGameDeckCardList_Cash
	};
    #endregion

    #region FUEL CARD LISTS

    public static List<RBCardType> AIFuelCardList_L1 = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2
    };

    /// <summary>
    /// Even levels hold the previous level's cells twice plus one higher cell; odd levels list each
    /// cell once.
    /// </summary>
    public static List<RBCardType> AIFuelCardList_L2 = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2,
        RBCardType.FuelCell1, RBCardType.FuelCell2,
        RBCardType.FuelCell3
    };

    public static List<RBCardType> AIFuelCardList_L3 = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3
    };

    public static List<RBCardType> AIFuelCardList_L4 = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3,
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3,
        RBCardType.FuelCell4
    };

    public static List<RBCardType> AIFuelCardList_L5 = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3, RBCardType.FuelCell4
    };

    public static List<RBCardType> AIFuelCardList_L6 = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3, RBCardType.FuelCell4,
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3, RBCardType.FuelCell4,
        RBCardType.FuelCell5
    };

    public static List<RBCardType> UserFuelCardList_Easy = new List<RBCardType>() {
        RBCardType.FuelCell3, RBCardType.FuelCell4, RBCardType.FuelCell5
    };

    public static List<RBCardType> DefaultFuelCardList = new List<RBCardType>() {
        RBCardType.FuelCell1, RBCardType.FuelCell2, RBCardType.FuelCell3, RBCardType.FuelCell4, RBCardType.FuelCell5
    };

    /// <summary>
    /// Seven entries: levels 1 to 6, then the default list as level 7.
    /// </summary>
    public static List<List<RBCardType>> AIFuelCardListLevels
        = new List<List<RBCardType>>() {
        AIFuelCardList_L1, AIFuelCardList_L2, AIFuelCardList_L3,
        AIFuelCardList_L4, AIFuelCardList_L5, AIFuelCardList_L6,
        DefaultFuelCardList
    };

    /// <summary>
    /// Level is 1-based: 1 gives L1 and 7 gives the default list. Zero, negatives, and 8 or above
    /// also fall back to the default. The returned list is the shared static instance, not a copy.
    /// </summary>
    public static List<RBCardType> RetrieveAIFuelDeckByDifficultyLevel(int level) {
        if (level > 0 && level <= AIFuelCardListLevels.Count) {
            return AIFuelCardListLevels[level - 1];
        } else {
            return DefaultFuelCardList;
        }
    }

    public static List<RBCardType> RetrieveUserFuelDeckByBattleIndex() {
        // When the AI cannot attack, the player gets the easier list of fuel cells 3 to 5, without
        // cells 1 and 2.
        if (!PersistentMonoSingleton<Main>.Instance.CanAIAttack) {
            // Both branches return shared static lists, so changes a caller makes to them persist
            // for later callers.
            return UserFuelCardList_Easy;
        } else {
            return DefaultFuelCardList;
        }
    }

    #endregion

    /// <summary>
    /// One card of each of the ten types in the chain, in chain order, built fresh on each read.
    /// </summary>
    public static List<RBCardType> startGameDeckCardList_Loading {
        get {
            return new List<RBCardType>() {
                RBCardType.UpgradeAttack,
                RBCardType.UpgradeDefence,
                RBCardType.Hack,
                RBCardType.Swap,
                RBCardType.Glitch,
                RBCardType.Lock,
                RBCardType.StandardBoost,
                RBCardType.Energy,
                RBCardType.Damage,
                RBCardType.Cash
            };
        }
    }
}
