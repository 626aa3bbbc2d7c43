/*
 * Builds and serves the catalog of downloadable robot packs as a persistent singleton. Init fills
 * a dictionary keyed by pack id with DLCData records that carry the type, platform id, localized
 * title and the robot ids in each pack. Every lookup method reads that dictionary, so Init must
 * have run first. GetPlatformID and GetName look up by pack id, while GetDLCData works in reverse,
 * from a robot id to the pack that contains it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DLCDatabase : PersistentMonoSingleton<DLCDatabase>
{
    #region Constants

	public static string InsaneRobots_RobotPack_1 = "InsaneRobots_RobotPack_1";
	public static string InsaneRobots_RobotPack_2 = "InsaneRobots_RobotPack_2";
	public static string InsaneRobots_RobotPack_3 = "InsaneRobots_RobotPack_3";
	public static string InsaneRobots_RobotPack_4 = "InsaneRobots_RobotPack_4";
	public static string InsaneRobots_RobotPack_5 = "InsaneRobots_RobotPack_5";
    public static string InsaneRobots_RobotPack_6 = "InsaneRobots_RobotPack_6";
	/// <summary>
	/// CreateDLCDictionary adds no entry for the unlock-all id, so GetPlatformID and GetName return
	/// null for it.
	/// </summary>
	public static string InsaneRobots_UnlockAll = "InsaneRobots_UnlockAll";

	public static string InsaneRobots_RobotPack_1_PlatformID = "DLC_PLATFORM_ID_1";
    public static string InsaneRobots_RobotPack_2_PlatformID = "DLC_PLATFORM_ID_2";
    public static string InsaneRobots_RobotPack_3_PlatformID = "DLC_PLATFORM_ID_3";
    public static string InsaneRobots_RobotPack_4_PlatformID = "DLC_PLATFORM_ID_4";
	public static string InsaneRobots_RobotPack_5_PlatformID = "DLC_PLATFORM_ID_5";
    public static string InsaneRobots_RobotPack_6_PlatformID = "DLC_PLATFORM_ID_6";
	public static string InsaneRobots_UnlockAll_PlatformID = "InsaneRobots_UnlockAll";

    public static bool CanOpenDLCInStore = true;

    #endregion

    /// <summary>
    /// Null until Init runs, and each lookup below dereferences it.
    /// </summary>
    public Dictionary<string, DLCData> dlc;

    #region MonoSingleton Methods

    public override void Init()
    {
        CreateDLCDictionary();
    }

    #endregion

    #region Creation

    private void CreateDLCDictionary()
    {
        // A fresh dictionary is built on each call, so running this again replaces the catalog
        // instead of hitting duplicate keys in Add.
        dlc = new Dictionary<string, DLCData>();

		// Titles are read from the localization table when Init runs, so they stay in whatever
		// language was active at that moment.
		string unlockAllTitle = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_dlc_unlock_all");

        // The pack title text carries a #value placeholder that is replaced by the pack number; a
        // text of the form "Pack #value" becomes "Pack 3" for pack 3. If the text lacks the
        // placeholder, all six titles are identical.
        string packTitle = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_dlc_robot_pack");
		string pack1Title = packTitle;
		string pack2Title = packTitle;
		string pack3Title = packTitle;
		string pack4Title = packTitle;
		string pack5Title = packTitle;
		string pack6Title = packTitle;

		pack1Title = pack1Title.Replace("#value", "1");
		pack2Title = pack2Title.Replace("#value", "2");
		pack3Title = pack3Title.Replace("#value", "3");
		pack4Title = pack4Title.Replace("#value", "4");
		pack5Title = pack5Title.Replace("#value", "5");
        pack6Title = pack6Title.Replace("#value", "6");

		DLCData packData1 = new DLCData(InsaneRobots_RobotPack_1, DLCType.ROBOT_PACK, InsaneRobots_RobotPack_1_PlatformID, pack1Title, CharacterId.DLC1_CharacterIdList);
		DLCData packData2 = new DLCData(InsaneRobots_RobotPack_2, DLCType.ROBOT_PACK, InsaneRobots_RobotPack_2_PlatformID, pack2Title, CharacterId.DLC2_CharacterIdList);
		DLCData packData3 = new DLCData(InsaneRobots_RobotPack_3, DLCType.ROBOT_PACK, InsaneRobots_RobotPack_3_PlatformID, pack3Title, CharacterId.DLC3_CharacterIdList);
		DLCData packData4 = new DLCData(InsaneRobots_RobotPack_4, DLCType.ROBOT_PACK, InsaneRobots_RobotPack_4_PlatformID, pack4Title, CharacterId.DLC4_CharacterIdList);
        DLCData packData5 = new DLCData(InsaneRobots_RobotPack_5, DLCType.ROBOT_PACK, InsaneRobots_RobotPack_5_PlatformID, pack5Title, CharacterId.DLC5_CharacterIdList);
        DLCData packData6 = new DLCData(InsaneRobots_RobotPack_6, DLCType.ROBOT_PACK, InsaneRobots_RobotPack_6_PlatformID, pack6Title, CharacterId.DLC6_CharacterIdList);

		dlc.Add(InsaneRobots_RobotPack_1, packData1);
		dlc.Add(InsaneRobots_RobotPack_2, packData2);
		dlc.Add(InsaneRobots_RobotPack_3, packData3);
		dlc.Add(InsaneRobots_RobotPack_4, packData4);
        dlc.Add(InsaneRobots_RobotPack_5, packData5);
        dlc.Add(InsaneRobots_RobotPack_6, packData6);
    }

    #endregion

    #region Retrievals

    /// <summary>
    /// Returns null for an id that is not a pack key. A null id throws from ContainsKey.
    /// </summary>
    public string GetPlatformID(string id)
    {
        if (dlc.ContainsKey(id))
        {
            return dlc[id].platformID;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same contract as GetPlatformID, returning the localized title built in CreateDLCDictionary.
    /// </summary>
    public string GetName(string id)
    {
        if (dlc.ContainsKey(id))
        {
            return dlc[id].name;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Scans every pack's content ids in turn and returns the first pack that lists robotID, or
    /// null if none does. The dictionary's enumeration order decides which pack is returned when
    /// more than one lists the robot.
    /// </summary>
    public DLCData GetDLCData(string robotID)
    {
        foreach (DLCData data in dlc.Values)
        {
            List<string> bots = data.contentIDs;

            for (int i = 0; i < bots.Count; i++)
            {
                if (bots[i] == robotID)
                {
                    return data;
                }
            }
        }

        return null;
    }

    #endregion
}
