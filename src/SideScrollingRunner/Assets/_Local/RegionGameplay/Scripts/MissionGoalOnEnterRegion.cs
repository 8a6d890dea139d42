/*
 * Adds mission progress of the configured goal type when the player enters the region.
 */
using UnityEngine;

public class MissionGoalOnEnterRegion : PlayerSensitiveRegion
{
	public MissionManager.GoalType goalType;
	public int goalAmount = 1;
		
	override public void OnPlayerEnter( SideScrollingRunnerPlayerAI enteringPlayerAIComp )
	{
		base.OnPlayerEnter( enteringPlayerAIComp );
		
		if ( enteringPlayerAIComp != null )
		{
			// BeatLevel adds the current hazard level, for example 3, instead of goalAmount.
			if (goalType == MissionManager.GoalType.BeatLevel)
			{
				MissionManager.Singleton.AddProgressTowardGoal(goalType,HazardManager.Singleton.CurHazardLevel);
			}
			else
			{
				MissionManager.Singleton.AddProgressTowardGoal(goalType,goalAmount);
			}		
		}
	}
	
}
