/*
 * Drives the shrinking ring: the hexes the grid reports as its edge are marked in danger together
 * with a countdown. CheckIsReady refreshes those marks and counts down on each call. ContractRing
 * deletes the current edge hexes from the grid, tells listeners, and marks the new edge.
 */
using System.Collections.Generic;

public class RMGridRingModel
{
    readonly int initialNumTurns;
    readonly int numTurns;

    private RMGridModel gridModel;
    private List<HexData> hexDataList;

    public int turnCountdown;

    public RMGridRingModel(RMGridModel gridModel)
    {
        this.gridModel = gridModel;
        hexDataList = new List<HexData>();

        initialNumTurns = HazardRankManager.RetrieveRingInitialNumTurnsByRank(gridModel.mapProperties.hazardRankData.ringRank);
        numTurns = HazardRankManager.RetrieveRingNumTurnsByRank(gridModel.mapProperties.hazardRankData.ringRank);
        turnCountdown = initialNumTurns;

        UpdateHexList();
    }

    /// <summary>
    /// With an initial count of 3, calls return false while the countdown goes from 3 down to 0.
    /// The fourth call sees 0, returns true and reloads numTurns.
    /// </summary>
    public bool CheckIsReady()
    {
        UpdateHexList();

        if (turnCountdown <= 0)
        {
            turnCountdown = numTurns;
            return true;
        }

        --turnCountdown;
        return false;
    }

    /// <summary>
    /// The order matters: the edge hexes are removed and neighbour lists rebuilt first, then
    /// listeners hear of the contraction, then the new edge is fetched and marked.
    /// </summary>
    public void ContractRing()
    {
        RemoveCurrentHexList();
        gridModel.DispatchOnRingContracted();
        UpdateHexList();
    }

    public void UpdateHexList()
    {
        hexDataList = gridModel.RetrieveHexDataListInEdge();

        // When the ring cannot be contracted, the hexes receive 999 instead of the real countdown.
        var turnsRemaining = CanBeContracted() ? turnCountdown : 999;
        foreach(var hexData in hexDataList)
        {
            hexData.SetInDanger(true, turnsRemaining);
        }
    }

    private void RemoveCurrentHexList()
    {
        foreach(var hexData in hexDataList)
        {
            gridModel.RemoveHex(hexData);
        }

        hexDataList.Clear();

        gridModel.UpdateNeighbourList();
    }

    /// <summary>
    /// Returns false as soon as any edge hex has more than two neighbours already in danger, and
    /// true for an empty edge list.
    /// </summary>
    public bool CanBeContracted()
    {
        for (var i = 0; i < hexDataList.Count; i++)
        {
            var numDangerNeighbours = 0;

            var hexData = hexDataList[i];
            foreach (var neighbourData in hexData.Neighbours)
            {
                if (neighbourData.inDanger)
                {
                    numDangerNeighbours++;
                }
            }

            if (numDangerNeighbours > 2)
            {
                return false;
            }
        }

        return true;
    }
}
