/*
 * Adds the configured amount of progress toward one mission goal type each time Smashed is called.
 */
using UnityEngine;

public class MissionGoalWhenSmashed : MonoBehaviour 
{
	public MissionManager.GoalType goalType;
	public int goalAmount = 1;

	public void Smashed()
	{
		MissionManager.Singleton.AddProgressTowardGoal(goalType, goalAmount);
	}
}
