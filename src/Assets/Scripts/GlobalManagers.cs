/*
 * Forwards game-wide events to each manager singleton in a fixed order. For events that change
 * progress, it then calls WiiUSaver.SaveToWiiU, so the save comes after all the managers'
 * PlayerPrefs writes.
 */
using UnityEngine;

public class GlobalManagers : MonoBehaviour 
{
	static GlobalManagers singleton = null;
	static public GlobalManagers Singleton { get { return singleton; } }

	void Awake()
	{
		singleton = this;
	}

	public void OnApplicationPause(bool isPausing) 
	{
		// Unity passes false when the application resumes, and only resuming is forwarded.
		if(!isPausing)
		{
			ReturnedFromSuspend();
		}
	}

	public void TutorialCompleted()
	{
		GameStateManager.Singleton.TutorialCompleted();
		HazardManager.Singleton.TutorialCompleted();
		
		Debug.Log ("Saved tutorial completed!");
		WiiUSaver.SaveToWiiU();
	}

	public void ReturnedFromSuspend()
	{
		GUIManager.Singleton.ReturnedFromSuspend();
		
		SocialManager.Singleton.ReturnedFromSuspend();
	}

	public void PlayerDivedIntoFirehouse()
	{
		GUIManager.Singleton.PlayerDivedIntoFirehouse();
		HazardManager.Singleton.PlayerDivedIntoFirehouse();
		GameStateManager.Singleton.PlayerDivedIntoFirehouse();
		ScoreManager.Singleton.PlayerDivedIntoFirehouse();
		ZoneListManager.Singleton.PlayerDivedIntoFirehouse();
		MusicManager.Singleton.PlayerDivedIntoFirehouse();
		MetricsManager.Singleton.EndOfLevelEvent();
		
		Debug.Log ("Saved player finished level!");
		WiiUSaver.SaveToWiiU();
	}

	public void PlayerDying()
	{
		// GameStateManager goes first, so lives and the continue flag are already updated when the
		// other managers are called.
		GameStateManager.Singleton.PlayerDying();
		GUIManager.Singleton.PlayerDying();
		HazardManager.Singleton.PlayerDying();
		MissionManager.Singleton.PlayerDying();
		MusicManager.Singleton.PlayerDying();
		ScoreManager.Singleton.PlayerDying();
		
	}
	
	public void PlayerDied()
	{
		ScoreManager.Singleton.PlayerDied();
		// GameStateManager runs before HazardManager, which reads PlayerContinuedAfterDeath to
		// decide whether to reset the hazard level.
		GameStateManager.Singleton.PlayerDied();
		HazardManager.Singleton.PlayerDied();
		ZoneListManager.Singleton.PlayerDied();
		
		Debug.Log ("Saved player died!");
		WiiUSaver.SaveToWiiU();
	}

	public void ResetPlayerProgress()
	{
		GameStateManager.Singleton.ResetPlayerProgress();
		HazardManager.Singleton.ResetPlayerProgress();
		MissionManager.Singleton.ResetPlayerProgress();
		ScoreManager.Singleton.ResetPlayerProgress();
		
		Debug.Log ("Saved progress reset!");
		WiiUSaver.SaveToWiiU();
	}
}
