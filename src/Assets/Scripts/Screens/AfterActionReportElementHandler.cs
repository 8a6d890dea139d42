/*
 * Animates the two earnings bars on the after-action screen and picks a tip to show. Start shows
 * the first-run tip once, tracked by a PlayerPrefs flag, and a random localized tip after that.
 * Update runs on real time. It fills the K bar after a short delay, then fills the GK bar after a
 * further pause, with a tick sound as each displayed count rises. When a bar completes, it
 * broadcasts KittyCelebration to the group set through SetIldingKittiesGroup. SetTargetK and
 * SetTargetGK set the totals the bars count toward.
 */
using UnityEngine;
using System;

public class AfterActionReportElementHandler : MonoBehaviour {
	public const float EarningsSliderTime = 1f;
	public const float EarningsSliderInitialDelay = .1f;
	public const float EarningsSliderPostKDelay = .5f;
	/// <summary>
	/// Adds up to 0.1 + 1 + 0.5 + 1 = 2.6 seconds: the wait before the K bar, its fill, the gap,
	/// and then the GK fill.
	/// </summary>
	public const float EarningsSlidersTotalDelay =
		EarningsSliderInitialDelay +
		EarningsSliderTime + // Exactly how much time it takes the K slider to play out
		EarningsSliderPostKDelay +
		EarningsSliderTime;
	
	// ==============================
	// INSPECTOR-SET VARIABLES

	// Important score displays
	public UILabel tipLabel;
	
	public UILabel KEarnedLabel;
	public UISlider KEarnedBar;
	
	public UILabel GKEarnedLabel;
	public UISlider GKEarnedBar;
	
	public AudioClip soundPerTick;
	
	
	// Global variables
	GameObject ildingKittiesGroup;
	
	float lastRealTime;
	
	int targetKTotal;
	int targetGKTotal;

	float timeToKLerp = EarningsSliderInitialDelay;
	/// <summary>
	/// 1.6 is the initial delay plus one slider time plus the post-K delay, so GK starts 0.5 s
	/// after K finishes.
	/// </summary>
	float timeToGKLerp = 1.6f; // By starting at this time, the counter doesn't start until ready
	
	string firstTimeSmokeyTip = "    *After this screen closes, tap the [00FF00]RUN[-] button when you're ready to save more kitties.";
	string[] smokeyTips = new string[] {
		"    *At the max level of [00FF00]MID-AIR CHARGE[-], you can just about fly over obstacles.",
		"    *The higher your rank in [00FF00]OUTRUN THE FIRE[-], the faster you can recover from a bad fall.",
		"    *[00FF00]FIRE PROOFING[-] matters more at lower HAZARDs. [00FF00]OUTRUN THE FIRE[-] matters more at higher HAZARDs.",
		"    *With [00FF00]CHARGE JUMP[-], you can interrupt charges. Useful, if you were about to hit something.",
		"    *Unlocking the first rank of each [00FF00]POWERUP[-] will help substantially in higher HAZARDs.",
		"    *[00FF00]CATNIP[-] lets you ignore kitty collecting, and just focus on timing your jumps.",
		"    *The [00FF00]FIRST AID KIT[-] will often be more useful than [00FF00]FIRE PROOFING[-].",
		"    *[00FF00]KITTY'S BLESSING[-] is the single most awesome powerup in the game. It comes with sweet tunes!",
		"    *Having trouble passing a HAZARD? Try a [00FF00]SUPER BOOSTER[-] to get you over the hurdle.",
		"    *Having trouble passing a HAZARD? Try a [00FF00]SUPER BOOSTER[-] to get you over the hurdle.",
		"    *Having trouble passing a HAZARD? Try a [00FF00]SUPER BOOSTER[-] to get you over the hurdle.",
		"    *We tried tightening the graphics on HAZARD 3, but the wrench heated up and burned the poor kitty's paws."
	};
	


	// ==============================
	// UNITY FUNCTIONS
	 
