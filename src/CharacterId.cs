/*
 * Defines the string IDs for every robot and its "_verN" variants, and groups them into the lists
 * used for roster, unlock and DLC checks. CharacterManager indexes some of these lists by position
 * and walks the friend-unlock pair in step, so the order of entries matters as much as their
 * contents. Static initializers run top to bottom, so the ID strings are set before the lists
 * below copy them; moving a list above a string it names would store null in that slot.
 */
using System.Collections.Generic;

public class CharacterId
{
	public static string Balfazar = "balfazar";

	public static string Balfazar_V1 = "balfazar_ver1";

	public static string Balfazar_V2 = "balfazar_ver2";

	public static string Balfazar_V3 = "balfazar_ver3";

	public static string Balfazar_V4 = "balfazar_ver4";

	public static string Bobo = "bobo";

	public static string Bobo_V1 = "bobo_ver1";

	public static string Bobo_V2 = "bobo_ver2";

	public static string Bobo_V3 = "bobo_ver3";

	public static string Bobo_V4 = "bobo_ver4";

	public static string Castor = "castor";

	public static string Castor_V1 = "castor_ver1";

	public static string Castor_V2 = "castor_ver2";

	public static string Castor_V3 = "castor_ver3";

	public static string Castor_V4 = "castor_ver4";

	public static string Eastwood = "eastwood";

	public static string Eastwood_V1 = "eastwood_ver1";

	public static string Eastwood_V2 = "eastwood_ver2";

	public static string Eastwood_V3 = "eastwood_ver3";

	public static string Eastwood_V4 = "eastwood_ver4";

	public static string Franklin = "franklin";

	public static string Franklin_V1 = "franklin_ver1";

	public static string Franklin_V2 = "franklin_ver2";

	public static string Franklin_V3 = "franklin_ver3";

	public static string Franklin_V4 = "franklin_ver4";

	public static string Kittyy = "kittyy";

	public static string Kittyy_V1 = "kittyy_ver1";

	public static string Kittyy_V2 = "kittyy_ver2";

	public static string Kittyy_V3 = "kittyy_ver3";

	public static string Kittyy_V4 = "kittyy_ver4";

	public static string Mackenzie = "mackenzie";

	public static string Mackenzie_V1 = "mackenzie_ver1";

	public static string Mackenzie_V2 = "mackenzie_ver2";

	public static string Mackenzie_V3 = "mackenzie_ver3";

	public static string Mackenzie_V4 = "mackenzie_ver4";

	public static string Monty = "monty";

	public static string Monty_V1 = "monty_ver1";

	public static string Monty_V2 = "monty_ver2";

	public static string Monty_V3 = "monty_ver3";

	public static string Monty_V4 = "monty_ver4";

	public static string EliteSentry = "eliteSentry";

	public static string EliteSentry_V1 = "eliteSentry_ver1";

	public static string EliteSentry_V2 = "eliteSentry_ver2";

	public static string EliteSentry_V3 = "eliteSentry_ver3";

	public static string Sentry = "sentry";

	public static string Kernel = "kernel";

	public static string Spark = "spark";

	/// <summary>
	/// The eight base robots. RetrieveRandomCharacter picks from this list, its count of 8 feeds
	/// the offset in VariantIDByIndex, and every entry must be owned for
	/// CheckHasUnlockedAllNonDLCRobots to pass.
	/// </summary>
	public static List<string> mode1PCharacterIdList = new List<string>
	{
		Franklin,
		Kittyy,
		Monty,
		Balfazar,
		Bobo,
		Mackenzie,
		Eastwood,
		Castor
	};

	public static List<string> unlockOnTournamentsComplete = new List<string> { Kernel };

	public static List<string> unlockOnQBsComplete = new List<string> { Sentry };

	/// <summary>
	/// Parallel to unlockOnPlayWithFriendCounts by position: EliteSentry unlocks at 1 friend, _ver1
	/// at 3, _ver2 at 5 and _ver3 at 7. Both lists must keep the same length and order, because the
	/// friend lookups index one list with the position found in the other.
	/// </summary>
	public static List<string> unlockOnPlayWithFriends = new List<string>
	{
		EliteSentry,
		EliteSentry_V1,
		EliteSentry_V2,
		EliteSentry_V3
	};

