/*
 * Shows a label's text, optionally followed by dots that cycle in real time; subclasses set the
 * text and toggle the dots through SetText and SetDotDotDot.
 */
using UnityEngine;

public class TextWindowElementHandler : MonoBehaviour {
	public const float DotDotDotTime = .3f; // Seconds between each added dot
	public const int DotDotDotMax = 3;
	
	// ==============================
	// INSPECTOR-SET VARIABLES

	public UILabel textLabel;
	
	
	// Global variables
	string text = string.Empty;
	
	bool isDotDotDot = false;
	int numDots = 0;
	float timeToNextDot = 0;
	
	float lastRealTime;
	

	// ==============================
	// UNITY FUNCTIONS
	
	void Update() {
		if(lastRealTime == 0) {
			lastRealTime = Time.realtimeSinceStartup;
			}
		
		float timeDiff = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		if(!isDotDotDot) {
			return;
			}
		
		timeToNextDot -= timeDiff;
		if(timeToNextDot <= 0) {
			timeToNextDot = DotDotDotTime;
			// With DotDotDotMax 3 this cycles 0, 1, 2, 3, then 0 dots again, one step every 0.3s.
			numDots = (numDots + 1) % (DotDotDotMax + 1);
			
			ShowText();
			}
	}
	
	
	// =========================
	// INTERNAL FUNCTIONS
	
	void ShowText() {
		textLabel.text = text + (isDotDotDot ? new string('.', numDots) : string.Empty);
	}
	
	
	// =========================
	// EXTERNAL FUNCTIONS

	public void SetText(string newText) {
		text = newText;
		ShowText();
	}
	
	public void SetDotDotDot(bool newVal) {
		isDotDotDot = newVal;
		// Turning dots on or off restarts with no dots and a full interval before the first.
		numDots = 0;
		timeToNextDot = DotDotDotTime;
		ShowText();
	}
}
