/*
 * Stores kitty rescue counts and credit balances in PlayerPrefs through properties whose getters
 * create a missing key with 0. Counts move from zone to run to last run. AddToKittiesRescued
 * raises the current count, and PlayerDivedIntoFirehouse copies it into the last-zone and run
 * totals, then turns the last-zone counts into credits using the hazard multiplier. PlayerDied
 * does the same and then closes the run, unless the player continued. Start requests social login,
 * and only a successful login on iPhone enables the leaderboard calls.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ScoreManager : MonoBehaviour
{
	// Singleton instance
	private static ScoreManager singleton = null;
	public static ScoreManager Singleton
	{
		get { return singleton; }
	}
	
	/// <summary>
	/// Indexed by hazard level; entry 0 is 0, and the 11 entries cover levels 0 to 10.
	/// </summary>
	private int[]					bonusMultForHazardLevels = new int[]
	{
		0,
		1, 1, 2, 2, 2, 2, 3, 3, 3, 4
	};
	
	public int BonusMultForLastHazardLevel
	{
		get
		{
			// LastHazardLevel indexes the table directly, so it must be 0 to 10. Example: level 7
			// gives 3, which becomes 6, or 9 with the kitty doubler.
			int temp = bonusMultForHazardLevels[HazardManager.Singleton.LastHazardLevel];
			
			if(GameStateManager.Singleton.HasKittyDoubler)
			{
				temp *= 3;
			}
			else
			{
				temp *= 2;
			}
			
			return temp;
		}
	}
	
	/// <summary>
	/// Each read goes to PlayerPrefs, and a first read on a fresh install creates the key with 0.
	/// The setter is protected, so only this class and its subclasses change the value; the other
	/// counters below follow the same pattern.
	/// </summary>
	public int CurKittiesRescued
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurKittiesRescued"))
			{
				PlayerPrefs.SetInt("CurKittiesRescued", 0);
			}
			
			return PlayerPrefs.GetInt("CurKittiesRescued");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurKittiesRescued", value);
		}
	}
	
	public int CurGoldenKittiesRescued
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurGoldenKittiesRescued"))
			{
				PlayerPrefs.SetInt("CurGoldenKittiesRescued", 0);
			}
			
			return PlayerPrefs.GetInt("CurGoldenKittiesRescued");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurGoldenKittiesRescued", value);
		}
	}
	
	/// <summary>
	/// This total sums zone counts across one run; PlayerDied moves it to KittiesRescuedLastRun and
	/// zeroes it.
	/// </summary>
	public int CurKittiesRescuedInRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurKittiesRescuedInRun"))
			{
				PlayerPrefs.SetInt("CurKittiesRescuedInRun", 0);
			}
			
			return PlayerPrefs.GetInt("CurKittiesRescuedInRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurKittiesRescuedInRun", value);
		}
	}
	
	public int CurGoldenKittiesRescuedInRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurGoldenKittiesRescuedInRun"))
			{
				PlayerPrefs.SetInt("CurGoldenKittiesRescuedInRun", 0);
			}
			
			return PlayerPrefs.GetInt("CurGoldenKittiesRescuedInRun");
		}
		protected set
		{
			PlayerPrefs.SetInt("CurGoldenKittiesRescuedInRun", value);
		}
	}
	
	/// <summary>
	/// This snapshot of CurKittiesRescued is taken at zone completion, and it is this value, not
	/// the live count, that AddKittyCreditsForLastZone multiplies.
	/// </summary>
	public int KittiesRescuedLastZone
	{
		get
		{
			if(!PlayerPrefs.HasKey("KittiesRescuedLastZone"))
			{
				PlayerPrefs.SetInt("KittiesRescuedLastZone", 0);
			}
			
			return PlayerPrefs.GetInt("KittiesRescuedLastZone");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("KittiesRescuedLastZone", value);
		}
	}
	
	public int GoldenKittiesRescuedLastZone
	{
		get
		{
			if(!PlayerPrefs.HasKey("GoldenKittiesRescuedLastZone"))
			{
				PlayerPrefs.SetInt("GoldenKittiesRescuedLastZone", 0);
			}
			
			return PlayerPrefs.GetInt("GoldenKittiesRescuedLastZone");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("GoldenKittiesRescuedLastZone", value);
		}
	}
	
	public int KittiesRescuedLastRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("KittiesRescuedLastRun"))
			{
				PlayerPrefs.SetInt("KittiesRescuedLastRun", 0);
			}
			
			return PlayerPrefs.GetInt("KittiesRescuedLastRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("KittiesRescuedLastRun", value);
		}
	}
	
	public int GoldenKittiesRescuedLastRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("GoldenKittiesRescuedLastRun"))
			{
				PlayerPrefs.SetInt("GoldenKittiesRescuedLastRun", 0);
			}
			
			return PlayerPrefs.GetInt("GoldenKittiesRescuedLastRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("GoldenKittiesRescuedLastRun", value);
		}
	}
	
	/// <summary>
	/// Spendable balance: purchases and earnings both add to it, and spending clamps it at 0.
	/// </summary>
	public int CurKittyCredit
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurKittyCredit"))
			{
				PlayerPrefs.SetInt("CurKittyCredit", 0);
			}
			
			return PlayerPrefs.GetInt("CurKittyCredit");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurKittyCredit", value);
		}
	}
	
	public int CurGoldenKittyCredit
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurGoldenKittyCredit"))
			{
				PlayerPrefs.SetInt("CurGoldenKittyCredit", 0);
			}
			
			return PlayerPrefs.GetInt("CurGoldenKittyCredit");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurGoldenKittyCredit", value);
		}
	}
	
	public int KittyCreditEarnedLastZone
	{
		get
		{
			if(!PlayerPrefs.HasKey("KittyCreditEarnedLastZone"))
			{
				PlayerPrefs.SetInt("KittyCreditEarnedLastZone", 0);
			}
			
			return PlayerPrefs.GetInt("KittyCreditEarnedLastZone");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("KittyCreditEarnedLastZone", value);
		}
	}
	
	public int GoldenKittyCreditEarnedLastZone
	{
		get
		{
			if(!PlayerPrefs.HasKey("GoldenKittyCreditEarnedLastZone"))
			{
				PlayerPrefs.SetInt("GoldenKittyCreditEarnedLastZone", 0);
			}
			
			return PlayerPrefs.GetInt("GoldenKittyCreditEarnedLastZone");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("GoldenKittyCreditEarnedLastZone", value);
		}
	}
	
	public int CurKittyCreditEarnedInRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurKittyCreditEarnedInRun"))
			{
				PlayerPrefs.SetInt("CurKittyCreditEarnedInRun", 0);
			}
			
			return PlayerPrefs.GetInt("CurKittyCreditEarnedInRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurKittyCreditEarnedInRun", value);
		}
	}
	
	public int CurGoldenKittyCreditEarnedInRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurGoldenKittyCreditEarnedInRun"))
			{
				PlayerPrefs.SetInt("CurGoldenKittyCreditEarnedInRun", 0);
			}
			
			return PlayerPrefs.GetInt("CurGoldenKittyCreditEarnedInRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("CurGoldenKittyCreditEarnedInRun", value);
		}
	}
	
	public int KittyCreditEarnedLastRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("KittyCreditEarnedLastRun"))
			{
				PlayerPrefs.SetInt("KittyCreditEarnedLastRun", 0);
			}
			
			return PlayerPrefs.GetInt("KittyCreditEarnedLastRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("KittyCreditEarnedLastRun", value);
		}
	}
	
	public int GoldenKittyCreditEarnedLastRun
	{
		get
		{
			if(!PlayerPrefs.HasKey("GoldenKittyCreditEarnedLastRun"))
			{
				PlayerPrefs.SetInt("GoldenKittyCreditEarnedLastRun", 0);
			}
			
			return PlayerPrefs.GetInt("GoldenKittyCreditEarnedLastRun");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("GoldenKittyCreditEarnedLastRun", value);
		}
	}
	
	private bool					isSocialEnabled = false;
	public bool IsSocialEnabled
	{
		get { return isSocialEnabled; }
	}
	
	public Action<bool>						socialLoginResponse;
	
	private ILeaderboard					scoreLeaderboard;
	public const string						ScoreLeaderboardID = "sku.jonesonfire.scoreleaderboard";

	public Action<bool>						getScoreLeaderboardResponse;
	public Action<IUserProfile[]>			getScoreLeaderboardUsersResponse;

	public Action<bool>						scoreReportResponse;
	
	/// <summary>
	/// SendScoreToLeaderboard writes this even when social features are off.
	/// </summary>
	public int LastLeaderboardScore
	{
		get
		{
			if(!PlayerPrefs.HasKey("LastLeaderboardScore"))
			{
				PlayerPrefs.SetInt("LastLeaderboardScore", 0);
			}
			
			return PlayerPrefs.GetInt("LastLeaderboardScore");
		}
		
		protected set
		{
			PlayerPrefs.SetInt("LastLeaderboardScore", value);
		}
	}
	
	/// <summary>
	/// Unlike the other counters, this one has a public setter.
	/// </summary>
	public int HighestLeaderboardScore
	{
		get
		{
			if(!PlayerPrefs.HasKey("HighestLeaderboardScore"))
			{
				PlayerPrefs.SetInt("HighestLeaderboardScore", 0);
			}
			
			return PlayerPrefs.GetInt("HighestLeaderboardScore");
		}
		
		set
		{
			PlayerPrefs.SetInt("HighestLeaderboardScore", value);
		}
	}
	
	/// <summary>
	/// Plain holder for one leaderboard row; the constructor copies its four arguments into the
	/// fields.
	/// </summary>
	public class LeaderboardEntry
	{
		public int		rank;
		public long		score;
		public string	formattedScore;
		public string	username;
		
		public LeaderboardEntry(int newRank, long newScore, string newFormattedScore, string newUsername)
		{
			rank = newRank;
			score = newScore;
			username = newUsername;
			formattedScore = newFormattedScore;
		}
	}
	
	private void Awake()
	{
		singleton = this;
	}
	
	private void Start()
	{
		if(!Social.localUser.authenticated)
		{
			// The result comes back through socialLoginResponse, which OnEnable has already
			// subscribed to, because Unity runs OnEnable before Start.
			Social.localUser.Authenticate(socialLoginResponse);
		}
		else if(!isSocialEnabled)
		{
			// When the user is already signed in, the handler is called directly instead of
			// waiting for a callback.
			SocialLoginResponseHandler(true);
		}
	}
	
	// Subscribers
	private void OnEnable()
	{
		// Each enable adds the handler once and each disable removes it, so re-enabling does not
		// stack duplicate handlers.
		socialLoginResponse += SocialLoginResponseHandler;
	}

	private void OnDisable()
	{
		socialLoginResponse -= SocialLoginResponseHandler;
	}
	
	// Public functions
	
	public void AddToKittiesRescued(int additionalKitties)
	{
		// Each kitty is reported to metrics one at a time; a count of 0 changes nothing.
		for(int i = 0; i < additionalKitties; i++)
		{
			MetricsManager.Singleton.SavedKitty(false);
		}
		
		CurKittiesRescued = CurKittiesRescued + additionalKitties;
	}
	
	public void AddToGoldenKittiesRescued(int additionalKitties)
	{
		for(int i = 0; i < additionalKitties; i++)
		{
			MetricsManager.Singleton.SavedKitty(true);
		}
		
		CurGoldenKittiesRescued = CurGoldenKittiesRescued + additionalKitties;
	}
	
	public void AddPurchasedKittyCredits(int credits)
	{
		// Purchased and earned credits land in the same balance.
		CurKittyCredit = CurKittyCredit + credits;
	}
	
	public void AddEarnedKittyCredits(int credits)
	{
		CurKittyCredit = CurKittyCredit + credits;
	}

	public void AddPurchasedGoldenKittyCredits(int credits)
	{
		CurGoldenKittyCredit = CurGoldenKittyCredit + credits;
	}
	
	public void AddEarnedGoldenKittyCredits(int credits)
	{
		CurGoldenKittyCredit = CurGoldenKittyCredit + credits;
	}
	
	public void RemoveSpentKittyCredits(int credits)
	{
		// Removing more than the balance empties it rather than failing: 5 − 8 writes −3, then the
		// clamp below sets 0.
		CurKittyCredit = CurKittyCredit - credits;
		if(CurKittyCredit < 0)
		{
			CurKittyCredit = 0;
		}
	}
	
	public void RemoveSpentGoldenKittyCredits(int credits)
	{
		CurGoldenKittyCredit = CurGoldenKittyCredit - credits;
		if(CurGoldenKittyCredit < 0)
		{
			CurGoldenKittyCredit = 0;
		}
	}
	
	private void AddKittyCreditsForLastZone()
	{
		// Relies on UpdateKittyCountsForZoneCompletion having run first, or the last-zone counts
		// are stale. Example: hazard level 5 gives a multiplier of 2 × 2 = 4, so 6 kitties earn 24
		// credits.
		int thisZoneEarn = BonusMultForLastHazardLevel * KittiesRescuedLastZone;
		KittyCreditEarnedLastZone = thisZoneEarn;
		CurKittyCreditEarnedInRun += thisZoneEarn;
		AddEarnedKittyCredits(thisZoneEarn);
		// Only the regular run total is sent to the leaderboard; golden credits are not.
		SendScoreToLeaderboard(Singleton.CurKittyCreditEarnedInRun);
		
		thisZoneEarn = BonusMultForLastHazardLevel * GoldenKittiesRescuedLastZone;
		GoldenKittyCreditEarnedLastZone = thisZoneEarn;
		CurGoldenKittyCreditEarnedInRun += thisZoneEarn;
		AddEarnedGoldenKittyCredits(thisZoneEarn);
	}
	
	private void UpdateKittyCountsForZoneCompletion()
	{
		// The count is snapshotted before being added to the run, and the live counter is zeroed
		// last.
		KittiesRescuedLastZone = CurKittiesRescued;
		CurKittiesRescuedInRun += KittiesRescuedLastZone;
		CurKittiesRescued = 0;
		
		GoldenKittiesRescuedLastZone = CurGoldenKittiesRescued;
		CurGoldenKittiesRescuedInRun += GoldenKittiesRescuedLastZone;
		CurGoldenKittiesRescued = 0;
	}
	
	private void CreateLeaderboards()
	{
		if(!isSocialEnabled)
		{
			return;
		}
		
		// This runs only after a successful login has set isSocialEnabled.
		scoreLeaderboard = Social.CreateLeaderboard();
	
		if(scoreLeaderboard != null)
		{
			scoreLeaderboard.id = ScoreLeaderboardID;
		}
	}
	
	public bool ShowLeaderboard()
	{
		// Returns false instead of opening the UI when social features are off or no leaderboard
		// was created.
		if(!isSocialEnabled || scoreLeaderboard == null)
		{
			return false;
		}
		
		Social.ShowLeaderboardUI();
		
		return true;
	}
	
	public bool SendScoreToLeaderboard(int newScore)
	{
		// The score is recorded locally first; the return value only tells whether social features
		// and a leaderboard are available.
		LastLeaderboardScore = newScore;
		
		if(!isSocialEnabled || scoreLeaderboard == null)
		{
			return false;
		}
		
		return true;
	}
	
	private void SocialLoginResponseHandler(bool response)
	{
		// On every other platform the handler ignores the result, so isSocialEnabled stays false
		// and the leaderboard methods return false. A failed login also leaves the flag unchanged.
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		if(response)
		{
			isSocialEnabled = true;
			CreateLeaderboards();
		}
	}
	
	public void PlayerDivedIntoFirehouse()
	{
		// Counts must be updated before credits are computed from them.
		UpdateKittyCountsForZoneCompletion();
		
		AddKittyCreditsForLastZone();
	}
	
	public void PlayerDying()
	{
	}
	
	public void PlayerDied()
	{
		// After a continue, nothing is reset, so the zone and run totals carry on.
		if(!GameStateManager.Singleton.PlayerContinuedAfterDeath)
		{
			UpdateKittyCountsForZoneCompletion();
			
			AddKittyCreditsForLastZone();
			
			KittiesRescuedLastRun = CurKittiesRescuedInRun;
			CurKittiesRescuedInRun = 0;
			
			GoldenKittiesRescuedLastRun = CurGoldenKittiesRescuedInRun;
			CurGoldenKittiesRescuedInRun = 0;
			
			KittyCreditEarnedLastRun = CurKittyCreditEarnedInRun;
			CurKittyCreditEarnedInRun = 0;
			
			GoldenKittyCreditEarnedLastRun = CurGoldenKittyCreditEarnedInRun;
			CurGoldenKittyCreditEarnedInRun = 0;
			
			// This sends the same run total that AddKittyCreditsForLastZone just sent, so
			// LastLeaderboardScore ends up holding the finished run's credits.
			SendScoreToLeaderboard(Singleton.KittyCreditEarnedLastRun);
		}
	}
	
	public void ResetPlayerProgress()
	{
		// Only rescue counts are zeroed; credit balances and credit-earned totals stay as they
		// are.
		CurKittiesRescued = 0;
		CurGoldenKittiesRescued = 0;
		
		CurKittiesRescuedInRun = 0;
		CurGoldenKittiesRescuedInRun = 0;
		KittiesRescuedLastRun = 0;
		GoldenKittiesRescuedLastRun = 0;
	
		KittiesRescuedLastZone = 0;
		GoldenKittiesRescuedLastZone = 0;
		
		KittiesRescuedLastRun = 0;
		GoldenKittiesRescuedLastRun = 0;
	}
}
