/*
 * Plain data record for one crown: its id, type, colour string and the rank at which it unlocks.
 */
using UnityEngine;

public class RankCrown
{
	public string id;
	public RankCrownType type;
	public string colour;
	public int unlockRank;

	public RankCrown(string id, RankCrownType type, string colour, int unlockRank)
	{
		this.id = id;
		this.type = type;
		this.colour = colour;
		this.unlockRank = unlockRank;
	}
}
