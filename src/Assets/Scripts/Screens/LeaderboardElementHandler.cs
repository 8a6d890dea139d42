/*
 * Fills score labels. Final and personal best scores are written as plain numbers by joining them
 * to an empty string. The celebration label shows localized success or fail text chosen by the
 * flag.
 */
using UnityEngine;

public class LeaderboardElementHandler : MonoBehaviour {
	public UILabel finalScoreHeader;
	public UILabel finalScoreLabel;
	public UILabel personalHighScoreHeader;
	public UILabel personalHighScoreLabel;
	public UILabel newHighScoreCelebrationLabel;
	
	public void SetFinalScore(int newScore) {
		finalScoreLabel.text = string.Empty+newScore;
	}
	
	public void SetPersonalHighScore(int newScore) {
		personalHighScoreLabel.text = string.Empty+newScore;
	}
	
	public void SetHighScoreCelebration(bool isCelebration) {
		if(isCelebration) {
			newHighScoreCelebrationLabel.text = Localization.instance.Get("ID_HIGHSCORE_SUCCESS");
		} else {
			newHighScoreCelebrationLabel.text = Localization.instance.Get("ID_HIGHSCORE_FAIL");
		}
	}

}
