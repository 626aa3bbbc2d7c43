using System;
using System.Collections.Generic;
using System.Linq;

namespace PathFind
{
	/// <summary>
	/// Cheapest path between two hexes of the map (Dijkstra, stopping once the end hex is settled).
	/// Entering a hex costs costFunc(hex); the start hex costs nothing. The path lists the hexes to
	/// step on in walking order, from the first step to end: start itself is not in it, so a path
	/// from a hex to itself is empty. When end cannot be reached the path is empty and the cost is
	/// infinite, so callers test path.Count.
	/// </summary>
	public static class PathFind
	{
		/// <summary>
		/// Walks empty hexes at the robot's map cost (terrain, or the move augment that replaces it).
		/// </summary>
		public static List<HexData> FindPathHexData(HexData start, HexData end, RMRobotController robotController, out double cost)
		{
			return FindPathHexData(start, end, robotController.RetrieveRobotHexCostByMap, out cost);
		}

		public static List<HexData> FindPathHexData(HexData start, HexData end, Func<HexData, int> costFunc, out double cost)
		{
			return FindPathHexData(start, end, costFunc, node => node.EmptyNeighbours, out cost);
		}

		/// <summary>
		/// As FindPathHexData, through the empty hexes the robot can walk on only.
		/// </summary>
		public static List<HexData> FindPathHexDataCanWalkTo(HexData start, HexData end, RMRobotController robotController, out double cost)
		{
			return FindPathHexDataCanWalkTo(start, end, robotController, robotController.RetrieveRobotHexCostByMap, out cost);
		}

		public static List<HexData> FindPathHexDataCanWalkTo(HexData start, HexData end, RMRobotController robotController, Func<HexData, int> costFunc, out double cost)
		{
			return FindPathHexData(start, end, costFunc, node => node.EmptyNeighbours.Where(hex => robotController.CanWalkOnHex(hex)), out cost);
		}

		public static List<HexData> FindPathHexData(HexData start, HexData end, Func<HexData, int> costFunc, Func<HexData, IEnumerable<HexData>> neighboursFunc, out double cost)
		{
			var costSoFar = new Dictionary<HexData, double>();
			var cameFrom = new Dictionary<HexData, HexData>();
			// Ordered by cost, then by insertion, so equal costs are settled first come first served.
			var open = new SortedSet<Tuple<double, int, HexData>>();
			int order = 0;

			costSoFar[start] = 0;
			open.Add(Tuple.Create(0.0, order++, start));
			while (open.Count > 0)
			{
				var current = open.Min;
				open.Remove(current);
				HexData hex = current.Item3;
				// A hex queued again at a lower cost leaves its older entry behind; skip it.
				if (current.Item1 > costSoFar[hex])
				{
					continue;
				}
				if (hex == end)
				{
					break;
				}
				foreach (HexData next in neighboursFunc(hex))
				{
					double nextCost = current.Item1 + costFunc(next);
					double knownCost;
					if (!costSoFar.TryGetValue(next, out knownCost) || nextCost < knownCost)
					{
						costSoFar[next] = nextCost;
						cameFrom[next] = hex;
						open.Add(Tuple.Create(nextCost, order++, next));
					}
				}
			}

			var path = new List<HexData>();
			if (!costSoFar.TryGetValue(end, out cost))
			{
				cost = double.PositiveInfinity;
				return path;
			}
			for (HexData hex = end; hex != start; hex = cameFrom[hex])
			{
				path.Add(hex);
			}
			path.Reverse();
			return path;
		}
	}
}
