/*
 * Describes a multiplayer mode's rules: the win rule, starting life, number of battles, whether
 * augments are used and how many per battle, and the turn time. It also maps each MPModeId string
 * to its preset. Each preset property creates a new instance every time it is read, so editing one
 * result's public fields does not affect later reads.
 */
using UnityEngine;

public class MPModeOption 
{
	public MPModeOption(string id, MultiplayerWinRule winRule, int life, int numBattles,  bool useAugments, int numAugmentsPerBattle, float turnTime)
	{
		this.id = id;
		this.winRule = winRule;
		this.life = life;
		this.numBattles = numBattles;
		this.useAugments = useAugments;
		this.numAugmentsPerBattle = numAugmentsPerBattle;
		this.turnTime = turnTime;
	}
	public string id;
	public MultiplayerWinRule winRule;
	public int life;
	public int numBattles;
	public bool useAugments;
	public int numAugmentsPerBattle;
	public float turnTime;

	/// <summary>
	/// An id matching no case, including null, falls through to BestOfThree, so this method never
	/// returns null.
	/// </summary>
	public static MPModeOption RetrieveModeOptionByModeId(string modeId)
	{
		switch(modeId)
		{
		case MPModeId.BestOfThree:
			return BestOfThree;
		case MPModeId.BestOfFive:
			return BestOfFive;
		case MPModeId.BareBones:
			return BareBones;
		case MPModeId.CashBonanza:
			return CashBonanza;
		case MPModeId.FastNFurious:
			return FastNFurious;
		case MPModeId.AllForOne:
			return AllForOne;
		}

		// shouldn't get here...
		return BestOfThree;
	}

	public static MPModeOption BestOfThree
	{
		get
		{
			return new MPModeOption(MPModeId.BestOfThree, MultiplayerWinRule.Battles, 10, 1, true, 2, 60.0f);
		}
	}

	public static MPModeOption BestOfFive
	{
		get
		{
			return new MPModeOption(MPModeId.BestOfFive, MultiplayerWinRule.Battles, 10, 3, true, 1, 60.0f);
		}
	}

	public static MPModeOption BareBones
	{
		get
		{
			// BareBones is the only preset that turns augments off, and it pairs that with 0
			// augments per battle.
			return new MPModeOption(MPModeId.BareBones, MultiplayerWinRule.Money, 15, 2, false, 0, 60.0f);
		}
	}

	public static MPModeOption CashBonanza
	{
		get
		{
			return new MPModeOption(MPModeId.CashBonanza, MultiplayerWinRule.Money, 10, 2, true, 1, 60.0f);
		}
	}

	public static MPModeOption FastNFurious
	{
		get
		{
			// FastNFurious is the only preset with a turnTime of 30 instead of 60, and it has the
			// lowest life, 5.
			return new MPModeOption(MPModeId.FastNFurious, MultiplayerWinRule.Money, 5, 3, true, 1, 30.0f);
		}
	}

	public static MPModeOption AllForOne
	{
		get
		{
			return new MPModeOption(MPModeId.AllForOne, MultiplayerWinRule.Battles, 25, 1, true, 3, 60.0f);
		}
	}
}
