/*
 * Broadcasts configured messages to this object and its children when a player enters or exits the
 * region. Each message goes out at once, or after its own delay, which Update counts down.
 */
using UnityEngine;

public class BroadcastToRegionOnEnterAndExitRegion : PlayerSensitiveRegion
{
	public string messageOnEnter;
	public string messageOnExit;
	public float enterMessageDelay;
	public float exitMessageDelay;
	
	float timeToEnterMessage = 0f;
	float timeToExitMessage = 0f;
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();
		
		float deltaTime = Time.deltaTime;
		// Example: enterMessageDelay 1.5 sets the timer to 1.5, and the frame where it reaches 0
		// broadcasts once. Clamping it to 0 stops any repeat. Re-entering before then restarts the
		// full delay.
		if(timeToEnterMessage > 0f)
		{
			timeToEnterMessage -= deltaTime;
			if(timeToEnterMessage <= 0f)
			{
				timeToEnterMessage = 0f;
				gameObject.BroadcastMessage(messageOnEnter, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if(timeToExitMessage > 0f)
		{
			timeToExitMessage -= deltaTime;
			if(timeToExitMessage <= 0f)
			{
				timeToExitMessage = 0f;
				gameObject.BroadcastMessage(messageOnExit, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public override void OnPlayerEnter(SideScrollingRunnerPlayerAI enteringPlayerAIComp) 
	{ 
		base.OnPlayerEnter(enteringPlayerAIComp);
		if(enteringPlayerAIComp != null)
		{
			// A delay of 0 or less broadcasts in the same call; a null player sends nothing.
			if(enterMessageDelay > 0f)
			{
				timeToEnterMessage = enterMessageDelay;
			}
			else
			{
				gameObject.BroadcastMessage(messageOnEnter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public override void OnPlayerExit(SideScrollingRunnerPlayerAI exitingPlayerAIComp) 
	{ 
		base.OnPlayerExit(exitingPlayerAIComp);
		if(exitingPlayerAIComp != null)
		{
			if(exitMessageDelay > 0f)
			{
				timeToExitMessage = exitMessageDelay;
			}
			else
			{
				gameObject.BroadcastMessage(messageOnExit, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
