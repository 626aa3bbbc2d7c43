/*
 * Lays out a maze-like set of hex values: hexes start at 5, and rooms and corridors set theirs to
 * 1. Create runs four steps in a fixed order. CreateRoomList carves small rooms at random spaced
 * centers, and CreateCorridorList floods each remaining 5-hex with no 1-neighbour into corridor
 * regions. ConnectRegionList carves single 5-hexes lying between two regions and merges those
 * regions until one remains or the hexes run out, and PopulateHexList splits the 1s into 1, 2 or
 * 3. Each carved hex records its region, and availableHexDataList holds the hexes not carved yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapMazeHexGenerator
{

    const int RoomRadius = 1;
    const int MinRoomDistance = 4;

    RMGridModel grid;
    List<AxCoord> coordList;
    Dictionary<string, RandomMapHexData> hexDataList = new Dictionary<string, RandomMapHexData>();
    /// <summary>
    /// Hexes still free to become room centers; ChangeRandomHexValue removes each carved hex.
    /// </summary>
    List<RandomMapHexData> availableHexDataList = new List<RandomMapHexData>();
    List<RoomData> roomList;
    List<CorridorData> corridorList;
    /// <summary>
    /// Rooms and corridors not yet joined; MergeRegion drops each region that is absorbed into
    /// another.
    /// </summary>
    List<IRegion> regionList;

    public Dictionary<string, RandomMapHexData> Create(RMGridModel grid, List<AxCoord> coordList)
    {
        this.grid = grid;
        this.coordList = coordList;

        roomList = new List<RoomData>();
        corridorList = new List<CorridorData>();
        regionList = new List<IRegion>();

        foreach (var coord in coordList)
        {
            RandomMapHexData hexData = new RandomMapHexData(coord, 5);
            hexDataList.Add(MapShapeGenerator.CreateHexId(coord), hexData);
            availableHexDataList.Add(hexData);
        }

        // Order matters: IsCorridor looks for 1-hexes, so rooms must exist first, and connecting
        // needs both rooms and corridors in regionList.
        CreateRoomList();
        CreateCorridorList();
        ConnectRegionList();
        PopulateHexList();

        return hexDataList;
    }

    void PopulateHexList()
    {
        foreach (var tempItem in hexDataList)
        {
            if (tempItem.Value.value == 1)
            {
                // Each 1-hex becomes 1 for a roll up to 0.4, 2 up to 0.8 and 3 above, so a roll of
                // 0.5 gives 2.
                var i = UnityEngine.Random.Range(0f, 1f);
                if (i <= 0.4f)
                {
                    tempItem.Value.value = 1;
                }
                else if (i <= 0.8f)
                {
                    tempItem.Value.value = 2;
                }
                else
                {
                    tempItem.Value.value = 3;
                }
            }
        }
    }

    void CreateRoomList()
    {
        // Fifty attempts, not fifty rooms: a center closer than MinRoomDistance to an earlier room
        // is dropped.
        for (var i = 0; i < 50; i++)
        {
            var center = RetrieveRandomCoord();
            if (!Overlaps(center))
            {
                var roomData = CreateRoom(center);
                roomList.Add(roomData);
                regionList.Add(roomData);
            }
        }
    }

    void CreateCorridorList()
    {
        foreach (var coord in coordList)
        {
            // After a corridor is carved its neighbours touch a 1, so later coordinates next to it
            // fail IsCorridor; when the loop ends, every hex still at 5 borders a 1.
            if (IsCorridor(coord))
            {
                RandomMapHexData firstCorridorHexData = RetrieveHexData(coord);
                CorridorData corridorData = new CorridorData();
                AddHexDataToCorridor(corridorData, firstCorridorHexData);
                corridorList.Add(corridorData);
                regionList.Add(corridorData);

                // The whole group is gathered while every member is still 5 and only then carved;
                // carving during the flood would stop it after one step.
                foreach (var hexData in corridorData.coordList)
                {
                    ChangeRandomHexValue(corridorData, hexData, 1);
                }
            }
        }
    }

    void ConnectRegionList()
    {
        foreach (var coord in coordList)
        {
            // Stops once all rooms and corridors have been merged into one region.
            if (regionList.Count == 1)
            {
                break;
            }
            RandomMapHexData centerHexData = RetrieveHexData(coord);
            if (centerHexData.value == 5)
            {
                RandomMapHexData neighbourRoomHexData = null;
                List<AxCoord> neighbourCoordList = RetrieveNeighbours(coord);
                foreach (var neighbourCoord in neighbourCoordList)
                {
                    RandomMapHexData tempHexData = RetrieveHexData(neighbourCoord);
                    // Only 1-hexes whose region is still listed count, so a hex still pointing at
                    // a region merged away is ignored.
                    if (regionList.Contains(tempHexData.region) && tempHexData.value == 1)
                    {
                        if (neighbourRoomHexData == null)
                        {
                            neighbourRoomHexData = tempHexData;
                        }
                        else if (neighbourRoomHexData.region != tempHexData.region)
                        {
                            // The 5-hex between two different regions is carved into the first and
                            // becomes the link, then the second region's hexes are moved into the
                            // first.
                            ChangeRandomHexValue(neighbourRoomHexData.region, centerHexData, 1);
                            MergeRegion(neighbourRoomHexData.region, tempHexData.region);
                            break;
                        }
                    }
                }
            }
        }
    }

    public bool Overlaps(AxCoord center)
    {
        foreach (var room in roomList)
        {
            var distance = HexMath.AxDistance(center.V2, room.center.V2);

            // Example: centers 3 apart are rejected and 4 apart accepted; with radius-1 rooms the
            // edges are then at least 2 apart, leaving a hex between them.
            if (distance < MinRoomDistance)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Depth-first flood fill by recursion; the Contains check on the growing list stops revisits,
    /// and IsCorridor limits it to 5-hexes with no 1-neighbour.
    /// </summary>
    public void AddHexDataToCorridor(CorridorData corridor, RandomMapHexData hexData)
    {
        corridor.coordList.Add(hexData);
        List<AxCoord> neighbours = RetrieveNeighbours(hexData.hexCoord);
        foreach (var item in neighbours)
        {
            RandomMapHexData tempHexData = RetrieveHexData(item);
            if (!corridor.coordList.Contains(tempHexData) && IsCorridor(item))
            {
                AddHexDataToCorridor(corridor, tempHexData);
            }
        }
    }

    RoomData CreateRoom(AxCoord center)
    {
        var roomData = new RoomData(center, RoomRadius);

        RandomMapHexData centerHexData = RetrieveHexData(center);
        ChangeRandomHexValue(roomData, centerHexData, 1);

        for (var i = 0; i <= roomData.radius; i++)
        {
            var ring = HexMath.CubeRing(HexMath.AxToCube(center.V2), i);
            for (var j = 0; j < ring.Count; j++)
            {
                var coord = HexMath.CubeToAx(ring[j]);
                var axCoord = new AxCoord(coord);

                // Ring hexes off the map are skipped, so rooms at the border are smaller.
                if (IsCoordInMap(axCoord))
                {
                    var hexData = RetrieveHexData(axCoord);
                    roomData.coordList.Add(hexData);
                    ChangeRandomHexValue(roomData, hexData, 1);
                }
            }
        }
        return roomData;
    }

    void MergeRegion(IRegion region1, IRegion region2)
    {
        foreach (var hexData in region2.coordList)
        {
            hexData.region = region1;
            region1.coordList.Add(hexData);
        }
        regionList.Remove(region2);
    }


    void ChangeRandomHexValue(IRegion region, RandomMapHexData hexData, int value)
    {
        // Only in-map hexes change; removing them from availableHexDataList keeps carved hexes
        // from being drawn as room centers.
        if (IsCoordInMap(hexData.hexCoord))
        {
            hexData.value = value;
            hexData.region = region;
            availableHexDataList.Remove(hexData);
        }
    }

    /// <summary>
    /// Returns null for a coordinate off the map; the callers here pass coordinates from the map or
    /// from RetrieveNeighbours, which keeps only in-map hexes.
    /// </summary>
    RandomMapHexData RetrieveHexData(AxCoord axCoord)
    {
        var hexId = MapShapeGenerator.CreateHexId(axCoord);
        if (hexDataList.ContainsKey(hexId))
        {
            return hexDataList[hexId];
        }
        else
        {
            return null;
        }
    }

    bool IsCoordInMap(AxCoord axCoord)
    {
        var hexId = MapShapeGenerator.CreateHexId(axCoord);
        return hexDataList.ContainsKey(hexId);
    }

    public AxCoord RetrieveRandomCoord()
    {
        var index = Random.Range(0, availableHexDataList.Count);
        var hexData = availableHexDataList[index];
        var axCoord = hexData.hexCoord;

        return axCoord;
    }

    public List<AxCoord> RetrieveNeighbours(AxCoord coord)
    {
        var neighbours = new List<AxCoord>();
        // Radius 1 around coord, minus coord itself and clipped to the map, leaves up to six
        // neighbours.
        var ring = HexMath.AxRadius(coord.V2, 1);
        for (var i = 0; i < ring.Count; i++)
        {
            if (coord != ring[i])
            {
                if (IsCoordInMap(ring[i]))
                {
                    neighbours.Add(ring[i]);
                }
            }
        }
        return neighbours;
    }

    bool IsCorridor(AxCoord coord)
    {
        RandomMapHexData centerHexData = RetrieveHexData(coord);
        // A hex qualifies only if it is still 5 and none of its in-map neighbours is 1.
        if (centerHexData.value != 5)
        {
            return false;
        }

        var neighbours = RetrieveNeighbours(coord);
        foreach (var item in neighbours)
        {
            var tempHexData = RetrieveHexData(item);
            if (tempHexData.value == 1)
            {
                return false;
            }
        }

        return true;
    }
}

public class RoomData : IRegion
{
    public List<RandomMapHexData> coordList { get; set; }
    public AxCoord center;
    public int radius;
    public RoomData(AxCoord center, int radius)
    {
        this.center = center;
        this.radius = radius;
        coordList = new List<RandomMapHexData>();
    }
}

public class CorridorData : IRegion
{
    public List<RandomMapHexData> coordList { get; set; }
    public CorridorData()
    {
        coordList = new List<RandomMapHexData>();
    }
}
