/*
 * Keeps a persistent list of timers, advances each one every frame and removes those whose state
 * is Stopped.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TimerManager : PersistentMonoSingleton<TimerManager> 
{	
	public List<Timer> timers;
	public TimerManager()
	{
		timers = new List<Timer>();
	}
	private void Update()
	{		
		// Iterates backwards so that removing a stopped timer does not skip the next one.
		for(int i = timers.Count - 1; i >= 0; i--)
		{
			timers[i].Loop();
			
			if(timers[i].timerState == TimerState.Stopped)
				timers.RemoveAt(i);
		}
	}
	
	public void AddTimer(Timer newTimer)
	{
		// Attaches TimerComplete to the timer's OnComplete event before the timer joins the list.
		newTimer.OnComplete += new Timer.OnCompleteEvent(TimerComplete);
		timers.Add(newTimer);
	}
	
	public void TimerComplete()
	{
	}
}
