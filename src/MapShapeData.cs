/*
 * Holds a generated map's hex coordinates, the subset usable as spawn points, and the id set used
 * to skip duplicates.
 */
using System.Collections.Generic;

public class MapShapeData {
	public List<AxCoord> coordList = new List<AxCoord>();
	public List<AxCoord> spawnCoordList = new List<AxCoord>();
	public HashSet<string> hexIdHash = new HashSet<string>();
	public List<AxCoord> bridgeList = new List<AxCoord>();
}
