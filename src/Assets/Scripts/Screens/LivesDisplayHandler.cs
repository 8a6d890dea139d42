/*
 * Shows a lives count that drops from a start value to an end value after a pause, then can hide
 * itself. Either Display call shows startLives, stores callback targets and resets all timers.
 * Update runs on real time and switches to endLives once more than 2 seconds pass, then plays a
 * sound and messages the post-reduction target. Hiding reverses screenTween, which messages the
 * post-display target when done.
 */
using UnityEngine;

public class LivesDisplayHandler : MonoBehaviour {
	public const float TimeUntilLivesReduction = 2f;
	
	public TweenPosition screenTween;
	public UILabel livesDisplayLabel;
	public AudioClip livesReductionSound;

	/// <summary>
	/// -1 means no reduction was requested. Update waits until endLives is 0 or more.
	/// </summary>
	int startLives = -1;
	int endLives = -1;

	float timeToAutoHide = 0;
	
	float livesReductionTimer = 0;
	bool hasDisplayedLivesReduction = false;
	
	float autoHideTimer = 0;
	
	float lastRealTime = 0; // Realtime since startup when we last ran

	// Settings for track/msg events
	GameObject postReductionTarget = null;
	string postReductionMessage;

	GameObject postDisplayTarget = null;
	string postDisplayMessage;
	
	void Update() {
		if(lastRealTime == 0) {
			lastRealTime = Time.realtimeSinceStartup;
			}

		float timeDiff = (Time.realtimeSinceStartup - lastRealTime);
		
		// Equal start and end values skip the change, the sound and the post-reduction message.
		if(endLives >= 0 && startLives != endLives && !hasDisplayedLivesReduction) {
			livesReductionTimer += timeDiff;
			
			if(livesReductionTimer > TimeUntilLivesReduction) {
				hasDisplayedLivesReduction = true;
				
				SetDisplayedLives(endLives);
				if (livesReductionSound != null)
					AudioSourceEx.PlayClipAtPoint(livesReductionSound,gameObject.transform.position,1,1);

				if(postReductionTarget != null) {
					postReductionTarget.SendMessage(postReductionMessage,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		
		// Auto-hide counts from the Display call, not from the reduction. E.g.
		// DisplayLivesReduction(3, 2, 4, ...) shows 3, then 2 after just over 2 s, then hides at 4
		// s.
		if(timeToAutoHide > 0) {
			autoHideTimer += timeDiff;
			
			if(autoHideTimer >= timeToAutoHide) {
				HideLives();
				timeToAutoHide = 0;
				autoHideTimer = 0;
				}
			}
		
		// Advanced only at the end, so both timers use the same step this frame.
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void DisplayLivesReductionWithPause(int newStartLives, int newEndLives, GameObject newPostReductionTarget, string newPostReductionMessage) {
        // Let the watcher view what the status was prior to feedback
        startLives = newStartLives;
		endLives = newEndLives;
        
		// Zero turns off auto-hide, so the display stays until HideLives(target, message) is
		// called. The earlier post-display target is kept.
		timeToAutoHide = 0;
        
		SetDisplayedLives(startLives);
		
		postReductionTarget = newPostReductionTarget;
		postReductionMessage = newPostReductionMessage;

		livesReductionTimer = 0;
		hasDisplayedLivesReduction = false;
		autoHideTimer = 0;
	}

	public void DisplayLivesReduction(int newStartLives, int newEndLives, float newTimeToAutoHide, GameObject newPostReductionTarget, string newPostReductionMessage, GameObject newPostDisplayTarget, string newPostDisplayMessage) {
        // Let the watcher view what the status was prior to feedback
        startLives = newStartLives;
		endLives = newEndLives;

		timeToAutoHide = newTimeToAutoHide;
        
		SetDisplayedLives(startLives);
		
		postReductionTarget = newPostReductionTarget;
		postReductionMessage = newPostReductionMessage;
		
		postDisplayTarget = newPostDisplayTarget;
		postDisplayMessage = newPostDisplayMessage;

		livesReductionTimer = 0;
		hasDisplayedLivesReduction = false;
		autoHideTimer = 0;
	}
	
	public void SetDisplayedLives(int livesCount) {
		livesDisplayLabel.text = string.Empty+livesCount+" "+Localization.instance.Get("ID_LIVES");
	}
	
	public void HideLives(GameObject newPostDisplayTarget, string newPostDisplayMessage) {
		postDisplayTarget = newPostDisplayTarget;
		postDisplayMessage = newPostDisplayMessage;

		HideLives();
	}

	void HideLives() {
		screenTween.eventReceiver = postDisplayTarget;
		screenTween.callWhenFinished = postDisplayMessage;
		
	    screenTween.Play(false);
	}
}
