/*
 * Builds a random map outline by stamping hex discs until the tournament's gridSize is reached.
 * CreateMap picks the disc parameters from whether the map has a ring hazard. CreateRandomShape
 * places each disc near the previous one, and AddCoordToRandomMap deduplicates hexes by string id
 * and marks inner hexes as spawn points.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapShapeGenerator {
    public static MapShapeData CreateMap(MapProperties mapProperties) {
        var mapShapeData = new MapShapeData();
        mapShapeData.spawnCoordList = new List<AxCoord>();
        mapShapeData.hexIdHash = new HashSet<string>();
        // Unity's integer Random.Range excludes its maximum, so ring maps use radius 4–5 with a
        // tighter drift of 0.25, and other maps use radius 2–5 with a drift of 0.5.
        if (mapProperties.HasHazard(HazardId.Ring)) {
            CreateRandomShape(mapShapeData, 4, 6, 0.25f);
        }
        else {
            CreateRandomShape(mapShapeData, 2, 6, 0.5f);
        }
        return mapShapeData;
    }

    private static void CreateRandomShape(MapShapeData mapShapeData, int minRandomRadius, int maxRandomRadius, float islandDistance) {
        var offset = 0;
        AxCoord offsetHexCoord = AxCoord.zero;
        while (mapShapeData.coordList.Count < PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.gridSize) {
            var radius = Random.Range(minRandomRadius, maxRandomRadius);
            // offset holds the previous disc's radius, so the allowed shift grows with both discs.
            // For example, previous 3, now 5 and islandDistance 0.5 give floor(0.5×8)=4, so each
            // axis shifts within -4..3.
            var accumRadius = offset + radius;
            offset = radius;
            var offsetHexDistance = Mathf.FloorToInt(islandDistance * accumRadius);
            var randomOffsetHexR = Random.Range(-offsetHexDistance, offsetHexDistance);
            var randomOffsetHexQ = Random.Range(-offsetHexDistance, offsetHexDistance);
            // The drift is cumulative: each centre is offset from the last centre, not from the
            // origin.
            var randomOffsetHexCoord = offsetHexCoord + new AxCoord(randomOffsetHexR, randomOffsetHexQ);
            offsetHexCoord = randomOffsetHexCoord;
            AddCoordToRandomMap(mapShapeData, randomOffsetHexCoord, true);
            // Rings 0 through radius are stamped. Only rings below radius−1 are spawn points, so
            // with radius 4, rings 0–2 spawn and the outer two do not.
            for (var j = 0; j <= radius; j++) {
                var offsetHexCubeList = HexMath.CubeRing(HexMath.AxToCube(randomOffsetHexCoord.V2), j);
                for (var k = 0; k < offsetHexCubeList.Count; k++) {
                    var offsetHexAx = HexMath.CubeToAx(offsetHexCubeList[k]);
                    var offsetHexCoord2 = new AxCoord(offsetHexAx);
                    AddCoordToRandomMap(mapShapeData, offsetHexCoord2, j < (radius - 1));
                }
            }
        }
    }

    /// <summary>
    /// The first insert wins, so a hex first added as a non-spawn edge stays that way even if a
    /// later disc covers it as an inner hex.
    /// </summary>
    private static void AddCoordToRandomMap(MapShapeData mapShapeData, AxCoord hexCoord, bool addToSpawnCoordList) {
        var hexId = CreateHexId(hexCoord);
        if (!mapShapeData.hexIdHash.Contains(hexId)) {
            mapShapeData.hexIdHash.Add(hexId);
            mapShapeData.coordList.Add(hexCoord);
            if (addToSpawnCoordList) {
                mapShapeData.spawnCoordList.Add(hexCoord);
            }
        }
    }

	/// <summary>
	/// The id is q first, then r: q=2, r=-1 gives "Hex_2_-1".
	/// </summary>
	public static string CreateHexId(AxCoord hexCoord) {
		return "Hex_" + hexCoord.q + "_" + hexCoord.r;
	}
}
