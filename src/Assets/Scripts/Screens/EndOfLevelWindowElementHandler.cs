using UnityEngine;

// The end-of-level window: a text window (its text is the description) with a title and the score
public class EndOfLevelWindowElementHandler : TextWindowElementHandler {
	// ==============================
	// INSPECTOR-SET VARIABLES

	public UILabel titleLabel;
	
	// Score displays
	public UILabel hazardBonusLabel;
	public UILabel KEarnedLabel;
	public UILabel GKEarnedLabel;
	
	
	// =========================
	// EXTERNAL FUNCTIONS

	public void SetTitle(string newTitle) {
		titleLabel.text = newTitle;
	}
	
	public void SetDesc(string newDesc) {
		SetText(newDesc);
	}
	
	public void SetDescDotDotDot(bool newVal) {
		SetDotDotDot(newVal);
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
