using UnityEngine;

/// <summary>
/// Debug messages for the on-screen log. There is no screen overlay here, so they go to the log.
/// </summary>
public static class OnScreenLog
{
	public static void Add(string message)
	{
		Debug.Log("[OnScreenLog] " + message);
	}
}
