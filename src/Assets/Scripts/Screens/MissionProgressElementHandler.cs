/*
 * Shows one mission's name, description, reward and a progress bar with a count. SetProgress jumps
 * straight to a value. LerpToProgress and LerpToComplete instead count up over ProgressLerpTime in
 * real time, playing soundPerTick on each step. When the count reaches the total, KittyCelebration
 * is broadcast to the group given to SetIldingKittiesGroup.
 */
using UnityEngine;

public class MissionProgressElementHandler : MonoBehaviour {
	public const float ProgressLerpTime = 1f; // The firehouse removes a completed card after 3s
	
	// ==============================
	// INSPECTOR-SET VARIABLES

	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel rewardLabel;
	
	public UILabel progressLabel;
	public UISlider progressBar;
	
	public AudioClip soundPerTick;
	
	
	// Global variables
	GameObject ildingKittiesGroup;
	
	float lastRealTime;
	
	int curProgress;
	int totalProgress;
	
	int lerpFromProgress;
	int lerpToProgress;
	float timeLerping = -1f; // Below 0 when not lerping
	

	// ==============================
	// UNITY FUNCTIONS
	
	void Update() {
		// Zero only before the first Update, so the first frame measures no elapsed time; real
		// time keeps the count moving even when the time scale is 0.
		if(lastRealTime == 0) {
			lastRealTime = Time.realtimeSinceStartup;
			}
		
		float timeDiff = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		if(timeLerping < 0) {
			return;
			}
		
		timeLerping += timeDiff;
		float lerpRate = Mathf.Clamp01(timeLerping/ProgressLerpTime);
		
		int priorProgress = curProgress;
		// The cast truncates: counting 2 to 5, half a second in gives 3.5, shown as 3; the tick
		// plays only when this whole number changes.
		curProgress = (int)Mathf.Lerp(lerpFromProgress, lerpToProgress, lerpRate);
		
		if(soundPerTick != null && curProgress != priorProgress) {
			AudioSourceEx.PlayClipAtPoint(soundPerTick,gameObject.transform.position,1,1);
			}
		
		// The last frame snaps to the target and stops lerping; the celebration fires only if the
		// target reaches the total.
		if(lerpRate >= 1) {
			curProgress = lerpToProgress;
			timeLerping = -1f;
			
			if(curProgress >= totalProgress) {
				ildingKittiesGroup.BroadcastMessage("KittyCelebration",SendMessageOptions.DontRequireReceiver);
				}
			}
		
		ShowProgress();
	}
	
	
	// =========================
	// INTERNAL FUNCTIONS
	
	void ShowProgress() {
		// A total of 0 shows a full bar; the label caps the count, so 7 of 5 reads 5/5.
		progressBar.sliderValue = (totalProgress > 0 ? Mathf.Clamp01((float)curProgress/totalProgress) : 1f);
		progressLabel.text = Mathf.Min(curProgress, totalProgress)+"/"+totalProgress;
	}
	
	
	// =========================
	// EXTERNAL FUNCTIONS

	public void SetIldingKittiesGroup(GameObject newGroup) {
		ildingKittiesGroup = newGroup;
	}
	
	public void SetName(string newName) {
		nameLabel.text = newName;
	}
	
	public void SetDesc(string newDesc) {
		descLabel.text = newDesc;
	}
	
	public void SetProgress(int newCur, int newTotal) {
		curProgress = newCur;
		totalProgress = newTotal;
		// Cancels any running lerp so Update cannot overwrite the value.
		timeLerping = -1f;
		
		ShowProgress();
	}
	
	public void SetReward(MissionManager.RewardType rewardType, int rewardValue) {
		if(rewardType == MissionManager.RewardType.K_Gift) {
			rewardLabel.text = rewardValue+StoreScreenHandler.kSymbol;
		} else if(rewardType == MissionManager.RewardType.GK_Gift) {
			rewardLabel.text = rewardValue+StoreScreenHandler.GKSymbol;
		} else {
			rewardLabel.text = string.Empty;
		}
	}
	
	public void LerpToProgress(int newProgress) {
		lerpFromProgress = curProgress;
		lerpToProgress = newProgress;
		timeLerping = 0;
	}
	
	public void LerpToComplete() {
		LerpToProgress(totalProgress);
	}
}
