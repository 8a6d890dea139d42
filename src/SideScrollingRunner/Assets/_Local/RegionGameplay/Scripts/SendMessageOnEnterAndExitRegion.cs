/*
 * Sends the configured method names to the player's object when it enters and leaves the region.
 */
using UnityEngine;

public class SendMessageOnEnterAndExitRegion : PlayerSensitiveRegion
{
	public string messageOnEnter;
	public string messageOnExit;
		
	override public void OnPlayerEnter( SideScrollingRunnerPlayerAI enteringPlayerAIComp )
	{
		base.OnPlayerEnter( enteringPlayerAIComp );
		
		if ( enteringPlayerAIComp != null )
		{
			// DontRequireReceiver avoids an error when no component on the player handles the
			// message.
			enteringPlayerAIComp.SendMessage( messageOnEnter, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	override public void OnPlayerExit( SideScrollingRunnerPlayerAI exitingPlayerAIComp )
	{
		base.OnPlayerExit( exitingPlayerAIComp );
		
		if ( exitingPlayerAIComp != null )
		{
			exitingPlayerAIComp.SendMessage( messageOnExit, SendMessageOptions.DontRequireReceiver );
		}
	}
}
