/*
 * Asks GUIManager to spawn the pause screen UI when invoked.
 */
using UnityEngine;

public class PauseButtonHandler : MonoBehaviour
{
	public void OpenPauseScreen()
	{
		GUIManager.Singleton.SpawnPauseScreenUI ();
	}
}
