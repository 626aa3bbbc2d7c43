using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Records game events with their parameters. No analytics service is connected, so each event
/// is written to the log: "Analytics event: GainGold {Value: 100, Source: SellAugment}".
/// </summary>
public static class AnalyticsEventManager
{
	/// <summary>
	/// parameters alternate key and value: SendEvent(id, key1, value1, key2, value2).
	/// </summary>
	public static void SendEvent(string eventId, params object[] parameters)
	{
		Dictionary<string, object> parameterDictionary = new Dictionary<string, object>();
		for (int i = 0; i + 1 < parameters.Length; i += 2)
		{
			parameterDictionary[parameters[i].ToString()] = parameters[i + 1];
		}
		SendEvent(eventId, parameterDictionary);
	}

	public static void SendEvent(string eventId, Dictionary<string, object> parameters)
	{
		StringBuilder builder = new StringBuilder("Analytics event: ");
		builder.Append(eventId);
		if (parameters != null && parameters.Count > 0)
		{
			builder.Append(" {");
			bool first = true;
			foreach (KeyValuePair<string, object> parameter in parameters)
			{
				if (!first)
				{
					builder.Append(", ");
				}
				builder.Append(parameter.Key).Append(": ").Append(parameter.Value);
				first = false;
			}
			builder.Append("}");
		}
		Debug.Log(builder.ToString());
	}
}
