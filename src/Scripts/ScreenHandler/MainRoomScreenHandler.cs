/*
 * Creates, positions and removes the main room's UI pieces: the buttons, a text window, an
 * end-of-level window, an after-action report, a leaderboard panel and three mission progress
 * panels. Each piece is instantiated from a prefab and parented under mainScreenPanel. Each Show
 * method first calls its matching Destroy method, so this handler tracks at most one instance of
 * each piece. Each Destroy method nulls its field, and the setter methods use that field to report
 * false when their piece is not shown. Mission data comes from MissionManager, and currency and
 * last-run values come from ScoreManager.
 */
using UnityEngine;

public class MainRoomScreenHandler : MonoBehaviour
{
	public GameObject continueButtonPrefab;
	public GameObject tweetScoreButtonPrefab;
	public GameObject tweetScoreRewardedButtonPrefab;
	public GameObject goToStoreButtonPrefab;
	public GameObject tutorialButtonPrefab;
	public GameObject skipStoreButtonPrefab;
	public GameObject leaderboardButtonPrefab;
	public GameObject leaderboardElementPrefab;
	public GameObject textWindowElementPrefab;
	public GameObject endOfLevelWindowElementPrefab;
	public GameObject afterActionReportElementPrefab;
	public GameObject missionProgressElementPrefab;
	
	public UIPanel mainScreenPanel;
	public UILabel mainRoomScreenKLabel;
	public UILabel mainRoomScreenGKLabel;
	
	/// <summary>
	/// Handed to the after-action report and to each mission panel through SetIldingKittiesGroup
	/// when they are shown.
	/// </summary>
	public GameObject mainRoomIldingKittiesGroup;
	
	// -- private
	GameObject continueButtonObj;
	/// <summary>
	/// The button fields hold the live instance, or null when that button is not shown; every Show
	/// and Destroy method checks these fields.
	/// </summary>
	GameObject tweetScoreButtonObj;
	GameObject goToStoreButtonObj;
	GameObject tutorialButtonObj;
	GameObject skipStoreButtonObj;
	GameObject leaderboardButtonObj;
	
	/// <summary>
	/// The element handler components, not their GameObjects, are stored; Destroy methods remove
	/// component.gameObject, and the null state of these fields tells whether an element is shown.
	/// </summary>
	LeaderboardElementHandler leaderboardComp;
	TextWindowElementHandler textWindowComp;
	EndOfLevelWindowElementHandler endOfLevelWindowComp;
	AfterActionReportElementHandler afterActionReportComp;
	MissionProgressElementHandler missionProgress1Comp;
	MissionProgressElementHandler missionProgress2Comp;
	MissionProgressElementHandler missionProgress3Comp;
	
	/// <summary>
	/// Local positions under mainScreenPanel for the three mission panels, overriding the prefab's
	/// own position. The vertical gaps are 953 (from -513 to -1466) and 971 (from -1466 to -2437).
	/// </summary>
	public Vector3 missionProgress1Position = new Vector3(2063, -513, 0);
	public Vector3 missionProgress2Position = new Vector3(2063, -1466, 0);
	public Vector3 missionProgress3Position = new Vector3(2063, -2437, 0);
	
	public void OnSpawned()
	{
		
	}
	
	public void OnDespawned()
	{
		
	}
	
	/// <summary>
	/// Removes every tracked element and blanks both currency labels. The leaderboard button is
	/// removed through DestroyLeaderboardElement. Each Destroy call does nothing when its element
	/// is absent, so calling this on an empty screen is harmless.
	/// </summary>
	public void ResetScreen()
	{
		DestroyContinueButton();
		DestroyGoToStoreButton();
		DestroyTutorialButton();
		DestroySkipStoreButton();
		DestroyTextWindowElement();
		DestroyLeaderboardElement();
		DestroyEndOfLevelWindowElement();
		DestroyAfterActionReportElement();
		
		DestroyFirstMissionElement();
		DestroySecondMissionElement();
		DestroyThirdMissionElement();

        ClearCurrency();
	}
	
