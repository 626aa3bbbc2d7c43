/*
 * Builds a random hex map shape from round islands joined by bridges. CreateMap resets the static
 * island and candidate lists and derives island radii from the map complexity. It then places
 * islands until the map holds 60% of the tournament grid size in hexes, and finally links every
 * pair of islands whose centers are closer than 10 with a line of bridge hexes. Every hex passes
 * through AddCoordToRandomMap, which keeps each hex once and files it as island or bridge.
 * RetrieveRandomCoord and Overlaps read the static state, so they work only after CreateMap has
 * set it up.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapIslandShapeGenerator
{
    /// <summary>
    /// Islands placed so far; Overlaps and the candidate rebuild read it, and CreateBridgeList
    /// pairs its entries.
    /// </summary>
    static List<IslandData> islandList;
    /// <summary>
    /// Candidate centers for the next island; a hex listed several times is more likely to be
    /// drawn.
    /// </summary>
    static List<AxCoord> spawnCoordList;
    static MapIslandConfig mapConfig;

    public static MapShapeData CreateMap(int mapComplexity)
    {
        islandList = new List<IslandData>();
        spawnCoordList = new List<AxCoord>();

        var mapShapeData = new MapShapeData();

        mapConfig = MapIslandConfig.CreateIslandConfigFromMapComplexity(mapComplexity);
        CreateIslandList(mapShapeData);

        CreateBridgeList(mapShapeData);
        return mapShapeData;
    }

    static void CreateIslandList(MapShapeData mapShapeData)
    {
        var coord = AxCoord.zero;
        var initialSpawnCoordList = HexMath.AxRadius(AxCoord.zero.V2, 5);
        spawnCoordList.AddRange(initialSpawnCoordList);

        // Target hex count, e.g. grid size 100 gives floor(60) = 60; it is checked only before
        // each island, so the last island and the later bridges can push the total past it.
        var maxCoordCount = Mathf.FloorToInt(Main.Instance.currentTournament.tournamentData.gridSize*.6f);

        while (mapShapeData.coordList.Count < maxCoordCount)
        {
            AxCoord center;
            // Unity's integer Random.Range excludes the maximum, so with min 1 and max 4 the
            // radius is 1, 2 or 3.
            var randomRadius = Random.Range(mapConfig.islandMinRadius, mapConfig.islandMaxRadius);
            // Redraws centers until one keeps the required gap from every existing island.
            do
            {
                center = RetrieveRandomCoord();
            }
            while (Overlaps(center, randomRadius));

            coord = center;
            var islandData = CreateIsland(mapShapeData, center, randomRadius);

            islandList.Add(islandData);
            // Rebuilds candidates as every hex within radius + 6 of each island center, so the
            // next island lands near the ones already placed.
            spawnCoordList.Clear();
            foreach (var item in islandList)
            {
                var list = HexMath.AxRadius(item.center.V2, item.radius + 6);
                spawnCoordList.AddRange(list);
            }
        }
    }

    static void CreateBridgeList(MapShapeData mapShapeData)
    {
        for (int i = 0; i < islandList.Count; i++)
        {
            for (int j = 0; j < islandList.Count; j++)
            {
                var island = islandList[i];
                var neighbourIsland = islandList[j];
                var distanceBetweenIslands = HexMath.AxDistance(island.center.V2, neighbourIsland.center.V2);
                // Each pair is visited twice, as (i, j) and (j, i); hexes already in the map are
                // skipped, so a bridge hex lying on an island stays an island hex.
                if (island != neighbourIsland && distanceBetweenIslands < 10)
                {
                    var bridgeCoordList = HexMath.RetrieveHexListInLine(island.center, neighbourIsland.center);

                    foreach (var bridgeCoord in bridgeCoordList)
                    {
                        AddCoordToRandomMap(mapShapeData, bridgeCoord, isBridge: true);
                    }
                }
            }
        }
    }

    public static AxCoord RetrieveRandomCoord()
    {
        var index = Random.Range(0, spawnCoordList.Count);
        var axCoord = spawnCoordList[index];

        return axCoord;
    }

    public static bool Overlaps(AxCoord center, int radius)
    {
        foreach (var island in islandList)
        {
            // Centers must be at least both radii plus 3 apart: radii 2 and 3 need a distance of 8
            // or more, so 7 counts as overlapping.
            var minDistance = radius + island.radius + 3;

            var distance = HexMath.AxDistance(center.V2, island.center.V2);
            if (distance < minDistance)
            {
                return true;
            }
        }
        return false;
    }

    static IslandData CreateIsland(MapShapeData mapShapeData, AxCoord center, int radius)
    {
        var islandData = new IslandData(center, radius);

        AddCoordToRandomMap(mapShapeData, center, isBridge: false);
        islandData.coordList.Add(center);

        // Rings 0 up to radius cover the whole hexagon; islandData.coordList keeps every ring
        // entry unchecked, while the map keeps each hex once.
        for (var i = 0; i <= radius; i++)
        {
            var ring = HexMath.CubeRing(HexMath.AxToCube(center.V2), i);
            for (var j = 0; j < ring.Count; j++)
            {
                var coord = HexMath.CubeToAx(ring[j]);
                var axCoord = new AxCoord(coord);

                AddCoordToRandomMap(mapShapeData, axCoord, isBridge: false);
                islandData.coordList.Add(axCoord);
            }
        }
        return islandData;
    }

    static void AddCoordToRandomMap(MapShapeData mapShapeData, AxCoord hexCoord, bool isBridge)
    {
        var hexId = MapShapeGenerator.CreateHexId(hexCoord);
        // The first add of a hex fixes its kind, so island hexes, laid before any bridge, are
        // never relisted as bridges.
        if (!mapShapeData.hexIdHash.Contains(hexId))
        {
            mapShapeData.hexIdHash.Add(hexId);
            mapShapeData.coordList.Add(hexCoord);
            if (isBridge)
            {
                mapShapeData.bridgeList.Add(hexCoord);
            }
            else
            {
                // Non-bridge hexes go to the map's own spawnCoordList, not to the static candidate
                // list of this class.
                mapShapeData.spawnCoordList.Add(hexCoord);
            }
        }
    }
}

public class IslandData
{
    public List<AxCoord> coordList { get; set; }
    public AxCoord center;
    public int radius;
    public IslandData(AxCoord center, int radius)
    {
        this.center = center;
        this.radius = radius;
        coordList = new List<AxCoord>();
    }
}

public class MapIslandConfig
{
    public int islandMinRadius;
    public int islandMaxRadius;

    public static MapIslandConfig CreateIslandConfigFromMapComplexity(int mapComplexity)
    {
        var config = new MapIslandConfig();
        config.islandMinRadius = 1;
        // Example: complexity 1 gives 3 + 0 = 3, complexity 2 gives 4, and complexity 6 gives 6,
        // which the clamp cuts to 4.
        config.islandMaxRadius = 3 + Mathf.FloorToInt(mapComplexity * .5f);
        config.islandMaxRadius = Mathf.Clamp(config.islandMaxRadius, 1, 4);
        return config;
    }
}
