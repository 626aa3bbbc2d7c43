using UnityEngine;

/// <summary>
/// Log lines that name the object they come from: "[RBPoolDeck] Card Pool is null or empty!".
/// </summary>
public static class DebugX
{
	/// <summary>
	/// With no message it reports the object itself; a null object reads "[null] Object is null.",
	/// as when a scene object could not be found.
	/// </summary>
	public static string LogString(object context, string message = null)
	{
		string name = context == null ? "null" : context.GetType().Name;
		if (message == null)
		{
			message = context == null ? "Object is null." : context.ToString();
		}
		return "[" + name + "] " + message;
	}

	public static void LogError(object context, string message)
	{
		Debug.LogError(LogString(context, message));
	}
}