	public void UpdateCurrency()
	{
		// The kitty credit label shows the current credit followed by the store's K symbol, for
		// example 250 followed by kSymbol.
		mainRoomScreenKLabel.text = ScoreManager.Singleton.CurKittyCredit + StoreScreenHandler.kSymbol;
		// The golden kitty value is wrapped between GKFontHeader and NGUI's "[-]" reset markup, so
		// formatting opened before the value ends after the GK symbol.
		mainRoomScreenGKLabel.text = StoreScreenHandler.GKFontHeader + ScoreManager.Singleton.CurGoldenKittyCredit + StoreScreenHandler.GKSymbol + "[-]";
	}
	
	public void ClearCurrency()
	{
	    // Empty strings rather than zeros, so the labels vanish until UpdateCurrency runs again.
	    mainRoomScreenKLabel.text = string.Empty;
	    mainRoomScreenGKLabel.text = string.Empty;
	}
	
	// -- Continue Button
	public void ShowContinueButton(GameObject clickHandler, string clickMessage)
	{
		// Clearing any earlier instance first stops repeated Show calls from leaving orphaned
		// buttons on the panel.
		DestroyContinueButton();
		
		continueButtonObj = Instantiate(continueButtonPrefab) as GameObject;
		
		// Keep position values as set in prefab
		Vector3 itemLocalPos = continueButtonObj.transform.localPosition;
		Vector3 itemLocalScale = continueButtonObj.transform.localScale;
		Quaternion itemRotation = continueButtonObj.transform.rotation;
		
		// Setting transform.parent keeps the world transform by default, which alters the local
		// values. The prefab values captured above are written back so the button sits where the
		// prefab placed it relative to the panel.
		continueButtonObj.transform.parent = mainScreenPanel.transform;
		continueButtonObj.transform.localPosition = itemLocalPos;
		continueButtonObj.transform.localScale = itemLocalScale;
		continueButtonObj.transform.localRotation = itemRotation;
		
		// The prefab must carry UIButtonDelayedMessage, or btn is null and the next line throws.
		// The button is pointed at clickHandler with clickMessage as the function name to call.
		UIButtonDelayedMessage btn = continueButtonObj.GetComponent<UIButtonDelayedMessage>();
		btn.target = clickHandler;
		btn.functionName = clickMessage;
	}
	
	public void DestroyContinueButton()
	{
		// Unity's overloaded comparison also treats an already destroyed object as null. Destroy
		// is deferred to the end of the frame, so the field is nulled at once and a following Show
		// sees no button.
		if(continueButtonObj != null)
		{
			Destroy(continueButtonObj);
			continueButtonObj = null;
		}
	}
	
	// --Tweet Button
	public void ShowTweetScoreButton(GameObject clickHandler, string clickMessage)
	{
	}
	
	/// <summary>
	/// True only while tweetScoreButtonObj refers to a live object.
	/// </summary>
	public bool IsTweetScoreButtonShown()
	{
		if(tweetScoreButtonObj != null)
		{
			return true;
		}
		
		return false;
	}
	
	public void DestroyTweetScoreButton()
	{
		if(tweetScoreButtonObj != null)
		{
			Destroy(tweetScoreButtonObj);
			tweetScoreButtonObj = null;
		}
	}
	
	// --Go To Store Button
	public void ShowGoToStoreButton(GameObject clickHandler, string clickMessage)
	{
		// Same pattern as ShowContinueButton: remove the old instance, keep the prefab's local
		// transform through reparenting, then wire the click target.
		DestroyGoToStoreButton();
		
		goToStoreButtonObj = Instantiate(goToStoreButtonPrefab) as GameObject;
		
		// Keep position values as set in prefab
		Vector3 itemLocalPos = goToStoreButtonObj.transform.localPosition;
		Vector3 itemLocalScale = goToStoreButtonObj.transform.localScale;
		Quaternion itemRotation = goToStoreButtonObj.transform.rotation;
		
		goToStoreButtonObj.transform.parent = mainScreenPanel.transform;
		goToStoreButtonObj.transform.localPosition = itemLocalPos;
		goToStoreButtonObj.transform.localScale = itemLocalScale;
		goToStoreButtonObj.transform.localRotation = itemRotation;
		
		UIButtonDelayedMessage btn = goToStoreButtonObj.GetComponent<UIButtonDelayedMessage>();
		btn.target = clickHandler;
		btn.functionName = clickMessage;
	}
	
