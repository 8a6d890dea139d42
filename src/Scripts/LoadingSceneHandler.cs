using UnityEngine;

// The one script of "LoadingScene": in its first frame, load the level that ZoneListManager.LoadScene
// left in GameStateManager.NextLevel (the load happens at the frame's end, so the scene shows once)
public class LoadingSceneHandler : MonoBehaviour
{
	bool isLoading = false;
	
	void Update()
	{
		if(isLoading)
		{
			return;
		}
		
		isLoading = true;
		Debug.Log("Loading " + GameStateManager.Singleton.NextLevel);
		Application.LoadLevel(GameStateManager.Singleton.NextLevel);
	}
}
