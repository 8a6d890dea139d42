/*
 * When the player enters, eases Time.timeScale from 1 toward timeScaleOnEnter over timeToTimeScale
 * real seconds and leaves it there.
 */
using UnityEngine;

public class TimescaleOnEnterRegion : PlayerSensitiveRegion
{
	public float timeScaleOnEnter = 1.0f;
	public float timeToTimeScale = 1.0f;

	bool isFading = false;
	float fadeTime = 0.0f;
	float lastRealTime = 0.0f;
			
	override public void Update()
	{
		base.Update();
		
		if ( lastRealTime == 0.0f )
		{
			lastRealTime = Time.realtimeSinceStartup;
		}
		
		// Real time is used because Time.deltaTime shrinks with the timescale being changed.
		float dt = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		if ( isFading )
		{			
			fadeTime += dt;
			
			float t = fadeTime / timeToTimeScale;
			
			if ( t > 1.0f )
			{
				t = 1.0f;
				isFading = false;
			}
			
			// Ease-out: halfway through, t=0.5 becomes 0.75, so a target of 0.2 gives a timeScale
			// of 0.4.
			t = 1.0f-t;
			t *= t;
			t = 1.0f-t;
			
			Time.timeScale = Mathf.Lerp(1.0f,timeScaleOnEnter,t);
		}
	}
	
	override public void OnPlayerEnter( SideScrollingRunnerPlayerAI enteringPlayerAIComp )
	{
		base.OnPlayerEnter( enteringPlayerAIComp );
		
		if ( enteringPlayerAIComp != null )
		{
			isFading = true;
			fadeTime = 0.0f;
		}
	}
}