	public void DestroyGoToStoreButton()
	{
		if(goToStoreButtonObj != null)
		{
			Destroy(goToStoreButtonObj);
			goToStoreButtonObj = null;
		}
	}
	
	// --Tutorial Button
	public void ShowTutorialButton(GameObject clickHandler, string clickMessage)
	{
		// Same prefab-preserving pattern as the other buttons, stored in tutorialButtonObj.
		DestroyTutorialButton();
		
		tutorialButtonObj = Instantiate(tutorialButtonPrefab) as GameObject;
		
		// Keep position values as set in prefab
		Vector3 itemLocalPos = tutorialButtonObj.transform.localPosition;
		Vector3 itemLocalScale = tutorialButtonObj.transform.localScale;
		Quaternion itemRotation = tutorialButtonObj.transform.rotation;
		
		tutorialButtonObj.transform.parent = mainScreenPanel.transform;
		tutorialButtonObj.transform.localPosition = itemLocalPos;
		tutorialButtonObj.transform.localScale = itemLocalScale;
		tutorialButtonObj.transform.localRotation = itemRotation;
		
		UIButtonDelayedMessage btn = tutorialButtonObj.GetComponent<UIButtonDelayedMessage>();
		btn.target = clickHandler;
		btn.functionName = clickMessage;
	}
	
	public void DestroyTutorialButton()
	{
		if(tutorialButtonObj != null)
		{
			Destroy(tutorialButtonObj);
			tutorialButtonObj = null;
		}
	}
	
	// --Skip Store Button
	public void ShowSkipStoreButton(GameObject clickHandler, string clickMessage)
	{
		// Same prefab-preserving pattern as the other buttons, stored in skipStoreButtonObj.
		DestroySkipStoreButton();
		
		skipStoreButtonObj = Instantiate(skipStoreButtonPrefab) as GameObject;
		
		// Keep position values as set in prefab
		Vector3 itemLocalPos = skipStoreButtonObj.transform.localPosition;
		Vector3 itemLocalScale = skipStoreButtonObj.transform.localScale;
		Quaternion itemRotation = skipStoreButtonObj.transform.rotation;
		
		skipStoreButtonObj.transform.parent = mainScreenPanel.transform;
		skipStoreButtonObj.transform.localPosition = itemLocalPos;
		skipStoreButtonObj.transform.localScale = itemLocalScale;
		skipStoreButtonObj.transform.localRotation = itemRotation;
		
		UIButtonDelayedMessage btn = skipStoreButtonObj.GetComponent<UIButtonDelayedMessage>();
		btn.target = clickHandler;
		btn.functionName = clickMessage;
	}
	
	public void DestroySkipStoreButton()
	{
		if(skipStoreButtonObj != null)
		{
			Destroy(skipStoreButtonObj);
			skipStoreButtonObj = null;
		}
	}
	
	// --Text Window Element
	public void ShowTextWindowElement(string text)
	{
		DestroyTextWindowElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalPos = Vector3.zero;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		itemObj = Instantiate(textWindowElementPrefab) as GameObject;
		
		// Only the component is kept. Its gameObject is used for positioning, and later for
		// destruction in DestroyTextWindowElement.
		textWindowComp = itemObj.GetComponent<TextWindowElementHandler>();
		
		itemLocalPos = textWindowComp.gameObject.transform.localPosition;
		itemLocalScale = textWindowComp.gameObject.transform.localScale;
		itemRotation = textWindowComp.gameObject.transform.rotation;
		
		textWindowComp.gameObject.transform.parent = mainScreenPanel.transform;
		textWindowComp.gameObject.transform.localPosition = itemLocalPos;
		textWindowComp.gameObject.transform.localScale = itemLocalScale;
		textWindowComp.gameObject.transform.localRotation = itemRotation;
		
		// The text is set only after reparenting, once the window sits under the panel.
		textWindowComp.SetText(text);
	}
	
