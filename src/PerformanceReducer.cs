/*
 * Creating the instance makes the given number of empty GameObjects and then queues each one for
 * destruction, keeping no reference to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerformanceReducer
{
	public PerformanceReducer(int numGameObjects)
	{
		List<GameObject> list = new List<GameObject>();

		for (int i = 0; i < numGameObjects; i++)
		{
			list.Add(new GameObject());
		}

		for (int j = 0; j < numGameObjects; j++)
		{
			Object.Destroy(list[j]);
		}
	}
}
