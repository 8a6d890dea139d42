/*
 * Runs a real-time continue countdown and handles the player's choice. Start shows the price as
 * hazard level times 2 GK, e.g. level 3 gives 6 GK. Update lowers the digit once per real second
 * and cancels at zero. ConfirmContinue either continues through GameStateManager or, if GK is
 * short, freezes the countdown for a purchase, whose result methods update the labels or continue.
 * Hiding goes through HideContinueScreen, which shrinks the buttons and reverses the countdown
 * tween, messaging continueFinishedTarget when it ends.
 */
using UnityEngine;

public class ContinueScreenHandler : MonoBehaviour {
	public const float TimePerDigit = 1f;

	public const float TimeToHideContinueScreen = .2f;
	
	public const int GKCostPerLevelForContinue = 2;
	
	// ===============
	// INSPECTOR-SET

	public GameObject confirmButtonObj;
	public GameObject cancelButtonObj;
	
	public UILabel continueCountdownLabel;
	public UILabel continueButtonLabel;
	public UILabel continuePriceLabel;
	
	public TweenPosition continueCountdownTween;
	
	public AudioClip continueStartSound;
	public AudioClip continueDigitSound;
	public AudioClip continueConfirmSound;
	
	int curCountdownDigit = 10;


	/// <summary>
	/// Starts full, so the first Update advances at once: 10 becomes 9, which is the first digit
	/// shown.
	/// </summary>
	float digitTimer = TimePerDigit;
	bool countdownStoppedByPurchaseRequest = false;
	
	
	public GameObject continueFinishedTarget = null;
	public string continueFinishedMessage;

	float lastRealTime = 0; // Realtime since startup when we last ran
	
	// =================
	// UNITY FUNCTIONS
	
	void Start() {
		continuePriceLabel.text = ((HazardManager.Singleton.CurHazardLevel)*GKCostPerLevelForContinue)+" GK";
				
		AudioSourceEx.PlayClipAtPoint(continueStartSound,gameObject.transform.position,1,1);
	}

	void Update() {
		if(lastRealTime == 0) {
			lastRealTime = Time.realtimeSinceStartup;
			}
		
		float timeDiff = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		// lastRealTime is refreshed before this early return, so frozen frames don't build up
		// time.
		if(countdownStoppedByPurchaseRequest) {
			return;
			}
		
		digitTimer = digitTimer + timeDiff;

		if(digitTimer >= TimePerDigit) {
			AdvanceCountdown();
			}		
	}
	
	// =======================
	// INTERNAL FUNCTIONS
	void AdvanceCountdown() {
		digitTimer = 0;
		
		curCountdownDigit--;
		
		// When the digit reaches 0 the screen hides as a cancel, and the label still shows 0 with
		// a tick sound.
		if(curCountdownDigit <= 0) {
			curCountdownDigit = 0;
			
			CancelContinue();
			}

		continueCountdownLabel.text = Localization.instance.Get("ID_CONTINUE")+"\n"+curCountdownDigit;
		AudioSourceEx.PlayClipAtPoint(continueDigitSound,gameObject.transform.position,1,1);
	}
	
	void HideContinueScreen(bool playContinueSound=false) {
	    if (playContinueSound)
		{
		    AudioSourceEx.PlayClipAtPoint(continueConfirmSound,gameObject.transform.position,1,1);
	    }
		
		// Each call adds a fresh TweenScale to each button, shrinking it from full size to zero
		// over TimeToHideContinueScreen.
		TweenScale newTween = confirmButtonObj.AddComponent<TweenScale>();
		newTween.delay = 0;
		newTween.duration = TimeToHideContinueScreen;
		newTween.from = new Vector3(1,1,1);
		newTween.to = new Vector3(0,0,0);
		newTween.style = UITweener.Style.Once;
		newTween.method = UITweener.Method.EaseInOut;

		newTween = cancelButtonObj.AddComponent<TweenScale>();
		newTween.delay = 0;
		newTween.duration = TimeToHideContinueScreen;
		newTween.from = new Vector3(1,1,1);
		newTween.to = new Vector3(0,0,0);
		newTween.style = UITweener.Style.Once;
		newTween.method = UITweener.Method.EaseInOut;

		// Receiver and message are set before playing so the tween's finish notifies
		// continueFinishedTarget. Play(false) runs the tween in reverse.
		continueCountdownTween.eventReceiver = continueFinishedTarget;
		continueCountdownTween.callWhenFinished = continueFinishedMessage;
		
	    continueCountdownTween.Play(false);
	}
	
	// =========================
	// CALLED FROM PAIRED BUTTON
	public void CancelContinue() {
		HideContinueScreen();
	}

	public void ConfirmContinue() {
        if (countdownStoppedByPurchaseRequest)
		    return; // Don't do anything, we're just waiting on a function to get called
		
		// OK, logic: PlayerWantsToContinue checks to see if the player has enough GK to continue.
		// If so, continue (which deducts said GK). If not, returns false, and then in this case you want to
		// stop the countdown and ask the user if they want to purchase GK.
		if(!GameStateManager.Singleton.PlayerWantsToContinue(false)) {
			countdownStoppedByPurchaseRequest = true;
			continueCountdownLabel.text = Localization.instance.Get("ID_GK_INSUFFICIENTGK");

			// Moves the label to a fixed local position while it shows the insufficient-GK text.
			continueCountdownLabel.transform.localPosition = new Vector3(0,60,0);
			}
		else {
    	    HideContinueScreen(true);
			}
    }
	
	// ===========================
	// PURCHASE FUNCTIONS
	
	void GetContinuePurchaseDetails() {
		// Blanks the price while showing the counting text, then asks IAPManager about the small
		// GK bag, passing this object.
		continueCountdownLabel.text = Localization.instance.Get("ID_GK_COUNTING");
		continuePriceLabel.text = string.Empty;
		
		IAPManager.Singleton.GetPurchaseInfo(IAPManager.IAPTypes.SmallGKBag,gameObject);
	}
	
	public void PurchaseInfoRetrieved(IAPManager.IAPInfo purchaseInfo) {
		continueCountdownLabel.text = Localization.instance.Get("ID_GK_NOTENOUGH");
		continuePriceLabel.text = purchaseInfo.price;
	}
	
	public void PurchaseSucceeded(IAPManager.IAPTypes purchaseType) {
		// Add the GK and subtract the continue cost
		GameStateManager.Singleton.PlayerWantsToContinue(true); // Always allow this
		
		HideContinueScreen(true);
	}
	
	/// <summary>
	/// Failure and cancel show the same text, and the countdown stays frozen because the flag is
	/// not cleared.
	/// </summary>
	public void PurchaseFailed(string reason) {
		continueCountdownLabel.text = Localization.instance.Get("ID_PURCHASEFAILED");
		continuePriceLabel.text = string.Empty;
	}
	
	public void PurchaseCancelled(string reason) {
		continueCountdownLabel.text = Localization.instance.Get("ID_PURCHASEFAILED");
		continuePriceLabel.text = string.Empty;
	}
}
