/*
 * Plain data holder describing one DLC entry, with DLCType supplying the string values used for
 * its type field.
 */
using System.Collections.Generic;

public class DLCData
{
    public string id;
    public string type;
    public string platformID;
    public string name;
    /// <summary>
    /// Stays null when the constructor's contentIDs argument is omitted.
    /// </summary>
    public List<string> contentIDs;

    public DLCData(string id, string type, string platformID, string name, List<string> contentIDs = null)
    {
        this.id = id;
        this.type = type;
        this.platformID = platformID;
        this.name = name;
        this.contentIDs = contentIDs;
    }
}

public class DLCType
{
    public static string ROBOT_PACK = "robot_pack";
    public static string UNLOCK_ALL = "unlock_all";
}