	/// <summary>
	/// Returns false and changes nothing when no text window is shown, so callers can tell that the
	/// update was dropped.
	/// </summary>
	public bool UpdateTextWindowElement(string newText)
	{
		if(textWindowComp != null)
		{
			textWindowComp.SetText(newText);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Passes the flag to the text window's SetDotDotDot; returns false when no window exists.
	/// </summary>
	public bool SetTextWindowElementDotDotDot(bool newVal)
	{
		if(textWindowComp != null)
		{
			textWindowComp.SetDotDotDot(newVal);
			return true;
		}
		
		return false;
	}
	
	public void DestroyTextWindowElement()
	{
		if(textWindowComp != null)
		{
			Destroy(textWindowComp.gameObject);
			textWindowComp = null;
		}
	}
	
	
	// --EndOfLevelWindowElement
	public void ShowEndOfLevelWindowElement(string title="", string desc="", int hazardBonus = 0, int kEarned = 0, int GKEarned = 0)
	{
		// Every parameter is optional; calling with none gives empty title and description and a
		// score of 0, 0, 0.
		DestroyEndOfLevelWindowElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalPos = Vector3.zero;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		itemObj = Instantiate(endOfLevelWindowElementPrefab) as GameObject;
		
		endOfLevelWindowComp = itemObj.GetComponent<EndOfLevelWindowElementHandler>();
		
		itemLocalPos = endOfLevelWindowComp.gameObject.transform.localPosition;
		itemLocalScale = endOfLevelWindowComp.gameObject.transform.localScale;
		itemRotation = endOfLevelWindowComp.gameObject.transform.rotation;
		
		endOfLevelWindowComp.gameObject.transform.parent = mainScreenPanel.transform;
		endOfLevelWindowComp.gameObject.transform.localPosition = itemLocalPos;
		endOfLevelWindowComp.gameObject.transform.localScale = itemLocalScale;
		endOfLevelWindowComp.gameObject.transform.localRotation = itemRotation;
		
		// These setters run after endOfLevelWindowComp is assigned, so their null checks pass and
		// each returns true here.
		SetEndOfLevelWindowElementTitle(title);
		SetEndOfLevelWindowElementDesc(desc);
		SetEndOfLevelWindowElementScore(hazardBonus, kEarned, GKEarned);
	}
	
	public bool SetEndOfLevelWindowElementTitle(string newText)
	{
		if(endOfLevelWindowComp != null)
		{
			endOfLevelWindowComp.SetTitle(newText);
			return true;
		}
		
		return false;
	}
	
	public bool SetEndOfLevelWindowElementDesc(string newText)
	{
		if(endOfLevelWindowComp != null)
		{
			endOfLevelWindowComp.SetDesc(newText);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Forwards hazard bonus, K earned and GK earned together to the window's SetScore; false when
	/// the window is absent.
	/// </summary>
	public bool SetEndOfLevelWindowElementScore(int hazardBonus, int kEarned, int GKEarned)
	{
		if(endOfLevelWindowComp != null)
		{
			endOfLevelWindowComp.SetScore(hazardBonus, kEarned, GKEarned);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Forwards to SetDescDotDotDot on the window; false when no end-of-level window is shown.
	/// </summary>
	public bool SetEndOfLevelWindowElementDotDotDot(bool newVal)
	{
		if(endOfLevelWindowComp != null)
		{
			endOfLevelWindowComp.SetDescDotDotDot(newVal);
			return true;
		}
		
		return false;
	}
	
	public void DestroyEndOfLevelWindowElement()
	{
		if(endOfLevelWindowComp != null)
		{
			Destroy(endOfLevelWindowComp.gameObject);
			endOfLevelWindowComp = null;
		}
	}
	
	// -- AfterActionReportElement
	public void ShowAfterActionReportElement()
	{
		DestroyAfterActionReportElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalPos = Vector3.zero;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		itemObj = Instantiate(afterActionReportElementPrefab) as GameObject;
		
		afterActionReportComp = itemObj.GetComponent<AfterActionReportElementHandler>();
		
		itemLocalPos = afterActionReportComp.gameObject.transform.localPosition;
		itemLocalScale = afterActionReportComp.gameObject.transform.localScale;
		itemRotation = afterActionReportComp.gameObject.transform.rotation;
		
		afterActionReportComp.gameObject.transform.parent = mainScreenPanel.transform;
		afterActionReportComp.gameObject.transform.localPosition = itemLocalPos;
		afterActionReportComp.gameObject.transform.localScale = itemLocalScale;
		afterActionReportComp.gameObject.transform.localRotation = itemRotation;
		
		// The report receives the shared kitties group before its targets are set.
		afterActionReportComp.SetIldingKittiesGroup(mainRoomIldingKittiesGroup);
		
		// Targets are the credit amounts ScoreManager recorded for the last run, read at the
		// moment the report is shown.
		afterActionReportComp.SetTargetK(ScoreManager.Singleton.KittyCreditEarnedLastRun);
		afterActionReportComp.SetTargetGK(ScoreManager.Singleton.GoldenKittyCreditEarnedLastRun);
	}
	
	public void DestroyAfterActionReportElement()
	{
		if(afterActionReportComp != null)
		{
			Destroy(afterActionReportComp.gameObject);
			afterActionReportComp = null;
		}
	}
	
	
	// --LeaderboardElement
	public void ShowLeaderboardElement(int finalScore, int personalHighScore)
	{
		DestroyLeaderboardElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalPos = Vector3.zero;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		itemObj = Instantiate(leaderboardElementPrefab) as GameObject;
		
		leaderboardComp = itemObj.GetComponent<LeaderboardElementHandler>();
		
		itemLocalPos = leaderboardComp.gameObject.transform.localPosition;
		itemLocalScale = leaderboardComp.gameObject.transform.localScale;
		itemRotation = leaderboardComp.gameObject.transform.rotation;
		
		leaderboardComp.gameObject.transform.parent = mainScreenPanel.transform;
		leaderboardComp.gameObject.transform.localPosition = itemLocalPos;
		leaderboardComp.gameObject.transform.localScale = itemLocalScale;
		leaderboardComp.gameObject.transform.localRotation = itemRotation;
		
		// Both scores are pushed before the celebration flag is decided.
		leaderboardComp.SetFinalScore(finalScore);
		leaderboardComp.SetPersonalHighScore(personalHighScore);
		
		// The celebration is on exactly when the two values match. For example, final 1200 and
		// best 1200 turns it on, while final 900 and best 1200 turns it off.
		if(finalScore == personalHighScore)
		{
		    leaderboardComp.SetHighScoreCelebration(true);
		}
		else
		{
		    leaderboardComp.SetHighScoreCelebration(false);
		}
	}
	
	public void DestroyLeaderboardElement()
	{
		// The leaderboard button is removed with the element. ShowLeaderboardElement calls this
		// method, so a leaderboard button shown before the element is destroyed; show the button
		// after the element.
		DestroyLeaderboardButton();
		
		if(leaderboardComp != null)
		{
			Destroy(leaderboardComp.gameObject);
			leaderboardComp = null;
		}
	}
	
	// --Leaderboard Button
	public void ShowLeaderboardButton(GameObject clickHandler, string clickMessage)
	{
		// Same prefab-preserving pattern as the other buttons, stored in leaderboardButtonObj.
		DestroyLeaderboardButton();
		
		leaderboardButtonObj = Instantiate(leaderboardButtonPrefab) as GameObject;
		
		// Keep position values as set in prefab
		Vector3 itemLocalPos = leaderboardButtonObj.transform.localPosition;
		Vector3 itemLocalScale = leaderboardButtonObj.transform.localScale;
		Quaternion itemRotation = leaderboardButtonObj.transform.rotation;
		
		leaderboardButtonObj.transform.parent = mainScreenPanel.transform;
		leaderboardButtonObj.transform.localPosition = itemLocalPos;
		leaderboardButtonObj.transform.localScale = itemLocalScale;
		leaderboardButtonObj.transform.localRotation = itemRotation;
		
		UIButtonDelayedMessage btn = leaderboardButtonObj.GetComponent<UIButtonDelayedMessage>();
		btn.target = clickHandler;
		btn.functionName = clickMessage;
	}
	
	/// <summary>
	/// Delegates straight to ScoreManager; it does not touch the leaderboard element or button.
	/// </summary>
	public void ShowLeaderboardButtonClicked()
	{
		ScoreManager.Singleton.ShowLeaderboard();
	}
	
	public void DestroyLeaderboardButton()
	{
		if(leaderboardButtonObj != null)
		{
			Destroy(leaderboardButtonObj);
			leaderboardButtonObj = null;
		}
	}
	
	// --MissionProgressElement
	
	// --1
	public void ShowFirstMissionElement()
	{
		DestroyFirstMissionElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		string missionTitle = string.Empty;
		string missionDesc = string.Empty;
		int curProgress = 0;
		int totalProgress = 0;
		// Left without an initializer because the out argument below always assigns it.
		MissionManager.RewardType rewardType;
		int rewardValue = 0;
		
		// Mission data is fetched before instantiation. MissionManager fills every out value.
		MissionManager.Singleton.GetFirstMission(out missionTitle,
														out missionDesc,
														out curProgress,
														out totalProgress,
														out rewardType,
														out rewardValue);
		
		itemObj = Instantiate(missionProgressElementPrefab) as GameObject;
		
		missionProgress1Comp = itemObj.GetComponent<MissionProgressElementHandler>();
		
		// Only scale and rotation are carried over from the prefab; position comes from
		// missionProgress1Position instead.
		itemLocalScale = missionProgress1Comp.gameObject.transform.localScale;
		itemRotation = missionProgress1Comp.gameObject.transform.rotation;
		
		missionProgress1Comp.gameObject.transform.parent = mainScreenPanel.transform;
		missionProgress1Comp.gameObject.transform.localScale = itemLocalScale;
		missionProgress1Comp.gameObject.transform.localRotation = itemRotation;
        // Set after reparenting, so the value is relative to mainScreenPanel.
        missionProgress1Comp.gameObject.transform.localPosition = missionProgress1Position;
		
		// Name, description, progress (current out of total) and reward are applied in turn from
		// the MissionManager data.
		missionProgress1Comp.SetName(missionTitle);
		missionProgress1Comp.SetDesc(missionDesc);
		missionProgress1Comp.SetProgress(curProgress, totalProgress);
		missionProgress1Comp.SetReward(rewardType, rewardValue);
		
		missionProgress1Comp.SetIldingKittiesGroup(mainRoomIldingKittiesGroup);
	}
	
	public bool UpdateFirstMissionElement()
	{
		// ShowFirstMissionElement must have run first, because missionProgress1Comp is used
		// without a null check. The MissionManager update decides completion. When it is complete,
		// the panel animates to full and true is returned. Otherwise the current progress is read
		// and animated only when it is above zero: progress 0 leaves the bar as it is, and
		// progress 3 lerps it to 3. False is returned in both cases.
		bool isComplete = MissionManager.Singleton.UpdateFirstMission();
		
		if(isComplete)
		{
			missionProgress1Comp.LerpToComplete();
			return true;
		}
		else
		{
			int curProgress = MissionManager.Singleton.GetFirstMissionProgress();
			
			if(curProgress > 0)
			{
				missionProgress1Comp.LerpToProgress(curProgress);
			}
		}
		return false;
	}
	
	public void DestroyFirstMissionElement()
	{
		if(missionProgress1Comp != null)
		{
			Destroy(missionProgress1Comp.gameObject);
			missionProgress1Comp = null;
		}
	}
	
	
	// --2
	public void ShowSecondMissionElement()
	{
		// Mirrors ShowFirstMissionElement, using the second mission's data, missionProgress2Comp
		// and missionProgress2Position.
		DestroySecondMissionElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		string missionTitle = string.Empty;
		string missionDesc = string.Empty;
		int curProgress = 0;
		int totalProgress = 0;
		MissionManager.RewardType rewardType;
		int rewardValue = 0;
		
		MissionManager.Singleton.GetSecondMission(out missionTitle,
														out missionDesc,
														out curProgress,
														out totalProgress,
														out rewardType,
														out rewardValue);
		
		itemObj = Instantiate(missionProgressElementPrefab) as GameObject;
		missionProgress2Comp = itemObj.GetComponent<MissionProgressElementHandler>();
		
		itemLocalScale = missionProgress2Comp.gameObject.transform.localScale;
		itemRotation = missionProgress2Comp.gameObject.transform.rotation;
		
		missionProgress2Comp.gameObject.transform.parent = mainScreenPanel.transform;
		missionProgress2Comp.gameObject.transform.localScale = itemLocalScale;
		missionProgress2Comp.gameObject.transform.localRotation = itemRotation;
        // Applied after reparenting, so it is relative to mainScreenPanel; the prefab's own
        // position is not kept.
        missionProgress2Comp.gameObject.transform.localPosition = missionProgress2Position;
		
		missionProgress2Comp.SetName(missionTitle);
		missionProgress2Comp.SetDesc(missionDesc);
		missionProgress2Comp.SetProgress(curProgress, totalProgress);
		missionProgress2Comp.SetReward(rewardType, rewardValue);
		
		missionProgress2Comp.SetIldingKittiesGroup(mainRoomIldingKittiesGroup);
	}
	
	public bool UpdateSecondMissionElement()
	{
		// Same flow as UpdateFirstMissionElement. It needs ShowSecondMissionElement to have run
		// first. It returns true only when MissionManager reports the second mission complete.
		bool isComplete = MissionManager.Singleton.UpdateSecondMission();
		
		if(isComplete)
		{
			missionProgress2Comp.LerpToComplete();
			return true;
		}
		else
		{
			int curProgress = MissionManager.Singleton.GetSecondMissionProgress();
			
			if(curProgress > 0)
			{
				missionProgress2Comp.LerpToProgress(curProgress);
			}
		}
		return false;
	}
	
	public void DestroySecondMissionElement()
	{
		if(missionProgress2Comp != null)
		{
			Destroy(missionProgress2Comp.gameObject);
			missionProgress2Comp = null;
		}
	}
	
	
	// --3
	public void ShowThirdMissionElement()
	{
		// Mirrors ShowFirstMissionElement, using the third mission's data, missionProgress3Comp
		// and missionProgress3Position.
		DestroyThirdMissionElement();
		
		GameObject itemObj = null;
		Vector3 itemLocalScale = Vector3.zero;
		Quaternion itemRotation = Quaternion.identity;
		
		string missionTitle = string.Empty;
		string missionDesc = string.Empty;
		int curProgress = 0;
		int totalProgress = 0;
		MissionManager.RewardType rewardType;
		int rewardValue = 0;
		
		MissionManager.Singleton.GetThirdMission(out missionTitle,
														out missionDesc,
														out curProgress,
														out totalProgress,
														out rewardType,
														out rewardValue);
		
		itemObj = Instantiate(missionProgressElementPrefab) as GameObject;
		missionProgress3Comp = itemObj.GetComponent<MissionProgressElementHandler>();
		
		itemLocalScale = missionProgress3Comp.gameObject.transform.localScale;
		itemRotation = missionProgress3Comp.gameObject.transform.rotation;
		
		missionProgress3Comp.gameObject.transform.parent = mainScreenPanel.transform;
		missionProgress3Comp.gameObject.transform.localScale = itemLocalScale;
		missionProgress3Comp.gameObject.transform.localRotation = itemRotation;
        // Applied after reparenting, relative to mainScreenPanel, replacing the prefab position.
        missionProgress3Comp.gameObject.transform.localPosition = missionProgress3Position;
		
		missionProgress3Comp.SetName(missionTitle);
		missionProgress3Comp.SetDesc(missionDesc);
		missionProgress3Comp.SetProgress(curProgress, totalProgress);
		missionProgress3Comp.SetReward(rewardType, rewardValue);
		
		missionProgress3Comp.SetIldingKittiesGroup(mainRoomIldingKittiesGroup);
	}
	
	public bool UpdateThirdMissionElement()
	{
		// Same flow as UpdateFirstMissionElement. It needs ShowThirdMissionElement first. It
		// animates to complete and returns true, or lerps to progress above zero and returns
		// false.
		bool isComplete = MissionManager.Singleton.UpdateThirdMission();
		
		if(isComplete)
		{
			missionProgress3Comp.LerpToComplete();
			return true;
		}
		else
		{
			int curProgress = MissionManager.Singleton.GetThirdMissionProgress();
			
			if(curProgress > 0)
			{
				missionProgress3Comp.LerpToProgress(curProgress);
			}
		}
		return false;
	}
	
	public void DestroyThirdMissionElement()
	{
		if(missionProgress3Comp != null)
		{
			Destroy(missionProgress3Comp.gameObject);
			missionProgress3Comp = null;
		}
	}
}
