/*
 * Describes one arena's layout and hazards, and rolls them for a tournament match.
 * RetrieveMapPropertiesFromTournament starts from a map with every flag off, then decides ring,
 * the map-specific hazards, maze, island, fog, cloud, night and guards in that order. Each roll
 * checks the flags already set, so this order decides which combinations can appear. In the first
 * arena, a feature the save data marks as unseen and whose probability is positive is forced on
 * instead of rolled, and at most one feature is forced per map. SetReward prices the result, and
 * CheckNewFeatures records what the player has now seen.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapProperties {
	public HexMapId mapId;
	public int reward;
	
	/// <summary>
	/// Setters are private; the tutorial initializer and the Force* methods can still write them
	/// because they are inside the class.
	/// </summary>
	public bool isMaze { get; private set; }
	public bool isIsland { get; private set; }
	public HazardRankData hazardRankData { get; private set; }
	
	/// <summary>
	/// Set by every Force* method. All first-arena force checks after the ring one test it, and
	/// ring is checked first, so each generated map forces at most one feature.
	/// </summary>
	private bool hasForcedProperties;
	/// <summary>
	/// Keyed by HazardId strings and filled with false for every HazardList entry in the
	/// constructor, so each known hazard always has a key.
	/// </summary>
	private Dictionary<string, bool> hasHazardDictionary;

	/// <summary>
	/// Builds a fresh instance on each access, with every hazard off, no shape flags and no
	/// hazardRankData.
	/// </summary>
	public static MapProperties TutorialMapProperties {
		get {
			var mapProperties = new MapProperties(HexMapId.Tutorial) {
				isMaze = false,
				isIsland = false
			};
			return mapProperties;
		}
	}

	/// <summary>
	/// Draws the next map id from the tournament, then defers to the overload that does the
	/// rolling.
	/// </summary>
	public static MapProperties RetrieveMapPropertiesFromTournament(RMTournamentModel tournament, int arenaIndex) {
		var mapId = tournament.RetrieveNewMapId();
		return RetrieveMapPropertiesFromTournament(mapId, tournament.tournamentData, arenaIndex);
	}

	public static MapProperties RetrieveMapPropertiesFromTournament(HexMapId mapId, TournamentData tournamentData, int arenaIndex) {
		var mapProperties = new MapProperties(mapId);
		var isFirstArena = arenaIndex == 0;
		
		// Seen-flags are stored under the HasSeenHazard key concatenated with the hazard id,
		// matching what CheckNewFeatures writes.
		var hasSeenRingHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + HazardId.Ring);
		// On a freshly built map no shape or hazard is set yet, so this is a plain probability
		// roll. It is drawn even when the forced branch is taken.
		var canHaveRingHazard = CanHaveHazard(tournamentData.ringProbability, CanHaveRing(mapProperties), mapProperties.NumHazards);
		if (isFirstArena && !hasSeenRingHazard && tournamentData.ringProbability > 0) {
			mapProperties.ForceRingHazard();
		}
		else {
			mapProperties.UpdateHasHazard(HazardId.Ring, canHaveRingHazard);
		}

		// Desert always gets storm, without a roll and without the four-hazard cap.
		if (mapProperties.mapId == HexMapId.Desert) {
			mapProperties.UpdateHasHazard(HazardId.Storm, true);
		}
		else if (mapProperties.mapId == HexMapId.UnderWater || mapProperties.mapId == HexMapId.Lunar) {
			// UnderWater gets current and Lunar gets meteor unconditionally; only these two maps
			// go on to consider earthquake.
			mapProperties.UpdateHasHazard(HazardId.Current, mapProperties.mapId == HexMapId.UnderWater);
			mapProperties.UpdateHasHazard(HazardId.Meteor, mapProperties.mapId == HexMapId.Lunar);

			var hasSeenEarthquakehazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + HazardId.Earthquake);
			var canHaveEarthquakeHazard = CanHaveHazard(tournamentData.earthquakeProbability, CanHaveEarthquake(mapProperties), mapProperties.NumHazards);

			// Earthquake is forced only if ring was not already forced for this map.
			if (isFirstArena && !hasSeenEarthquakehazard && tournamentData.earthquakeProbability > 0 && !mapProperties.hasForcedProperties) {
				mapProperties.ForceEarthquakeHazard();
			}
			else {
				mapProperties.UpdateHasHazard(HazardId.Earthquake, canHaveEarthquakeHazard);
			}
		}
		
		var hasSeenMazeMap = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenMapMaze);
		// Only ring and earthquake can block a maze here, because isIsland is still false at this
		// point.
		if (isFirstArena && !hasSeenMazeMap && tournamentData.mazeProbability > 0 && !mapProperties.hasForcedProperties) {
			mapProperties.ForceMazeShape();
		}
		else {
			mapProperties.isMaze = CanBeOfType(tournamentData.mazeProbability, CanBeMaze(mapProperties));
		}

		var hasSeenIslandMap = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenMapIsland);
		if (isFirstArena && !hasSeenIslandMap && tournamentData.islandProbability > 0 && !mapProperties.hasForcedProperties) {
			mapProperties.ForceIslandShape();
		}
		else {
			// CanBeIsland rejects a map already set as a maze, so rolling never yields both
			// shapes.
			mapProperties.isIsland = CanBeOfType(tournamentData.islandProbability, CanBeIsland(mapProperties));
		}

		// Night is still off at this point, so fog is blocked only by the last tournament or the
		// UnderWater map. Night checks fog later, so fog takes priority between the two.
		var hasCorrectMapColorsForFog = CanHaveFog(mapProperties, tournamentData);
		var hasSeenFogHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + HazardId.Fog);
		var canHaveFogHazard = CanHaveHazard(tournamentData.fogProbability, hasCorrectMapColorsForFog, mapProperties.NumHazards);
		// Unlike the other forced hazards, fog (and night below) also needs its compatibility
		// check to pass before it can be forced.
		if (isFirstArena && hasCorrectMapColorsForFog && !hasSeenFogHazard && tournamentData.fogProbability > 0 && !mapProperties.hasForcedProperties) {
			mapProperties.ForceFogHazard();
		}
		else {
			mapProperties.UpdateHasHazard(HazardId.Fog, canHaveFogHazard);
		}

		var hasSeenCloudHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + HazardId.Cloud);
		// Cloud has no compatibility condition; only its probability and the hazard cap apply.
		var canHaveCloudHazard = CanHaveHazard(tournamentData.cloudProbability, true, mapProperties.NumHazards);
		if (isFirstArena && !hasSeenCloudHazard && tournamentData.cloudProbability > 0 && !mapProperties.hasForcedProperties) {
			mapProperties.ForceCloudHazard();
		}
		else {
			mapProperties.UpdateHasHazard(HazardId.Cloud, canHaveCloudHazard);
		}
		
		var hasCorrectMapColorsForNight = CanHaveNight(mapProperties, tournamentData);
		var hasSeenNightHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + HazardId.Night);
		var canHaveNightHazard = CanHaveHazard(tournamentData.nightProbability, hasCorrectMapColorsForNight, mapProperties.NumHazards);
		if (isFirstArena && hasCorrectMapColorsForNight && !hasSeenNightHazard && tournamentData.nightProbability > 0 && !mapProperties.hasForcedProperties) {
			mapProperties.ForceNightHazard();
		}
		else {
			mapProperties.UpdateHasHazard(HazardId.Night, canHaveNightHazard);
		}
		
		var hasSeenGuardsHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + HazardId.Guards);
		var canHaveGuardsHazard = CanHaveHazard(tournamentData.guardsProbability, true, mapProperties.NumHazards);
		if (isFirstArena && !hasSeenGuardsHazard && tournamentData.guardsProbability > 0 && !mapProperties.hasForcedProperties) {
			mapProperties.ForceGuardsHazard();
		}
		else {
			mapProperties.UpdateHasHazard(HazardId.Guards, canHaveGuardsHazard);
		}

		// SetReward reads the rank multipliers from this.
		mapProperties.hazardRankData = tournamentData.hazardRankData;
		return mapProperties;
	}

	private static bool CanBeMaze(MapProperties mapProperties) {
		// Maze is incompatible with island, ring and earthquake, which matches the flags
		// ForceMazeShape clears.
		return !(mapProperties.isIsland || mapProperties.HasHazard(HazardId.Ring) || mapProperties.HasHazard(HazardId.Earthquake));
	}

	private static bool CanBeIsland(MapProperties mapProperties) {
		return !(mapProperties.isMaze || mapProperties.HasHazard(HazardId.Ring) || mapProperties.HasHazard(HazardId.Earthquake));
	}

	private static bool CanHaveRing(MapProperties mapProperties) {
		return !(mapProperties.isMaze || mapProperties.isIsland);
	}

	private static bool CanHaveFog(MapProperties mapProperties, TournamentData tournamentData) {
		// Fog is excluded from the last tournament, from maps with night and from UnderWater.
		return !tournamentData.IsLast && !mapProperties.HasHazard(HazardId.Night) && !(mapProperties.mapId == HexMapId.UnderWater);
	}

	private static bool CanHaveNight(MapProperties mapProperties, TournamentData tournamentData) {
		// Night is the mirror of fog: it is excluded from the last tournament, from maps with fog
		// and from Lunar.
		return !tournamentData.IsLast && !mapProperties.HasHazard(HazardId.Fog) && !(mapProperties.mapId == HexMapId.Lunar);
	}

	private static bool CanHaveEarthquake(MapProperties mapProperties) {
		return !(mapProperties.isMaze || mapProperties.isIsland || mapProperties.HasHazard(HazardId.Ring));
	}

	/// <summary>
	/// Passes only when the draw is below probability, the condition holds and fewer than four
	/// hazards are on. A probability of 0 never passes. Forced hazards and the map-specific ones
	/// bypass this cap, so the total can exceed four.
	/// </summary>
	private static bool CanHaveHazard(float probability, bool condition, int numHazards) {
		var randomFloat = Random.Range(0f, 1f);
		var canHaveHazard = randomFloat < probability && condition && numHazards < 4;
		return canHaveHazard;
	}

	/// <summary>
	/// Same roll without the hazard cap; it is used for the maze and island shapes, which do not
	/// count as hazards.
	/// </summary>
	private static bool CanBeOfType(float probability, bool condition) {
		var randomFloat = Random.Range(0f, 1f);
		var isOfType = randomFloat < probability && condition;
		return isOfType;
	}

	public bool HasHazard(string hazardId) {
		// Indexes the dictionary directly, so an id outside HazardList throws
		// KeyNotFoundException.
		return hasHazardDictionary [hazardId];
	}

	public bool HasFogOrNight() {
		return HasHazard (HazardId.Fog) || HasHazard (HazardId.Night);
	}

	public void UpdateHasHazard(string hazardId, bool hasHazard) {
		hasHazardDictionary [hazardId] = hasHazard;
	}

	public MapProperties(HexMapId mapId) {
		this.mapId = mapId;
		hasForcedProperties = false;
		hasHazardDictionary = new Dictionary<string, bool>();
		// Seeds every known hazard as false, so HasHazard, NumHazards and IsSameAs see a complete
		// key set.
		for (var i = 0; i < HazardId.HazardList.Count; i++) {
			UpdateHasHazard(HazardId.HazardList[i], false);
		}
	}

	/// <summary>
	/// The base is the tournament AI level × 1000, plus 100 in the first tournament, plus a flat or
	/// rank-scaled amount for each hazard present. For example, minAIPercentage 0.5 gives 500, then
	/// +100 for index 0 and +300 for fog makes 900, and ring rank 2 adds 240 for 1140. The total
	/// then goes through RandomX.PercentageRangeInt with 0.15 and MathX.RoundToNearestInt with 10,
	/// and the result is stored in reward and returned.
	/// </summary>
	public int SetReward(TournamentData tournamentData) {
		// Floors, so 0.4567 gives 456.
		reward = Mathf.FloorToInt(tournamentData.minAIPercentage * 1000f);
		var debugMsg = "Reward calculation: AI level " + tournamentData.minAIPercentage + " x " + 1000 + " = " + reward + "; ";
		if (tournamentData.index == 0) {
			reward += 100;
		}
		if (HasHazard(HazardId.Fog)) {
			reward += 300;
			debugMsg += "Has fog: " + 300 + "; ";
		}
		if (HasHazard(HazardId.Ring)) {
			// Ranked hazards read hazardRankData, which must be set first
			// (RetrieveMapPropertiesFromTournament and CreateMapPropertiesFromStateData both set
			// it).
			var r = hazardRankData.ringRank * 120;
			reward += r;
			debugMsg += "Has ring: Rank " + hazardRankData.ringRank + " x " + 120 + " = " + r + "; ";
		}
		if (HasHazard(HazardId.Cloud)) {
			var c = hazardRankData.cloudRank * 160;
			reward += c;
			debugMsg += "Has acid cloud: Rank " + hazardRankData.cloudRank + " x " + 160 + " = " + c + "; ";
		}
		if (HasHazard(HazardId.Night)) {
			reward += 500;
			debugMsg += "Has night: " + 500 + "; ";
		}
		if (HasHazard(HazardId.Storm)) {
			var s = hazardRankData.stormRank * 100;
			reward += s;
			debugMsg += "Has storm: Rank " + hazardRankData.stormRank + " x " + 100 + " = " + s + "; ";
		}
		if (HasHazard(HazardId.Guards)) {
			var g = hazardRankData.guardRank * 100;
			reward += g;
			debugMsg += "Has guards: Rank " + hazardRankData.guardRank + " x " + 100 + " = " + g + "; ";
		}
		if (HasHazard(HazardId.Earthquake)) {
			var e = hazardRankData.earthquakeRank * 80;
			reward += e;
			debugMsg += "Has earthquake: Rank " + hazardRankData.earthquakeRank + " x " + 80 + " = " + e + "; ";
		}
		if (HasHazard(HazardId.Current)) {
			var c = hazardRankData.currentRank * 80;
			reward += c;
			debugMsg += "Has current: Rank " + hazardRankData.currentRank + " x " + 80 + " = " + c + "; ";
		}
		if (HasHazard(HazardId.Meteor)) {
			var m = hazardRankData.meteorRank * 160;
			reward += m;
			debugMsg += "Has meteors: Rank " + hazardRankData.meteorRank + " x " + 160 + " = " + m + "; ";
		}
		debugMsg += "Total = " + reward + "; ";
		reward = RandomX.PercentageRangeInt(reward, 0.15f);
		reward = MathX.RoundToNearestInt(reward, 10f);
		debugMsg += "Randomised = " + reward;
		Debug.Log(debugMsg);
		return reward;
	}

	public bool IsSameAs(MapProperties otherMap) {
		// Compares the id, both shape flags and every hazard flag; reward and rank data are not
		// compared.
		if (mapId != otherMap.mapId) {
			return false;
		}
		if (isMaze != otherMap.isMaze) {
			return false;
		}
		if (isIsland != otherMap.isIsland) {
			return false;
		}
		// Walks this map's keys; both instances have the same key set from the constructor.
		foreach (KeyValuePair<string, bool> pair in hasHazardDictionary) {
			if (pair.Value != otherMap.HasHazard(pair.Key)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Writes a seen-flag to the save data for each shape and hazard this map has that was not
	/// marked yet. This is what stops RetrieveMapPropertiesFromTournament from forcing the same
	/// feature again.
	/// </summary>
	public bool CheckNewFeatures() {
		var r = false;
		var mazeObtained = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenMapMaze);
		if (!mazeObtained && isMaze) {
			GameSaveManager.StoreBoolValue(GameSaveDataId.HasSeenMapMaze, true);
		}
		var islandMapObtained = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenMapIsland);
		if (!islandMapObtained && isIsland) {
			GameSaveManager.StoreBoolValue(GameSaveDataId.HasSeenMapIsland, true);
		}
		foreach (KeyValuePair<string, bool> pair in hasHazardDictionary) {
			var hasSeenHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasSeenHazard + pair.Key);
			if (!hasSeenHazard && pair.Value) {
				GameSaveManager.StoreBoolValue(GameSaveDataId.HasSeenHazard + pair.Key, true);
			}
		}
		return r;
	}

	public bool CanUseBeaconOrRadar {
		get { return HasHazard(HazardId.Fog) || HasHazard(HazardId.Night); }
	}

	public static MapProperties CreateMapPropertiesFromStateData(TournamentData tournamentData, MapPropertiesStateData mapPropertiesStateData) {
		// Enum.Parse throws ArgumentException if arenaId is not a HexMapId name.
		var mapId = (HexMapId) System.Enum.Parse(typeof(HexMapId), mapPropertiesStateData.arenaId);
		var mapProperties = new MapProperties(mapId);
		mapProperties.UpdateHasHazard(HazardId.Cloud, mapPropertiesStateData.hasCloud);
		mapProperties.UpdateHasHazard(HazardId.Fog, mapPropertiesStateData.hasFog);
		mapProperties.UpdateHasHazard(HazardId.Night, mapPropertiesStateData.hasNight);
		mapProperties.UpdateHasHazard(HazardId.Ring, mapPropertiesStateData.hasRing);
		mapProperties.UpdateHasHazard(HazardId.Storm, mapPropertiesStateData.hasStorm);
		mapProperties.UpdateHasHazard(HazardId.Guards, mapPropertiesStateData.hasGuards);
		mapProperties.UpdateHasHazard(HazardId.Earthquake, mapPropertiesStateData.hasEarthquake);
		mapProperties.UpdateHasHazard(HazardId.Current, mapPropertiesStateData.hasCurrent);
		mapProperties.UpdateHasHazard(HazardId.Meteor, mapPropertiesStateData.hasMeteor);
		mapProperties.reward = mapPropertiesStateData.reward;
		mapProperties.hazardRankData = tournamentData.hazardRankData;
		return mapProperties;
	}
	
	/// <summary>
	/// Clears ring and earthquake along with island, so the forced maze obeys the same exclusions
	/// CanBeMaze enforces.
	/// </summary>
	public void ForceMazeShape() {
		hasForcedProperties = true;
		isMaze = true;
		isIsland = false;
		UpdateHasHazard(HazardId.Ring, false);
		UpdateHasHazard(HazardId.Earthquake, false);
	}

	public void ForceIslandShape() {
		hasForcedProperties = true;
		isMaze = false;
		isIsland = true;
		UpdateHasHazard(HazardId.Ring, false);
		UpdateHasHazard(HazardId.Earthquake, false);
	}

	/// <summary>
	/// Clears both shapes, matching CanHaveRing.
	/// </summary>
	public void ForceRingHazard() {
		hasForcedProperties = true;
		isMaze = false;
		isIsland = false;
		UpdateHasHazard(HazardId.Ring, true);
	}
	
	/// <summary>
	/// Fog and night are kept mutually exclusive, so forcing one clears the other.
	/// </summary>
	public void ForceFogHazard() {
		hasForcedProperties = true;
		UpdateHasHazard(HazardId.Fog, true);
		UpdateHasHazard(HazardId.Night, false);
	}
	
	public void ForceCloudHazard() {
		hasForcedProperties = true;
		UpdateHasHazard(HazardId.Cloud, true);
	}
	
	public void ForceNightHazard() {
		hasForcedProperties = true;
		UpdateHasHazard(HazardId.Night, true);
		UpdateHasHazard(HazardId.Fog, false);
	}
	
	public void ForceGuardsHazard() {
		hasForcedProperties = true;
		UpdateHasHazard(HazardId.Guards, true);
	}

	/// <summary>
	/// Clears both shapes and ring, matching CanHaveEarthquake.
	/// </summary>
	public void ForceEarthquakeHazard() {
		hasForcedProperties = true;
		isMaze = false;
		isIsland = false;
		UpdateHasHazard(HazardId.Earthquake, true);
		UpdateHasHazard(HazardId.Ring, false);
	}

	/// <summary>
	/// Counts every true flag, including storm, current and meteor, so map-specific hazards use up
	/// room under the four-hazard cap.
	/// </summary>
	public int NumHazards {
		get {
			var numHazards = 0;
			foreach (KeyValuePair<string, bool> pair in hasHazardDictionary) {
				if (pair.Value) {
					numHazards++;
				}
			}
			return numHazards;
		}
	}
}
