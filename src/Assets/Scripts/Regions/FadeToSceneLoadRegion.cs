/*
 * Loads a scene after the player enters. Entering requests a fade to black that names
 * PostFadeLoadScene, the only method that sets startLoading. Update then steps mode 0, which shows
 * the loading screen and disables the home menu, and mode 1, which fades the screen in. The scene
 * loads at the end of the fade.
 */
using UnityEngine;

public class FadeToSceneLoadRegion : PlayerSensitiveRegion
{
	public string sceneToLoad;
	
	LoadingScreenUI loadingScreenUI;

    bool startLoading = false;
    int mode = 0;

	public override void OnPlayerEnter(SideScrollingRunnerPlayerAI enteringPlayerAIComp) 
	{ 
		base.OnPlayerEnter(enteringPlayerAIComp);
		if(enteringPlayerAIComp != null
		&& sceneToLoad.Length > 0)
		{
			// An empty sceneToLoad skips the fade entirely.
			GUIManager.Singleton.SpawnFadeToBlack(gameObject, "PostFadeLoadScene");
		}
	}
	
	void Start()
	{
		GameObject uiRootObj = GameObject.Find("UIRoot");
		if(!uiRootObj)
		{
			return;
		}
		
		loadingScreenUI = uiRootObj.GetComponent<LoadingScreenUI>();
	}
	
	public override void Update()
	{
		base.Update();
		
		if(startLoading == false)
		{
			return;
		}

        if (mode == 0)
        {
			WiiUCore.homeMenuEnabled = false;
			
			if(loadingScreenUI)
			{
				loadingScreenUI.showLoadingScreen = true;
				loadingScreenUI.loadingScreenFadeValue = 0.0f;
			}
            mode = 1;
        }
        else
        if (mode == 1)
        {
			if(loadingScreenUI)
			{
				// The fade value rises by deltaTime, so reaching 1.0 takes about one second.
				// Moving mode off 1 stops further loads from Update.
				loadingScreenUI.loadingScreenFadeValue += Time.deltaTime;
            	if(loadingScreenUI.loadingScreenFadeValue >= 1.0f)
				{
					loadingScreenUI.loadingScreenFadeValue = 1.0f;
					mode = 5;
					LoadScene();
				}
			}
			else
			{
				// With no LoadingScreenUI, the load is requested on the first mode-1 frame without
				// a fade.
				LoadScene();
			}
		}
	}
	
	public void PostFadeLoadScene()
	{
		startLoading = true;
	}
	
	void LoadScene()
	{
		Application.LoadLevel(sceneToLoad);
	}
}
