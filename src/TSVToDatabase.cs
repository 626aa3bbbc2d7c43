/*
 * Maps each trimmed, non-empty id in a header row to its column index, so ["id", " ", "hp"] gives
 * id→0 and hp→2.
 */
using System.Collections.Generic;

public class TSVToDatabase
{
    public static Dictionary<string, int> RetrieveDatabaseIdList(string[] idValueList)
    {
        Dictionary<string, int> returnDatabaseList = new Dictionary<string, int>();

        for (int i = 0; i < idValueList.Length; i++)
        {
            string value = idValueList[i].Trim();
            if (value != null && value != string.Empty)
            {
                // A duplicate id makes Add throw.
                returnDatabaseList.Add(value, i);
            }
        }

        return returnDatabaseList;
    }
}
