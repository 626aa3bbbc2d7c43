/*
 * Holds the storm's radius, damage and per-turn chance from the map's storm rank, along with a
 * centre coordinate picked at construction. SetReady fills coordList with every coordinate within
 * radius of the centre, or empties it. Unlike the cloud, these coordinates are not checked against
 * grid bounds, and no hex flags are set here.
 */
using System.Collections.Generic;

public class RMGridStormModel
{
    public readonly int radius;
    public readonly int damage;
    public readonly float turnProb;
    
    public AxCoord currentHexCoord;
	
	public RMGridModel gridModel { get; private set;}
    public bool isReady { get; private set; }
    public List<AxCoord> coordList { get; private set; }

    public RMGridStormModel(RMGridModel gridModel)
    {
        this.gridModel = gridModel;

        radius = HazardRankManager.RetrieveStormRadiusByRank(gridModel.mapProperties.hazardRankData.stormRank);
        damage = HazardRankManager.RetrieveStormDamageByRank(gridModel.mapProperties.hazardRankData.stormRank);
        turnProb = HazardRankManager.RetrieveStormTurnProbabilityByRank(gridModel.mapProperties.hazardRankData.stormRank);

        isReady = false;
        coordList = new List<AxCoord>();

        currentHexCoord = RetrieveRandomHexCoord();
    }

	public void SetReady(bool isReady)
    {
        this.isReady = isReady;
        if (isReady)
        {
            // The area comes from currentHexCoord at the time of this call, and a centre changed
            // later is not reflected until SetReady(true) runs again.
            coordList = HexMath.AxRadius(currentHexCoord.V2, radius);
        }
        else
        {
            coordList.Clear();
        }
    }

    public AxCoord RetrieveRandomHexCoord()
    {
		return gridModel.RetrieveRandomCoord(10);
    }
}
