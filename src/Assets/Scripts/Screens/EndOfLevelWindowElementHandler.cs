using UnityEngine;

public class EndOfLevelWindowElementHandler : MonoBehaviour {
	public const float DotDotDotTime = .3f; // Seconds between each added dot
	public const int DotDotDotMax = 3;
	
	// ==============================
	// INSPECTOR-SET VARIABLES

	public UILabel titleLabel;
	public UILabel descLabel;
	
	// Score displays
	public UILabel hazardBonusLabel;
	public UILabel KEarnedLabel;
	public UILabel GKEarnedLabel;
	
	
	// Global variables
	string desc = string.Empty;
	
	bool isDescDotDotDot = false;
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
		
		if(!isDescDotDotDot) {
			return;
			}
		
		timeToNextDot -= timeDiff;
		if(timeToNextDot <= 0) {
			timeToNextDot = DotDotDotTime;
			numDots = (numDots + 1) % (DotDotDotMax + 1);
			
			ShowDesc();
			}
	}
	
	
	// =========================
	// INTERNAL FUNCTIONS
	
	void ShowDesc() {
		descLabel.text = desc + (isDescDotDotDot ? new string('.', numDots) : string.Empty);
	}
	
	
	// =========================
	// EXTERNAL FUNCTIONS

	public void SetTitle(string newTitle) {
		titleLabel.text = newTitle;
	}
	
	public void SetDesc(string newDesc) {
		desc = newDesc;
		ShowDesc();
	}
	
	public void SetDescDotDotDot(bool newVal) {
		isDescDotDotDot = newVal;
		numDots = 0;
		timeToNextDot = DotDotDotTime;
		ShowDesc();
	}
	
	// The window opens with no score (all 0); the firehouse sets it once counted
	public void SetScore(int hazardBonus, int kEarned, int GKEarned) {
		if(hazardBonus == 0 && kEarned == 0 && GKEarned == 0) {
			hazardBonusLabel.text = string.Empty;
			KEarnedLabel.text = string.Empty;
			GKEarnedLabel.text = string.Empty;
			return;
			}
		
		hazardBonusLabel.text = "x"+hazardBonus;
		KEarnedLabel.text = kEarned+StoreScreenHandler.kSymbol;
		GKEarnedLabel.text = GKEarned+StoreScreenHandler.GKSymbol;
	}
}
