/*
 * Holds one captured log entry: message, stack trace and Unity log type.
 */
using UnityEngine;

public struct ConsoleLog
{
    public string message;
    public string stackTrace;
    public LogType type;
}
