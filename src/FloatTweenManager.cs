/*
 * Runs a set of float tweens together and sums their outputs. AddNewTween and ClearAllTweens set
 * the tweening flag from the list count. Loop advances every tween, drops finished ones and totals
 * the current values and deltas of the rest.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloatTweenManager
{
	public bool tweening;
	public float currentValue;
	public float deltaValue;
	public List<FloatTween> tweens;
	public FloatTweenManager()
	{
		tweens = new List<FloatTween>();
	}
	
	public void ClearAllTweens()
	{
		tweens.Clear();
		ChangeNumTweens();
	}
	
	public void AddNewTween(FloatTween _newTween)
	{
		tweens.Add(_newTween);
		ChangeNumTweens();
	}
	
	public float Loop()
	{
		return Loop(Time.deltaTime);
	}
	
	public float Loop(float _deltaTime)
	{
		// Both totals restart at zero on each call, so an empty or null list returns 0.
		deltaValue = currentValue = 0;
		
		if(tweens == null || tweens.Count == 0)
			return currentValue;
		
		// Walks backwards so that RemoveAt does not shift the indices still to be visited.
		for(int i = tweens.Count - 1; i >= 0; i--)
		{			
			tweens[i].Loop(_deltaTime);
			
			// A tween that finishes during this step is removed and adds nothing; tweens at 2 and
			// 3 where the second just ended give a total of 2.
			if(!tweens[i].tweening)
				tweens.RemoveAt(i);
			else
			{
				currentValue += tweens[i].currentValue;
				deltaValue += tweens[i].deltaValue;
			}
		}
		
		return currentValue;
	}
	
	/// <summary>
	/// Returns the largest currentValue among the tweens, or 0 when none is positive.
	/// </summary>
	public float LongestTween()
	{
		float longestTween = 0;
		
		for(int i = tweens.Count - 1; i >= 0; i--)
		{			
			if(tweens[i].currentValue > longestTween)
			{
				longestTween = tweens[i].currentValue;
			}
		}
		
		return longestTween;
	}
	
	private void ChangeNumTweens()
	{
		if(tweens.Count == 0)
		{
			tweening = false;
		}
		else
		{
			tweening = true;
		}
	}
}
