/*
 * Holds one augment's definition and decides whether it may be offered.
 * CanAppearOnTournamentIndex, CanAppearOnArena and IsValidFromDrawnTokens each test one condition:
 * tournament progress, the current map and its hazards, and a drawn token. Each check can be
 * switched off by its own ignore flag on Main. The checks share no state beyond those flags and
 * the save data, so they can be called in any order.
 */
using UnityEngine;
using System.Collections.Generic;

public class AugmentData {

    public enum Type {
        Battle,
        Map
    }

    public string id;
    public string category;
    public string name;
    public string desc;
    /// <summary>
    /// Price is priceTier times 200, so an augment of tier 3 costs 600.
    /// </summary>
    public int priceTier;
    public Type type;
    public int value;
    public int turnsToCharge;
    public int turnsActive;
    public bool hasToCharge;
    public bool hasToBeActivated;
    public bool canBeCombined;
    public int unlockedWithTournamentIndex;
    /// <summary>
    /// HexMapId.None allows any map; any other value limits the augment to the map with that id.
    /// </summary>
    public HexMapId requiresMapId;
    public string requiresTokenId;
    /// <summary>
    /// Entries are compared with lowercased HazardId names, and List.Contains is case sensitive, so
    /// ids in both lists must be lowercase to match.
    /// </summary>
    public List<string> requiredHazardIdList;
    public List<string> requiresNotHazardIdList;
    public bool ignoreInNonHandheldLocalMP;
    public string ignoreInMPMode;

    public bool inShop;

    // -------------------------------------------------------------------------

    public int Price { get { return priceTier * 200; } }
    public bool IsMap { get { return type == Type.Map; } }
    public bool IsBattle { get { return type == Type.Battle; } }

    // -------------------------------------------------------------------------

    public bool CanAppearOnTournamentIndex (int tournamentIndex) {
        if (PersistentMonoSingleton<Main>.Instance.ignoreTournamentForAugment)
            return true;

        // Passes once the tournament index reaches the unlock index: with an unlock index of 2,
        // index 2 and above pass and index 1 fails.
        return unlockedWithTournamentIndex <= tournamentIndex;
    }

    public bool CanAppearOnArena (MapProperties mapProperties) {
        bool hasRequiredHazard = requiredHazardIdList.Count > 0;
        bool canAppearWithRequiredHazard = false;

        bool hasNotRequiredHazard = requiresNotHazardIdList.Count > 0;
        bool canAppearWithoutNotRequiredHazard = true;

        // With the flag set the loop is skipped, so the required-hazard flag stays false and the
        // forbidden-hazard flag stays true.
        if (!PersistentMonoSingleton<Main>.Instance.ignoreArenaForAugment) {
            if (requiresMapId != HexMapId.None && requiresMapId != mapProperties.mapId)
                return false;

            for (int i = 0; i < HazardId.HazardList.Count; i++) {
                var lowerCaseHazard = HazardId.HazardList[i].ToLower();
                // The required check runs first, and the else branch means a hazard listed in both
                // lists only counts as satisfying the requirement.
                if (requiredHazardIdList.Contains(lowerCaseHazard) && mapProperties.HasHazard(HazardId.HazardList[i]))
                    canAppearWithRequiredHazard = true;
                else if (requiresNotHazardIdList.Contains(lowerCaseHazard) && mapProperties.HasHazard(HazardId.HazardList[i])) {
                    canAppearWithoutNotRequiredHazard = false;
                }
            }
        }

        // Augments that require hazards need them on the map, and augments that require their absence need them missing.
        var hazardRequirementsSatisfied = (!hasRequiredHazard) || (hasRequiredHazard && canAppearWithRequiredHazard);
        var noHazardRequirementsSatisfied = (!hasNotRequiredHazard) || (hasNotRequiredHazard && canAppearWithoutNotRequiredHazard);

        // An empty list always passes its half, so an augment with one required hazard that is
        // present on the map and no forbidden list returns true.
        var canAppear = hazardRequirementsSatisfied && noHazardRequirementsSatisfied;
        return canAppear;
    }

    public bool IsValidFromDrawnTokens () {
        if (PersistentMonoSingleton<Main>.Instance.ignoreTokensForAugment)
            return true;

        // An augment with no token requirement is always valid; otherwise the save data must
        // record that the user drew that card.
        if (StringX.IsNullOrEmpty (requiresTokenId))
            return true;

        bool userHasRequiredToken = GameSaveManager.HasUserDrawCard (requiresTokenId);
        return userHasRequiredToken;
    }
}
