/*
 * Models the acid cloud hazard. Its damage, radius, move distance and chase probability come from
 * the map's cloud rank, and it keeps the list of hexes it covers. The constructor picks a start
 * hex away from players. Each move through UpdateHexCoord clears the underAcidCloud flag on the
 * previously covered hexes and then flags the hexes within radius of the new centre, and Remove
 * clears the flags without setting new ones.
 */
using System.Collections.Generic;

public class RMGridCloudModel
{
    public readonly int damage;
    public readonly int radius;
    public readonly int moveDistance;
    public readonly float chaseProb;

    public Game game { get; private set; }
    public RMGridModel gridModel { get; private set; }

    public AxCoord currentHexCoord { get; private set; }
    public List<HexData> hexDataList { get; private set; }

    public RMGridCloudModel(Game game, RMGridModel gridModel)
    {
        this.game = game;
        this.gridModel = gridModel;

        damage = HazardRankManager.RetrieveCloudDamageByRank(gridModel.mapProperties.hazardRankData.cloudRank);
        radius = HazardRankManager.RetrieveCloudRadiusByRank(gridModel.mapProperties.hazardRankData.cloudRank);
        moveDistance = HazardRankManager.RetrieveCloudMoveDistanceByRank(gridModel.mapProperties.hazardRankData.cloudRank);
        chaseProb = HazardRankManager.RetrieveCloudChaseProbByRank(gridModel.mapProperties.hazardRankData.cloudRank);

        // This local copy shadows the hexDataList property; tried hexes are removed from the copy,
        // and the grid is left untouched.
        var hexDataList = new List<HexData>(gridModel.hexList.Values);
        var userList = game.NonAIUserList;

        // Draws candidate hexes at random without replacement until one is acceptable. The loop
        // ends when the copy is empty; if every hex was rejected, the cloud starts on any hex.
        while (hexDataList.Count > 0)
        {
            var randomIndex = UnityEngine.Random.Range(0, hexDataList.Count);
            var hexData = hexDataList[randomIndex];
            hexDataList.Remove(hexData);

            // Tracks the minimum distance to any non-AI robot. With no non-AI users it stays 0,
            // which fails the distance test, so every hex is rejected and the fallback below picks
            // the start.
            var closestDistance = 0;
            for (var i = 0; i < userList.Count; i++)
            {
                var user = userList[i];

                var distance = HexMath.AxDistance(user.Robot.mapHexCoord.V2, hexData.hexCoord.V2);
                if (i == 0 || distance < closestDistance)
                {
                    closestDistance = distance;
                }
            }

            // A start hex is rejected when its energy exceeds 10 or a non-AI robot is within 5
            // hexes, so the cloud avoids appearing on top of a player whenever another hex qualifies.
            if (hexData.Energy > 10 ||
                closestDistance <= 5)
            {
                continue;
            }

            // The property list must exist before UpdateHexCoord, because UpdateHexList clears and
            // refills it.
            this.hexDataList = new List<HexData>();
            UpdateHexCoord(hexData.hexCoord);
            break;
        }

        // The list is still null only when the loop rejected every hex.
        if (this.hexDataList == null)
        {
            var allHexList = new List<HexData>(gridModel.hexList.Values);
            this.hexDataList = new List<HexData>();
            UpdateHexCoord(allHexList[UnityEngine.Random.Range(0, allHexList.Count)].hexCoord);
        }
    }

    public void UpdateHexCoord(AxCoord coord)
    {
        currentHexCoord = coord;

        UpdateHexList();
    }

    public void Remove()
    {
        RemoveHexListUnderCloud();
    }

    private void RemoveHexListUnderCloud()
    {
        for (var i = 0; i < hexDataList.Count; i++)
        {
            var hexData = hexDataList[i];
            hexData.SetUnderAcidCloud(false);
        }
    }

    /// <summary>
    /// Old flags are cleared before new ones are set, so a hex in both the old and the new area
    /// ends up flagged true. Coordinates outside the grid are skipped.
    /// </summary>
    private void UpdateHexList()
    {
        RemoveHexListUnderCloud();

        hexDataList.Clear();

        var coordList = HexMath.AxRadius(currentHexCoord.V2, radius);
        for (var i = 0; i < coordList.Count; i++)
        {
            var coord = coordList[i];
            if (!gridModel.isCoordOnBounds(coord))
            {
                continue;
            }

            var hexData = gridModel.RetrieveHexData(coord);
            hexData.SetUnderAcidCloud(true);

            hexDataList.Add(hexData);
        }
    }
}
