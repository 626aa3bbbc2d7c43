using System.Collections.Generic;

namespace PathFind
{
	/// <summary>
	/// A node of a graph that the path search can walk: it lists the nodes next to it.
	/// </summary>
	public interface IHasNeighbours<N>
	{
		IEnumerable<N> Neighbours { get; }
	}
}
