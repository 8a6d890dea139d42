/*
 * Tracks the current hazard level, 1 to numHazardLevels, stored in PlayerPrefs, and exposes
 * per-level tuning values from the arrays below. The level rises by one on each firehouse dive. It
 * returns to 1 after the tutorial, after a death without a continue, or on a progress reset.
 * LastHazardLevel holds the level the player was on at the last dive or death.
 */
using UnityEngine;

public class HazardManager : MonoBehaviour 
{
#region Data
	public const int numHazardLevels = 10;

	public bool testModeEnabled;
	public int testHazardLevel;

	public float[] startSpeeds = new float[numHazardLevels];
	public float[] endSpeeds = new float[numHazardLevels];
	public float[] spawnChanceScalars = new float[numHazardLevels];
	public int[] hazardSpawnTiers = new int[numHazardLevels];
	public float[] levelLengths = new float[numHazardLevels];
	
	private int curHazardLevel;

	static HazardManager singleton = null;
	static public HazardManager Singleton { get { return singleton; } }

	public int CurHazardLevel 
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurHazardLevel"))
			{
				PlayerPrefs.SetInt("CurHazardLevel", 1);
			}
			
			// In test mode every read overwrites the stored level with testHazardLevel.
			if(testModeEnabled)
			{
				PlayerPrefs.SetInt("CurHazardLevel", testHazardLevel);
			}
			
			return PlayerPrefs.GetInt("CurHazardLevel");
		}
		
		protected set
		{	
			curHazardLevel = value;

			PlayerPrefs.SetInt("CurHazardLevel", value);
		}
	}
	
	public int LastHazardLevel 
	{
		get
		{
			if(!PlayerPrefs.HasKey("LastHazardLevel"))
			{
				PlayerPrefs.SetInt("LastHazardLevel", 1);
			}
			
			return PlayerPrefs.GetInt("LastHazardLevel");
		}
		
		protected set
		{	
			PlayerPrefs.SetInt("LastHazardLevel", value);
		}
	}
	
	/// <summary>
	/// Level n reads index n - 1 of each array, so level 1 uses element 0 and level 10 uses element
	/// 9; these read the cached field, not PlayerPrefs.
	/// </summary>
	public float CurStartSpeed { get{ return startSpeeds[curHazardLevel-1]; } }
	public float CurEndSpeed { get{ return endSpeeds[curHazardLevel-1]; } }
	public float CurSpawnChanceScalar { get{ return spawnChanceScalars[curHazardLevel-1]; } }
	public int CurSpawnTier { get{ return hazardSpawnTiers[curHazardLevel-1]; } }
	public float CurLevelLength { get{ return levelLengths[curHazardLevel-1]; } }
	#endregion
	
#region Initialization
	void Awake()
	{
		singleton = this;

		curHazardLevel = CurHazardLevel;
		// A saved level out of range, such as 0 or 11, is reset to 1 through the setter, which
		// updates both the field and PlayerPrefs.
		if(curHazardLevel > numHazardLevels || curHazardLevel < 1)
		{
			MonoBehaviour.print("Error: Saved hazard level outside allowable values - resetting");
			CurHazardLevel = 1;
		}
		
		
	}
	
	public bool IncreaseHazardLevel()
	{ 
		// At numHazardLevels the level stays put and false is returned.
		if(curHazardLevel < numHazardLevels)
		{
			CurHazardLevel = curHazardLevel + 1;
			return true;
		}
		
		return false;
	}

	
	private void ResetHazardLevel()
	{
		CurHazardLevel = 1;
	}
	#endregion Initialization
	
	#region Event Handlers
	public void TutorialCompleted()
	{
		ResetHazardLevel();
	}
	
	public void PlayerDivedIntoFirehouse()
	{
		// The level is recorded before the increase: diving at level 3 stores 3 as the last level
		// and moves to 4.
		LastHazardLevel = curHazardLevel;
		IncreaseHazardLevel();
	}
	
	public void PlayerDying()
	{
		LastHazardLevel = curHazardLevel;
	}

	public void PlayerDied()
	{
		if(!GameStateManager.Singleton.PlayerContinuedAfterDeath)
		{
			ResetHazardLevel();
		}
	}

	public void ResetPlayerProgress()
	{
		ResetHazardLevel();
		LastHazardLevel = curHazardLevel;
	}
	#endregion Event Handlers
	
}
