/*
 * Builds per-hazard-level zone lists from four parallel inspector arrays and returns random zone
 * scenes, either from all zones or from those allowed at the current hazard level. After the
 * player dies, Update runs a small state machine in mode. It shows the loading screen, fades it in
 * over about a second, and then loads either the current scene again or the initial firehouse
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZoneListManager : MonoBehaviour
{
	public string				initialLoadingScene;
	public string				initialFirehouseScene;
	
	// Singleton instance
	private static ZoneListManager singleton = null;
	public static ZoneListManager Singleton
	{
		get { return singleton; }
	}
	
	/// <summary>
	/// Index i of all four arrays describes one zone, and they must be equally long or Awake
	/// indexes past the end. Hazard levels are 1-based and inclusive.
	/// </summary>
	public string[]				zoneSceneNames = new string[1];
	public string[]				zoneDescNames = new string[1];
	public int[]				zoneMinHazardLevels = new int[1];
	public int[]				zoneMaxHazardLevels = new int[1];

	/// <summary>
	/// One definition is shared by reference across every level list it spans.
	/// </summary>
	private class ZoneDefinition
	{
		public string			sceneName;
		public string			descName;
	}
	
	/// <summary>
	/// Index is hazard level − 1.
	/// </summary>
	private List<ZoneDefinition>[]	zoneDefs = new List<ZoneDefinition>[HazardManager.numHazardLevels];
	
	private LoadingScreenUI			loadingScreen;
	
	private bool					startLoading;
	
	private int						mode;
	
	public void Awake()
	{
		singleton = this;
		
		for(int i = 0; i < HazardManager.numHazardLevels; i++)
		{
			if(zoneDefs[i] == null)
			{
				zoneDefs[i] = new List<ZoneDefinition>();
			}
		}
		
		for(int i = 0; i < zoneSceneNames.Length; i++)
		{
			ZoneDefinition newDef = new ZoneDefinition();
			
			newDef.sceneName = zoneSceneNames[i];
			newDef.descName = zoneDescNames[i];
			
			// Example: min 2 and max 4 adds the zone to zoneDefs[1], [2] and [3]. A level of 0, or
			// one above numHazardLevels, falls outside the array, and min > max adds the zone
			// nowhere.
			for(int j = zoneMinHazardLevels[i]; j <= zoneMaxHazardLevels[i]; j++)
			{
				zoneDefs[j - 1].Add(newDef);
			}
		}
		
		// An object named UIRoot must exist at Awake; if it is missing, Find returns null and
		// GetComponent throws.
		loadingScreen = GameObject.Find("UIRoot").GetComponent<LoadingScreenUI>();
	}
	
	// Public functions
	public string GetRandomZoneScene(ref string zoneDesc)
	{
		// The integer Range excludes its upper bound, so any index from 0 to Length − 1 can come
		// up, regardless of hazard level.
		int		zoneSceneIndex = UnityEngine.Random.Range(0, zoneSceneNames.Length);
		
		zoneDesc = zoneDescNames[zoneSceneIndex];
		return zoneSceneNames[zoneSceneIndex];
	}
	
	public string GetRandomZoneSceneAtHazard(out string zoneDesc, int hazardAdjust = 0)
	{
		// Converts the 1-based level plus the adjustment to a clamped 0-based index. Example:
		// level 3 with +1 gives index 3, which is level 4.
		int zoneHazardLevel = HazardManager.Singleton.CurHazardLevel - 1 + hazardAdjust;
		
		if(zoneHazardLevel >= HazardManager.numHazardLevels)
		{
			zoneHazardLevel = HazardManager.numHazardLevels - 1;
		}
		else if(zoneHazardLevel < 0)
		{
			zoneHazardLevel = 0;
		}
		
		if(zoneDefs[zoneHazardLevel].Count == 0)
		{
			print ("Error: ZoneListManager has no zones defined at hazard level '" + (zoneHazardLevel + 1) + "'");
			
			// Find the first valid zone; start at hazard level - 1
			for(; zoneHazardLevel >= 0; zoneHazardLevel--)
			{
				if(zoneDefs[zoneHazardLevel].Count != 0)
				{
					// We found one, and zoneHazardLevel is its index
					break;
				}
			}
			
			// See if we found one valid hazard level with zones
			if(zoneHazardLevel < 0 || zoneDefs[zoneHazardLevel].Count == 0)
			{
				zoneDesc = null;
				return null;
			}
			
			print ("Warning: ZoneListManager providing zone from hazard level '" + (zoneHazardLevel + 1) + "' instead.");
		}
		
		int zoneSceneIndex = UnityEngine.Random.Range(0, zoneDefs[zoneHazardLevel].Count);
		
		zoneDesc = zoneDefs[zoneHazardLevel][zoneSceneIndex].descName;
		return zoneDefs[zoneHazardLevel][zoneSceneIndex].sceneName;
	}
	
	public string GetDescriptiveNameOfCurrentScene()
	{
		string levelName = Application.loadedLevelName;
		// The first matching scene name wins; otherwise the raw scene name is returned.
		for(int i = 0; i < zoneSceneNames.Length; i++)
		{
			if(zoneSceneNames[i] == levelName)
			{
				return zoneDescNames[i];
			}
		}
		
		print ("Warning: Currently loaded scene has no descriptive name, returning actual scene name '" + levelName + "'");
		return levelName;
	}
	
	public void PlayerDivedIntoFirehouse()
	{
	}
	
	public void PlayerDied()
	{
		// Need to load a new level
		startLoading = true;
	}
	
	private void LoadScene()
	{
		if(GameStateManager.Singleton.PlayerContinuedAfterDeath)
		{
			// After a continue, the current scene is loaded again through the loading scene.
			GameStateManager.Singleton.NextLevel = Application.loadedLevelName;
			Application.LoadLevel("LoadingScene");
		}
		else
		{
			// Otherwise the next level is set to the firehouse and both loads are requested.
			GameStateManager.Singleton.NextLevel = initialFirehouseScene;
			Application.LoadLevel("LoadingScene");
			Application.LoadLevel(initialFirehouseScene);
		}
	}
	
	void Update ()
	{
		if(startLoading && loadingScreen == null)
		{
			// Without a loading screen there is no fade, so the scene is loaded at once.
			Debug.LogError("LoadingScreen is null!");
			LoadScene();
		}
		
		if(!startLoading)
		{
			return;
		}
		
		// Unfade the loading screen; wait before going
		if(mode == 0)
		{
			// Disable the Wii-U home button
			WiiUCore.homeMenuEnabled = false;
			
			if(loadingScreen)
			{
				// The screen starts fully transparent and is faded in by mode 1.
				loadingScreen.showLoadingScreen = true;
				loadingScreen.loadingScreenFadeValue = 0.0f;
			}
			mode = 1;
		}
		else if(mode == 1)
		{
			if(loadingScreen)
			{
				// The fade value rises by deltaTime, so it reaches 1 after about one second.
				loadingScreen.loadingScreenFadeValue += Time.deltaTime;
				if(loadingScreen.loadingScreenFadeValue >= 1.0f)
				{
					loadingScreen.loadingScreenFadeValue = 1.0f;
					
					// Neither branch handles this mode, so Update does nothing more after the
					// load.
					mode = 5;
					LoadScene();
				}
			}
			else
			{
				LoadScene();
			}
		}
	}
}
