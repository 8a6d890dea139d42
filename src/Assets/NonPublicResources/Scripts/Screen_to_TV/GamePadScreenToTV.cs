using UnityEngine;

/// <summary>
/// This sets the TV that the WiiUGamePad is mirroring.
///  
/// Put this somewhere in your scene.  It will set the setting when it updates.
/// </summary>
public class GamePadScreenToTV : MonoBehaviour {
	
	/// <summary>
	/// Assigned every frame, so the GamePad goes back to mirroring TV1 even if other code changes
	/// the source.
	/// </summary>
	void Update() {
		WiiUCore.gamePad1Source = WiiUGamePad1Source.TV1;
	}
	
}
