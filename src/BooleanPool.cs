/*
 * Hands out one of two bool values in shuffled batches: CreatePool fills a list with item1 and
 * item2 in counts set by ratio, Next draws and removes a random entry, and an empty list is
 * refilled on the next draw, so every full batch keeps the ratio exactly.
 */
using System.Collections.Generic;
using UnityEngine;

public class BooleanPool
{
	private List<bool> itemList;
	private bool item1;
	private bool item2;
	private float ratio;

	public BooleanPool(bool item1, bool item2, float ratio)
	{
		this.item1 = item1;
		this.item2 = item2;
		this.ratio = ratio;

		CreatePool();
	}

	public bool Next()
	{
		if (itemList.Count == 0)
			CreatePool();
		
		var randomIndex = Random.Range(0, itemList.Count);

		var nextBool = itemList[randomIndex];
		itemList.RemoveAt(randomIndex);

		return nextBool;
	}

	public bool PoolIsEmpty()
	{
		return itemList.Count <= 0;
	}

	private void CreatePool()
	{
		itemList = new List<bool>();

		int numberOfItem1;
		int numberOfItem2;

		// Check if the number is a fraction (1.5) or simple multiplier (2.0)
		if (ratio != Mathf.Floor(ratio))
		{
			var fractionValue = new Fraction(ratio);

			numberOfItem1 = Mathf.FloorToInt(fractionValue.Numerator);
			numberOfItem2 = Mathf.FloorToInt(fractionValue.Denominator);
			Debug.Log("Setting up Boolean pool with ratio " + numberOfItem1 + " to " + numberOfItem2 + ".");
		}
		else
		{
			// A whole ratio such as 3.0 gives three item1 entries to one item2.
			numberOfItem1 = Mathf.FloorToInt(ratio);
			numberOfItem2 = 1;
		}

		for (var i = 0; i < numberOfItem1; i++)
			itemList.Add(item1);

		for (var i = 0; i < numberOfItem2; i++)
			itemList.Add(item2);
	}
}
