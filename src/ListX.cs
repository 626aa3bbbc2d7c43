using System;
using System.Collections.Generic;

/// <summary>
/// List and array helpers. IsNullOrEmpty takes lists and arrays alike and is safe on null.
/// </summary>
public static class ListX
{
	public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
	{
		return collection == null || collection.Count == 0;
	}

	/// <summary>
	/// One element picked at random, each with the same chance.
	/// </summary>
	public static T Random<T>(this List<T> list)
	{
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static T Last<T>(this List<T> list)
	{
		return list[list.Count - 1];
	}

	/// <summary>
	/// Removes the element at index and returns it.
	/// </summary>
	public static T RemoveAtReturn<T>(this List<T> list, int index)
	{
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	/// <summary>
	/// Puts the elements in random order in place (Fisher–Yates).
	/// </summary>
	public static void Shuffle<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T item = list[i];
			list[i] = list[j];
			list[j] = item;
		}
	}

	/// <summary>
	/// 0, 1, … count - 1.
	/// </summary>
	public static List<int> GenerateListOfInts(int count)
	{
		List<int> list = new List<int>(count);
		for (int i = 0; i < count; i++)
		{
			list.Add(i);
		}
		return list;
	}
}
