/*
 * Builds fresh card objects from card types, boost ids and mod types, and holds the static lists
 * of special boost ids, special boost card types and action card ids. Get maps an RBCardType to a
 * new card, logging an error and returning null for types it doesn't handle.
 * RetrieveCardByCardTypeAndFuel builds through Get and then fills a fuel action card's fuel slot.
 * The boost and uber mod Retrieve helpers fall back to a standard boost or an uber hack instead of
 * returning null. Random picks use UnityEngine.Random, so they draw from Unity's shared random
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBCardFactory : MonoBehaviour {

	static Dictionary<string, int> md;

	public static RBCard Get(RBCardType cardType)
	{
		// Stays null if no branch below matches, which triggers the error log before returning.
		RBCard card = null;
		// Fuel cell types 1 to 5 become plain fuel cards of that value.
		if (cardType == RBCardType.FuelCell1)
		{
			card = GetFuelCardByFuelValue(1);
		}
		else if (cardType == RBCardType.FuelCell2)
		{
			card = GetFuelCardByFuelValue(2);
		}
		else if (cardType == RBCardType.FuelCell3)
		{
			card = GetFuelCardByFuelValue(3);
		}
		else if (cardType == RBCardType.FuelCell4)
		{
			card = GetFuelCardByFuelValue(4);
		}
		else if (cardType == RBCardType.FuelCell5)
		{
			card = GetFuelCardByFuelValue(5);
		}

		// This is a separate if chain, and a fuel cell type matches none of its branches, so a
		// fuel card built above is kept.
		if (cardType == RBCardType.UpgradeEither)
		{
			card = new RBUpgradeEitherCard();
		}
		else if (cardType == RBCardType.UpgradeAttack)
		{
			card = new RBUpgradeAttackCard();
		}
		else if (cardType == RBCardType.UpgradeDefence)
		{
			card = new RBUpgradeDefenceCard();
		}
		else if (cardType == RBCardType.Hack)
		{
			card = new RBHackCard();
		}
		else if (cardType == RBCardType.Glitch)
		{
			card = new RBGlitchCard();
		}
		else if (cardType == RBCardType.Swap)
		{
			card = new RBSwapCard();
		}
		else if (cardType == RBCardType.Lock)
		{
			card = new RBLockCard();
		}
		else if (cardType == RBCardType.UberHack)
		{
			card = new RBUberHackCard();
		}
		else if (cardType == RBCardType.UberGlitch)
		{
			card = new RBUberGlitchCard();
		}
		else if (cardType == RBCardType.UberSwap)
		{
			card = new RBUberSwapCard();
		}
		else if (cardType == RBCardType.UberLock)
		{
			card = new RBUberLockCard();
		}
		else if (cardType == RBCardType.BoobyTrapBoost)
		{
			card = new RBBoobyTrapBoostCard();
		}
		else if (cardType == RBCardType.BoostKiller)
		{
			card = new RBBoostKillerCard();
		}
		else if (cardType == RBCardType.BoostX2)
		{
			card = new RBBoostX2Card();
		}
		else if (cardType == RBCardType.DeflectorBoost)
		{
			card = new RBDeflectorBoostCard();
		}
		else if (cardType == RBCardType.DiversionBoost)
		{
			card = new RBDiversionBoostCard();
		}
		else if (cardType == RBCardType.InverterBoost)
		{
			card = new RBInverterBoostCard();
		}
		else if (cardType == RBCardType.RewireBoost)
		{
			card = new RBRewireBoostCard();
		}
		else if (cardType == RBCardType.StandardBoost)
		{
			card = new RBStandardBoostCard();
		}
		else if (cardType == RBCardType.Cash)
		{
			card = new RBCashCard();
		}
		else if (cardType == RBCardType.Energy)
		{
			card = new RBEnergyCard();
		}
		else if (cardType == RBCardType.Damage)
		{
			card = new RBDamageCard();
		}

		// Any type not tested above is logged and returned as null, so callers of Get must handle
		// null.
		if (card == null) Debug.LogError("Factory did not build card for card type " + cardType);

		return card;
	}

	/// <summary>
	/// Holds the same seven boosts, in the same order, as SpecialBoostCardTypeList;
	/// RetrieveRandomSpecialBoostList draws from a copy of it.
	/// </summary>
	public static List<string> specialBoostIdList = new List<string>()
	{
		SpecialBoostId.BoobyTrapBoost,
		SpecialBoostId.BoostKiller,
		SpecialBoostId.DiversionBoost,
		SpecialBoostId.BoostX2,
		SpecialBoostId.DeflectorBoost,
		SpecialBoostId.InverterBoost,
		SpecialBoostId.RewireBoost
	};

	public static List<RBCardType> SpecialBoostCardTypeList = new List<RBCardType>()
	{
		RBCardType.BoobyTrapBoost,
		RBCardType.BoostKiller,
		RBCardType.DiversionBoost,
		RBCardType.BoostX2,
		RBCardType.DeflectorBoost,
		RBCardType.InverterBoost,
		RBCardType.RewireBoost
	};

	public static RBCard RetrieveStandardBoostCard()
	{
		return new RBStandardBoostCard();
	}

	public static RBFuelCard GetFuelCardByFuelValue(int fuelValue)
	{
		return new RBFuelCard(fuelValue);
	}

	public static RBCard RetrieveRandomSpecialBoostCard(List<RBCardType> boostList)
	{
		// An empty list yields a standard boost rather than failing.
		if (boostList.Count > 0)
		{
			// Random.Range with int bounds excludes the maximum, so for a list of 3 the index is
			// 0, 1 or 2, each equally likely. A non-special type in the list ends as a standard
			// boost through RetrieveSpecialBoostCard's logged fallback.
			int randomBoostIndex = Random.Range(0, boostList.Count);
			return RetrieveSpecialBoostCard(boostList[randomBoostIndex]);
		}
		
		return new RBStandardBoostCard();
	}
	
	public static RBCard RetrieveUberModByModType(RBModType modType)
	{
		if (modType == RBModType.Hack)
		{
			return new RBUberHackCard();
		}
		else if (modType == RBModType.Glitch)
		{
			return new RBUberGlitchCard();
		}
		else if (modType == RBModType.Swap)
		{
			return new RBUberSwapCard();
		}
		else if (modType == RBModType.Lock)
		{
			return new RBUberLockCard();
		}
		
		// Any mod type other than the four above falls back to an uber hack card.
		return new RBUberHackCard();
	}
	
	/// <summary>
	/// Maps a basic mod card type to its mod type; uber cards and every other card type fall
	/// through to Hack.
	/// </summary>
	public static RBModType RetrieveUberModTypeCardType(RBCardType cardType)
	{
		if (cardType == RBCardType.Hack)
		{
			return RBModType.Hack;
		}
		else if (cardType == RBCardType.Glitch)
		{
			return RBModType.Glitch;
		}
		else if (cardType == RBCardType.Swap)
		{
			return RBModType.Swap;
		}
		else if (cardType == RBCardType.Lock)
		{
			return RBModType.Lock;
		}
		
		return RBModType.Hack;
	}

	public static RBCard RetrieveSpecialBoostCard(RBCardType cardType)
	{
		if (cardType == RBCardType.BoobyTrapBoost)
		{
			return new RBBoobyTrapBoostCard();
		}
		else if (cardType == RBCardType.BoostKiller)
		{
			return new RBBoostKillerCard();
		}
		else if (cardType == RBCardType.BoostX2)
		{
			return new RBBoostX2Card();
		}
		else if (cardType == RBCardType.DeflectorBoost)
		{
			return new RBDeflectorBoostCard();
		}
		else if (cardType == RBCardType.DiversionBoost)
		{
			return new RBDiversionBoostCard();
		}
		else if (cardType == RBCardType.InverterBoost)
		{
			return new RBInverterBoostCard();
		}
		else if (cardType == RBCardType.RewireBoost)
		{
			return new RBRewireBoostCard();
		}
		
		// Reached only for types that aren't special boosts; the error is logged, but callers
		// still get a usable standard boost.
		Debug.LogError("COULDN'T FIND SPECIAL BOOST CARD: " + cardType);
		return new RBStandardBoostCard();
	}

	public static RBCardType ParseBoostIdToCardType(string boostId)
	{
		if (boostId == SpecialBoostId.BoobyTrapBoost)
		{
			return RBCardType.BoobyTrapBoost;
		}
		else if (boostId == SpecialBoostId.BoostKiller)
		{
			return RBCardType.BoostKiller;
		}
		else if (boostId == SpecialBoostId.DiversionBoost)
		{
			return RBCardType.DiversionBoost;
		}
		else if (boostId == SpecialBoostId.BoostX2)
		{
			return RBCardType.BoostX2;
		}
		else if (boostId == SpecialBoostId.DeflectorBoost)
		{
			return RBCardType.DeflectorBoost;
		}
		else if (boostId == SpecialBoostId.InverterBoost)
		{
			return RBCardType.InverterBoost;
		}
		else if (boostId == SpecialBoostId.RewireBoost)
		{
			return RBCardType.RewireBoost;
		}

		// An unknown id is logged and then mapped to BoobyTrapBoost.
		Debug.LogError("CAN'T FIND CARD WITH ID: " + boostId);
		return RBCardType.BoobyTrapBoost;
	}
	
	/// <summary>
	/// Compares only the modType fields, and throws a NullReferenceException if either card is
	/// null.
	/// </summary>
	public static bool IsSameMod(IModCard modCard1, IModCard modCard2)
	{
		return modCard1.modType == modCard2.modType;
	}
	
	public static List<string> RetrieveRandomSpecialBoostList(int count)
	{
		List<string> retrievedSpecialBoostIdList = new List<string>();
		// Works on a copy so that removing picks never changes the static list.
		List<string> availableIdList = new List<string>(specialBoostIdList);
		
		for (int i = 0; i < count; i++)
		{
			// Each pick is removed, so the ids are distinct: with count 2, the first draw takes
			// one of 7 ids and the second one of the remaining 6. count must not exceed
			// SpecialBoostCount, because once the copy is empty the index lookup throws.
			int randomIndex = Random.Range(0, availableIdList.Count);
			retrievedSpecialBoostIdList.Add(availableIdList[randomIndex]);
			availableIdList.RemoveAt(randomIndex);
		}
		
		return retrievedSpecialBoostIdList;
	}
	
	public static List<string> RetrieveSpecialBoostList()
	{
		// Returns a copy, so callers may change it without touching specialBoostIdList.
		return new List<string>(specialBoostIdList);
	}
	
	public static int SpecialBoostCount => specialBoostIdList.Count;
	
	/// <summary>
	/// Ids checked by IsNewCard; the boost entries match the SpecialBoostId constants.
	/// </summary>
	public static List<string> actionCardIdList = new List<string>()
	{
		"hack",
		"glitch",
		"swap",
		"lock",
		"uberhack",
		"uberglitch",
		"uberswap",
		"uberlock",
		"upgradeEither",
		"standardBoost",
		"cash",
		"energy",
		"damage",
		"boobyTrapBoost",
		"boostKiller",
		"diversionBoost",
		"boostX2",
		"deflectorBoost",
		"inverterBoost",
		"rewireBoost"
	};
	
	public static bool IsNewCard(string cardId)
	{
		// A card is new only when its id is in actionCardIdList and the save flag, named from
		// GameSaveDataId.hasShownCard plus an underscore and the id, is not set. Any id outside
		// the list is never new.
		return actionCardIdList.Contains(cardId) && !GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownCard + "_" + cardId);
	}

    public static RBActionCard RetrieveCardByCardTypeAndFuel(RBCardType cardType, int fuelValue)
    {
		// The cast throws InvalidCastException if Get builds a card that isn't an RBActionCard, so
		// callers should pass action card types.
		RBActionCard card = (RBActionCard)Get(cardType);
		
		if (card.IsFuelActionCard())
		{
			RBFuelActionCard fuelActionCard = (RBFuelActionCard)card;
			RBFuelCard fuelCard = new RBFuelCard(fuelValue);
			// Only fuel action cards receive a new fuel card of fuelValue in their slot; other
			// action cards ignore fuelValue.
			fuelActionCard.fuelCardSlot.FillWith(fuelCard);
		}

		return card;
    }
}
