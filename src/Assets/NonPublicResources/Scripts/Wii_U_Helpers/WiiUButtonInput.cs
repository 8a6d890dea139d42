using UnityEngine;


/// <summary>
/// Provides a minimalist set of methods to capture input from the WiiUGamePad.
/// </summary>
public class WiiUButtonInput {
	
	/// <summary>
	/// The GamePad is fetched again on every call, so each query reads its current state.
	/// </summary>
	public static bool GetButton( WiiUGamePadButton button ) {
		WiiUGamePad gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButton( button );
	}
	
	public static bool GetButtonUp( WiiUGamePadButton button ) {
		WiiUGamePad gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonUp( button );
	}
	
	public static bool GetButtonDown( WiiUGamePadButton button ) {
		WiiUGamePad gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown( button );
	}
}