	public static List<int> unlockOnPlayWithFriendCounts = new List<int>
	{
		1,
		3,
		5,
		7
	};

	/// <summary>
	/// 46 entries in fixed blocks: bases at 0-7, Kernel at 8, Sentry at 9, the DLC1 to DLC6 groups
	/// of four at 10-33, EliteSentry and its variants at 34-37, and the eight _ver4 IDs at 38-45.
	/// Inserting or reordering entries shifts what every VariantIDByIndex argument resolves to.
	/// </summary>
	public static List<string> mode2PCharacterIdList = new List<string>
	{
		Franklin,
		Kittyy,
		Monty,
		Balfazar,
		Bobo,
		Mackenzie,
		Eastwood,
		Castor,
		Kernel,
		Sentry,
		Franklin_V1,
		Kittyy_V1,
		Monty_V1,
		Balfazar_V3,
		Eastwood_V2,
		Kittyy_V2,
		Franklin_V3,
		Castor_V2,
		Balfazar_V1,
		Bobo_V1,
		Castor_V3,
		Mackenzie_V2,
		Castor_V1,
		Bobo_V3,
		Kittyy_V3,
		Monty_V2,
		Monty_V3,
		Bobo_V2,
		Mackenzie_V1,
		Eastwood_V1,
		Eastwood_V3,
		Franklin_V2,
		Mackenzie_V3,
		Balfazar_V2,
		EliteSentry,
		EliteSentry_V1,
		EliteSentry_V2,
		EliteSentry_V3,
		Franklin_V4,
		Kittyy_V4,
		Monty_V4,
		Balfazar_V4,
		Bobo_V4,
		Mackenzie_V4,
		Eastwood_V4,
		Castor_V4
	};

	public static List<string> online2PRankUnlockedCharacterIdList = new List<string>
	{
		Franklin_V4,
		Kittyy_V4,
		Monty_V4,
		Balfazar_V4,
		Bobo_V4,
		Mackenzie_V4,
		Eastwood_V4,
		Castor_V4
	};

	public static List<string> DLC1_CharacterIdList = new List<string>
	{
		Franklin_V1,
		Kittyy_V1,
		Monty_V1,
		Balfazar_V3
	};

	public static List<string> DLC2_CharacterIdList = new List<string>
	{
		Eastwood_V2,
		Kittyy_V2,
		Franklin_V3,
		Castor_V2
	};

	public static List<string> DLC3_CharacterIdList = new List<string>
	{
		Balfazar_V1,
		Bobo_V1,
		Castor_V3,
		Mackenzie_V2
	};

	public static List<string> DLC4_CharacterIdList = new List<string>
	{
		Castor_V1,
		Bobo_V3,
		Kittyy_V3,
		Monty_V2
	};

	public static List<string> DLC5_CharacterIdList = new List<string>
	{
		Monty_V3,
		Bobo_V2,
		Mackenzie_V1,
		Eastwood_V1
	};

	public static List<string> DLC6_CharacterIdList = new List<string>
	{
		Eastwood_V3,
		Franklin_V2,
		Mackenzie_V3,
		Balfazar_V2
	};

	/// <summary>
	/// The six DLC groups in order; isDLC scans all of them.
	/// </summary>
	public static List<List<string>> DLC = new List<List<string>> { DLC1_CharacterIdList, DLC2_CharacterIdList, DLC3_CharacterIdList, DLC4_CharacterIdList, DLC5_CharacterIdList, DLC6_CharacterIdList };

	/// <summary>
	/// Returns true only on an exact, case-sensitive match in one of the DLC groups, so base IDs,
	/// Kernel, Sentry, the EliteSentry entries and all _ver4 IDs return false.
	/// </summary>
	public static bool isDLC(string robotID)
	{
		for (int i = 0; i < DLC.Count; i++)
		{
			List<string> list = DLC[i];
			if (list.Contains(robotID))
			{
				return true;
			}
		}
		return false;
	}
}