	// Use this for initialization
	void Start () {
		bool firstLoad = false;
		// A missing key or a stored 0 both count as the first run. The flag is written at once, so
		// later screens pick a random tip instead.
		if( !PlayerPrefs.HasKey("FirstTimeSmokeyTipShown") ||
			PlayerPrefs.GetInt("FirstTimeSmokeyTipShown") == 0 ) {
			
			firstLoad = true;
			
			// Set to 1 so after the initial time, we stop trying to show the message
			PlayerPrefs.SetInt("FirstTimeSmokeyTipShown",1);
			}
		
		if(!firstLoad) {
			// Random.Range with ints excludes the upper bound, so tipID is 1 to 9 and the key gets
			// a zero pad, e.g. 3 gives ID_SMOKEYTIP_03.
			int tipID = UnityEngine.Random.Range(1,10);
			string tipIDText = (tipID <= 9 ? "ID_SMOKEYTIP_0" : "ID_SMOKEYTIP_");
	
			tipLabel.text = Localization.instance.Get(tipIDText+tipID);
			}
		else {
			firstTimeSmokeyTip = Localization.instance.Get("ID_FIRSTSMOKEYTIP");
			tipLabel.text = firstTimeSmokeyTip;
			}
	}
	
	void Update() {
		// Real time is used, so the bars animate even when Time.timeScale is zero. The first frame
		// only records the clock and gives a zero step.
		if(lastRealTime == 0) {
			lastRealTime = Time.realtimeSinceStartup;
			}
		
		float timeDiff = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		// Slider fraction to add this frame. With EarningsSliderTime at 1, a bar goes from 0 to 1
		// in one real second, e.g. a 0.02 s frame adds 0.02.
		float animationRate = timeDiff/(EarningsSliderTime);
		
				
		// Update K data
		timeToKLerp -= timeDiff;
		if(timeToKLerp <= 0 && KEarnedBar.sliderValue < 1) {
			int priorKVal = (int)(targetKTotal*KEarnedBar.sliderValue);
			
			// Pinned at 0 so the delay stays spent once it has elapsed. A later SetTargetK
			// therefore restarts the fill with no delay.
			timeToKLerp = 0;

			KEarnedBar.sliderValue = KEarnedBar.sliderValue + animationRate;
			
			int newKVal = (int)(targetKTotal*KEarnedBar.sliderValue);
			
			// A tick plays only when the whole displayed count rises. With targetKTotal 50, going
			// from 0.30 to 0.32 moves 15 to 16 and ticks, while small totals tick rarely.
			if(soundPerTick != null && newKVal > priorKVal) {
				AudioSourceEx.PlayClipAtPoint(soundPerTick,gameObject.transform.position,1,1);
				}
			
			KEarnedLabel.text = newKVal+StoreScreenHandler.kSymbol;

			// Overshoot past 1 is clamped, and Update only advances a bar while it is below 1. The
			// broadcast needs SetIldingKittiesGroup called first and does not fail when no child
			// listens.
			if(KEarnedBar.sliderValue > 1) {
				KEarnedBar.sliderValue = 1;

				ildingKittiesGroup.BroadcastMessage("KittyCelebration",SendMessageOptions.DontRequireReceiver);
				}
			}
	
		// Update GK data
		timeToGKLerp -= timeDiff;
		// Same steps as the K bar, driven by targetGKTotal and its own delay.
		if(timeToGKLerp <= 0 && GKEarnedBar.sliderValue < 1) {
			int priorGKVal = (int)(targetGKTotal*GKEarnedBar.sliderValue);
			
			timeToGKLerp = 0;
			
			GKEarnedBar.sliderValue = GKEarnedBar.sliderValue + animationRate;
			
			int newGKVal = (int)(targetGKTotal*GKEarnedBar.sliderValue);
			
			if(soundPerTick != null && newGKVal > priorGKVal) {
				AudioSourceEx.PlayClipAtPoint(soundPerTick,gameObject.transform.position,1,1);
				}
			
			GKEarnedLabel.text = newGKVal+StoreScreenHandler.GKSymbol;
			
			if(GKEarnedBar.sliderValue > 1) {
				GKEarnedBar.sliderValue = 1;

				ildingKittiesGroup.BroadcastMessage("KittyCelebration",SendMessageOptions.DontRequireReceiver);
				}
			}
	}
	
	
	// =========================
	// EXTERNAL FUNCTIONS

	public void SetIldingKittiesGroup(GameObject newGroup) {
		ildingKittiesGroup = newGroup;
	}
	
	/// <summary>
	/// Resets the bar and label to zero. The label shows a bare 0 without the symbol until the
	/// first animated frame.
	/// </summary>
	public void SetTargetK(int newKVal) {
		targetKTotal = newKVal;
		KEarnedBar.sliderValue = 0;
		KEarnedLabel.text = "0";
	}

	public void SetTargetGK(int newGKVal) {
		targetGKTotal = newGKVal;
		GKEarnedBar.sliderValue = 0;
		GKEarnedLabel.text = "0";
	}
}
