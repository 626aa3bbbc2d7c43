/*
 * Caches path-finding work for one robot so repeated queries during a planning pass are not
 * recomputed. CanMoveToList asks the controller for the reachable hexes on first access and keeps
 * that list. RetrieveCanWalkToHexCost keys each start/end pair by a coordinate string and stores
 * the path and cost from PathFind on the first request for that pair. Nothing here clears either
 * cache, so results reflect the board as it was when each entry was first computed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIMoveState {
	private Dictionary<string, CanMoveToHexCostData> canMoveToHexCostDataDictionary;
	private List<HexData> _canMoveToList;

	public List<HexData> CanMoveToList {
		get {
			// Lazy: the controller is only queried the first time the property is read.
			if (_canMoveToList == null) {
				_canMoveToList = robotController.RetrieveCanMoveToHexList();
			}
			return _canMoveToList;
		}
	}

	private RMRobotController robotController;
	public AIMoveState(RMRobotController robotController) {
		this.robotController = robotController;
		canMoveToHexCostDataDictionary = new Dictionary<string, CanMoveToHexCostData>();
	}

	public CanMoveToHexCostData RetrieveCanWalkToHexCost(HexData startHexData, HexData endHexData) {
		var id = CanMoveToHexCostData.RetrieveId(startHexData, endHexData);
		// Only a miss runs the path search; a hit returns the stored object, so callers share the
		// same path list instance.
		if (!canMoveToHexCostDataDictionary.ContainsKey(id)) {
			double cost = 999;
			var canMoveToHexCostData = new CanMoveToHexCostData();
			canMoveToHexCostData.startHexData = startHexData;
			canMoveToHexCostData.endHexData = endHexData;
			canMoveToHexCostData.path = PathFind.PathFind.FindPathHexDataCanWalkTo(startHexData, endHexData, robotController, robotController.RetrieveRobotHexCostByMapAndHazard, out cost);
			canMoveToHexCostData.cost = cost;
			canMoveToHexCostDataDictionary.Add(id, canMoveToHexCostData);
		}
		return canMoveToHexCostDataDictionary[id];
	}
}

public class CanMoveToHexCostData {
	public HexData startHexData;
	public HexData endHexData;
	public double cost;
	public List<HexData> path;

	/// <summary>
	/// Ordered pair, so A→B and B→A are cached separately; start r=1,q=2 to end r=3,q=4 gives
	/// "1_2_3_4".
	/// </summary>
	public static string RetrieveId(HexData startHexData, HexData endHexData) {
		return startHexData.hexCoord.r + "_" + startHexData.hexCoord.q + "_" + endHexData.hexCoord.r + "_" + endHexData.hexCoord.q;
	}
}
