/*
 * Measures real frame time, keeps a sliding window of the last 50 per-frame FPS samples, and
 * publishes their mean as AverageFPS. Update turns that average into a hysteresis switch on
 * GameStateManager.PerfSaverMode. Below 20 FPS for 5 s turns it on, and 30 FPS or more for 5 s
 * turns it off. Between 20 and 30 FPS both timers reset and the mode stays as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerformanceManager : MonoBehaviour {
	// Singleton instance
	private static PerformanceManager singleton = null;
	public static PerformanceManager Singleton
	{
		get { return singleton; }
	}
	
	private LinkedList<float>	framerateHistory = new LinkedList<float>();
	private const int			framerateHistorySize = 50;
	
	/// <summary>
	/// Clamping the delta to this caps one sample at about 255 FPS; the max of 1 s floors a sample
	/// at 1 FPS.
	/// </summary>
	private const float			minReportedTimeDelta = 0.003921569f;
	private const float			maxReportedTimeDelta = 1.0f;
	
	private float				averageFPS;
	public float AverageFPS { get { return averageFPS; } }
	
	private float				lastRealTime;
	
	// If performance falls below MinFPS for TimeToChangePerformanceLevel,
	// we automatically enable PerfSaverMode
	private const float MinFPS						= 20.0f;
	private const float GoodFPS						= 30.0f;
	private const float TimeToChangePerformanceLevel= 5.0f;						// Seconds
	
	private float				timeBelowMinFPS;
	private float				timeAboveGoodFPS;
	
	public void Awake()
	{
		singleton = this;
	}
	
	private void Update()
	{
		UpdateFramerate();
		
		// Once a timer passes 5 s it keeps growing, so the mode is written again on every later
		// frame while the condition holds.
		if(AverageFPS < MinFPS)
		{
			timeBelowMinFPS += Time.deltaTime;
			if(timeBelowMinFPS >= TimeToChangePerformanceLevel)
			{
				GameStateManager.Singleton.PerfSaverMode = true;
			}
		}
		else
		{
			timeBelowMinFPS = 0.0f;
		}
		
		if(AverageFPS >= GoodFPS)
		{
			timeAboveGoodFPS += Time.deltaTime;
			if(timeAboveGoodFPS >= TimeToChangePerformanceLevel)
			{
				GameStateManager.Singleton.PerfSaverMode = false;
			}
		}
		else
		{
			timeAboveGoodFPS = 0.0f;
		}
	}
	
	private void UpdateFramerate()
	{
		// The first call sets the clock, gets a zero delta and records nothing.
		if(lastRealTime == 0)
		{
			lastRealTime = Time.realtimeSinceStartup;
		}
		
		float realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		// Do not record these
		if(realDeltaTime <= 0.0f)
		{
			return;
		}
		else if(realDeltaTime < minReportedTimeDelta)
		{
			realDeltaTime = minReportedTimeDelta;
		}
		else if(realDeltaTime > maxReportedTimeDelta)
		{
			realDeltaTime = maxReportedTimeDelta;
		}
		
		// Dropping the oldest and adding one at the front gives a window of 50. On the first
		// recorded frame the list is filled with 50 copies of that sample, so the divisor below is
		// always correct.
		if(framerateHistory.Count > 0)
		{
			framerateHistory.RemoveLast();
		}
		
		while(framerateHistory.Count < framerateHistorySize)
		{
			framerateHistory.AddFirst(1.0f / realDeltaTime);
		}
		
		float total = 0.0f;
		foreach(float fps in framerateHistory)
		{
			total += fps;
		}
		
		averageFPS = total / framerateHistorySize;
	}
}
