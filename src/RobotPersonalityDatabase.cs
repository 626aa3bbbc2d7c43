/*
 * Loads per-robot personality weights from a tab-separated table into a static dictionary keyed by
 * robot id. It uses the same header-driven column lookup and frame-spread coroutine as the other
 * tables here. RobotPersonalityData keeps five trait weights and gives a mirrored value for each
 * through InverseValue. CreateDatabase must finish before RetrieveRobotPersonalityData is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class RobotPersonalityData {

    public string robotId;

    public float aggressive;
    public float defensive;
    public float greedy;
    public float cautious;
    public float exploratory;

    public float NotAggressive {
        get {
            return InverseValue(aggressive);
        }
    }

    public float NotDefensive {
        get {
            return InverseValue(defensive);
        }
    }

    public float NotGreedy {
        get {
            return InverseValue(greedy);
        }
    }

    public float NotCautious {
        get {
            return InverseValue(cautious);
        }
    }

    public float NotExploratory {
        get {
            return InverseValue(exploratory);
        }
    }

    /// <summary>
    /// Reflects the value around 1 by returning 2 - value: 0.25 gives 1.75, 1 gives 1, 0 gives 2
    /// and 1.5 gives 0.5. Nothing is clamped, so inputs above 2 give negative results.
    /// </summary>
    float InverseValue(float value) {

        return 1f + (1f - value);

    }
}

public class RobotPersonalityDatabase {

    public class ColumnId {

        public static string RobotId = "RobotId";
        public static string Aggressive = "Aggressive";
        public static string Defensive = "Defensive";
        public static string Greedy = "Greedy";
        public static string Cautious = "Cautious";
        public static string Exploratory = "Exploratory";

    }

    static Dictionary<string, int> robotPersonalityDataColumnIdDictionary;
    static Dictionary<string, RobotPersonalityData> robotPersonalityDataDictionary;

    public RobotPersonalityDatabase() {

    }

    public static IEnumerator CreateDatabase(string fileContent) {

        // Only the first call builds the table; later calls end at once because the dictionary is
        // assigned before parsing begins.
        if (robotPersonalityDataDictionary != null) {
            yield break;
        }

        robotPersonalityDataDictionary = new Dictionary<string, RobotPersonalityData>();

        string[] lines = fileContent.Split(new char[] { '\n' });
        string[] idValueList = lines[0].Split(new char[] { '\t' });
        robotPersonalityDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

        int lineLength = lines.Length;
        for (int i = 1; i < lineLength; i++) {

            // Pauses one frame every third row to spread the parse over several frames.
            if (i % 3 == 0) {
                yield return null;
            }

            string line = lines[i];
            string[] values = line.Split(new char[] { '\t' });
            // A blank first cell means the row is skipped. Trait cells must parse as
            // invariant-culture floats, or the coroutine throws.
            if (values[0].Trim() != string.Empty) {

                RobotPersonalityData robotPersonalityData = new RobotPersonalityData();
                robotPersonalityData.robotId = RetrieveDatabaseValue(ColumnId.RobotId, values);
                robotPersonalityData.aggressive = float.Parse(RetrieveDatabaseValue(ColumnId.Aggressive, values), CultureInfo.InvariantCulture);
                robotPersonalityData.defensive = float.Parse(RetrieveDatabaseValue(ColumnId.Defensive, values), CultureInfo.InvariantCulture);
                robotPersonalityData.greedy = float.Parse(RetrieveDatabaseValue(ColumnId.Greedy, values), CultureInfo.InvariantCulture);
                robotPersonalityData.cautious = float.Parse(RetrieveDatabaseValue(ColumnId.Cautious, values), CultureInfo.InvariantCulture);
                robotPersonalityData.exploratory = float.Parse(RetrieveDatabaseValue(ColumnId.Exploratory, values), CultureInfo.InvariantCulture);

                // A repeated robot id keeps the first row; the later row is logged and discarded.
                if (robotPersonalityDataDictionary.ContainsKey(robotPersonalityData.robotId)) {
                    Debug.LogError("Robot Personality Database doesn't contain Id: " + robotPersonalityData.robotId);

                }
                else {
                    robotPersonalityDataDictionary.Add(robotPersonalityData.robotId, robotPersonalityData);

                }

            }

        }
    }

    /// <summary>
    /// The column position comes from the header map; a missing column or a short row throws.
    /// </summary>
    static string RetrieveDatabaseValue(string columnId, string[] values) {

        int index = robotPersonalityDataColumnIdDictionary[columnId];
        return values[index].Trim();

    }

    /// <summary>
    /// Logs and returns null for an unknown id, so callers must handle null.
    /// </summary>
    public static RobotPersonalityData RetrieveRobotPersonalityData(string robotId) {

        if (robotPersonalityDataDictionary.ContainsKey(robotId)) {

            return robotPersonalityDataDictionary[robotId];

        } else {
            Debug.LogError("RobotPersonality Database doesn't have a robot with the Id: " + robotId);
            return null;
        }

    }

}
