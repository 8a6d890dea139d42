/*
 * Keeps the player's persistent progress and run state: upgrade levels, lives, purchased perks,
 * daily and tweet reward timing, and the tutorial and death-celebration flags, each mirrored into
 * PlayerPrefs as it changes. Awake creates any missing PlayerPrefs keys with defaults and then
 * loads them through the property setters. Start seeds the pickup timers. Update counts level time
 * and raises spawn requests, which other code reads and clears through GoldenKittyWasSpawned and
 * PowerupWasSpawned. A death runs PlayerDying, then optionally PlayerWantsToContinue, then
 * PlayerDied; the playerContinuedAfterDeath flag set by the first two decides whether the last
 * refills lives.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour 
{
	/// <summary>
	/// Upper bounds checked by the matching setters; a value above its bound is ignored rather than
	/// clamped.
	/// </summary>
	public const int TakeMoreDamageAbilityLevelMax = 3;
	public const int ChargeJumpAbilityLevelMax = 2;
	public const int RegenerationAbilityLevelMax = 3;
	public const int AirChargeAbilityLevelMax = 2;
	public const int KittyMagnetPickupLevelMax = 3;
	public const int HealthPickupLevelMax = 3;
	public const int InvulnPickupLevelMax = 3;
	public const int ExtraHealthBoostLevelMax = 3;
	public const int KittyMagnetBoostLevelMax = 3;
	public const int InvulnBoostLevelMax = 3;
	public const int NumLivesMax = 9;
	public const int NumLivesDefault = 3;

	/// <summary>
	/// Respawn intervals in seconds, each pair passed to Random.Range; the Fast pair applies once a
	/// pickup's level is 2 or more.
	/// </summary>
	private const float TimeToNextGoldenKittyMin = 15.0f;
	private const float TimeToNextGoldenKittyMax = 45.0f;
	private const float TimeToNextPowerupMin = 5.0f;
	private const float TimeToNextPowerupMax = 120.0f;
	private const float TimeToNextPowerupFastMin = 1.0f;
	private const float TimeToNextPowerupFastMax = 60.0f;

	/// <summary>
	/// Assigned in Awake, so Singleton is null until an instance has woken and then refers to the
	/// most recently woken one.
	/// </summary>
	static GameStateManager singleton = null;
	static public GameStateManager Singleton { get { return singleton; } }

	public string NextLevel;

	private int takeMoreDamageAbilityLevel;
	public int TakeMoreDamageAbilityLevel 
	{
		get
		{
			return takeMoreDamageAbilityLevel;
		}
		set
		{
			// Only the upper bound is checked: setting 4 is ignored and leaves both the field and
			// PlayerPrefs unchanged, while a negative value is stored as is. The other level
			// setters below follow the same rule with their own maximum.
			if(value <= TakeMoreDamageAbilityLevelMax)
			{
				takeMoreDamageAbilityLevel = value;
				PlayerPrefs.SetInt("TakeMoreDamageAbilityLevel", value);
			}
		}
	}

	private int chargeJumpAbilityLevel;
	public int ChargeJumpAbilityLevel 
	{
		get
		{
			return chargeJumpAbilityLevel;
		}
		set
		{
			if(value <= ChargeJumpAbilityLevelMax)
			{
				chargeJumpAbilityLevel = value;
				PlayerPrefs.SetInt("ChargeJumpAbilityLevel", value);
			}
		}
	}

	private int regenerationAbilityLevel;
	public int RegenerationAbilityLevel 
	{
		get
		{
			return regenerationAbilityLevel;
		}
		set
		{
			if(value <= RegenerationAbilityLevelMax)
			{
				regenerationAbilityLevel = value;
				PlayerPrefs.SetInt("RegenerationAbilityLevel", value);
			}
		}
	}

	private int airChargeAbilityLevel;
	public int AirChargeAbilityLevel 
	{
		get
		{
			return airChargeAbilityLevel;
		}
		set
		{
			if(value <= AirChargeAbilityLevelMax)
			{
				airChargeAbilityLevel = value;
				PlayerPrefs.SetInt("AirChargeAbilityLevel", value);
			}
		}
	}

	private int kittyMagnetPickupLevel;
	public int KittyMagnetPickupLevel 
	{
		get
		{
			return kittyMagnetPickupLevel;
		}
		set
		{
			if(value <= KittyMagnetPickupLevelMax)
			{
				kittyMagnetPickupLevel = value;
				PlayerPrefs.SetInt("KittyMagnetPickupLevel", value);
			}
		}
	}

	private int healthPickupLevel;
	public int HealthPickupLevel 
	{
		get
		{
			return healthPickupLevel;
		}
		
		set
		{
			if(value <= HealthPickupLevelMax)
			{
				healthPickupLevel = value;
				PlayerPrefs.SetInt("HealthPickupLevel", value);
			}
		}
	}

	private int invulnPickupLevel;
	public int InvulnPickupLevel 
	{
		get
		{
			return invulnPickupLevel;
		}
		set
		{
			if(value <= InvulnPickupLevelMax)
			{
				invulnPickupLevel = value;
				PlayerPrefs.SetInt("InvulnPickupLevel", value);
			}
		}
	}

	private int extraHealthBoostLevel;
	public int ExtraHealthBoostLevel 
	{
		get
		{
			return extraHealthBoostLevel;
		}
		set
		{
			if(value <= ExtraHealthBoostLevelMax)
			{
				extraHealthBoostLevel = value;
				PlayerPrefs.SetInt("ExtraHealthBoostLevel", value);
			}
		}
	}

	private int kittyMagnetBoostLevel;
	public int KittyMagnetBoostLevel 
	{
		get
		{
			return kittyMagnetBoostLevel;
		}
		set
		{
			if(value <= KittyMagnetBoostLevelMax)
			{
				kittyMagnetBoostLevel = value;
				PlayerPrefs.SetInt("KittyMagnetBoostLevel", value);
			}
		}
	}

	private int invulnBoostLevel;
	public int InvulnBoostLevel 
	{
		get
		{
			return invulnBoostLevel;
		}
		set
		{
			if(value <= InvulnBoostLevelMax)
			{
				invulnBoostLevel = value;
				PlayerPrefs.SetInt("InvulnBoostLevel", value);
			}
		}
	}

	private int numLives;
	public int NumLives
	{
		get
		{
			return numLives;
		}
		
		set
		{
			// Values above NumLivesMax are ignored; a value that passes is clamped at zero, so
			// decrementing from 0 gives -1 and stores 0.
			if(value <= NumLivesMax)
			{
				numLives = value;

				if(numLives < 0) numLives = 0;
				PlayerPrefs.SetInt("NumLives", numLives);
			}
		}
	}

	private bool hasKittyDoubler;
	public bool HasKittyDoubler
	{
		get
		{
			return hasKittyDoubler;
		}
		
		set
		{
			hasKittyDoubler = value;

			// Stored as 1 or 0 because PlayerPrefs has no bool type; HasNineLives below is stored
			// the same way.
			if(hasKittyDoubler)
			{
				PlayerPrefs.SetInt("HasKittyDoubler", 1);
			} 
			else
			{
				PlayerPrefs.SetInt("HasKittyDoubler", 0);
			}
		}
	}

	private bool hasNineLives;
	public bool HasNineLives
	{
		get
		{
			return hasNineLives;
		}
		
		set
		{
			hasNineLives = value;

			if(hasNineLives)
			{
				PlayerPrefs.SetInt("HasNineLives", 1);
			} 
			else
			{
				PlayerPrefs.SetInt("HasNineLives", 0);
			}
		}
	}

	/// <summary>
	/// Single request slot holding the last pickup type whose timer fired, until PowerupWasSpawned
	/// sets it back to Invalid.
	/// </summary>
	private PowerupPickup.PowerupType shouldSpawnPowerup;
	public PowerupPickup.PowerupType ShouldSpawnPowerup { get{return shouldSpawnPowerup; } }

	/// <summary>
	/// Stays true once the golden kitty timer fires, until GoldenKittyWasSpawned clears it.
	/// </summary>
	private bool shouldSpawnGoldenKitty;
	public bool ShouldSpawnGoldenKitty { get{return shouldSpawnGoldenKitty; } }

	public int SmallDailyGKRewardAmount = 2;
	public int LargeDailyGKRewardAmount = 5;

	/// <summary>
	/// Seconds left until each spawn; they start at zero, so the seeding call in Start fires them
	/// all at once.
	/// </summary>
	private float timeToNextGoldenKitty;
	private float timeToNextInvulnPowerup;
	private float timeToNextHealthPowerup;
	private float timeToNextKittyMagnetPowerup;

	/// <summary>
	/// Seconds accumulated from each frame's Time.deltaTime in Update.
	/// </summary>
	private float curLevelTime;
	public float CurLevelTime { get{ return curLevelTime; } } 


	public bool IsTimeForRewardedTweet
	{
		get 
		{
			System.DateTime curTime = System.DateTime.Now;
			
			// The last reward time is read from PlayerPrefs only while the cached field still
			// holds MinValue; on first run the key is created with a fixed past date, so the
			// reward is due at once.
			if(lastRewardedTweetDate == System.DateTime.MinValue)
			{
				if(!PlayerPrefs.HasKey("LastRewardedTweetTime"))
				{
					System.DateTime newTime = new System.DateTime(2002, 3, 5); 
					PlayerPrefs.SetString("LastRewardedTweetTime", newTime.ToBinary().ToString());
				}
				
				long lastRewardTime;
				// Stored as DateTime.ToBinary text, so it is parsed back with Convert.ToInt64 and
				// DateTime.FromBinary.
				lastRewardTime = System.Convert.ToInt64(PlayerPrefs.GetString("LastRewardedTweetTime"));
				
				lastRewardedTweetDate = System.DateTime.FromBinary(lastRewardTime);
				
			}
			
			System.TimeSpan timeElapsed = curTime.Subtract(lastRewardedTweetDate);
			
			// TimeSpan.Hours is only the hours component, so this is true from 23 hours on: 23h 0m
			// gives Hours 23, 25h gives Days 1, and 22h 59m gives neither. A negative span, when
			// the clock is behind the stored time, returns false.
			if(timeElapsed.Hours >= 23 || timeElapsed.Days >= 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	} 

	public void RewardedTweetTweeted()
	{
		// Only a tweet made while the reward is due pays 3 golden kitty credits and restarts the
		// window; both cases are reported to MetricsManager, with the first argument telling
		// whether it was rewarded.
		if(IsTimeForRewardedTweet)
		{
			MetricsManager.Singleton.ScoreTweet(true, false);

			ScoreManager.Singleton.AddEarnedGoldenKittyCredits(3);
			lastRewardedTweetDate = System.DateTime.Now;
			PlayerPrefs.SetString("LastRewardedTweetTime", lastRewardedTweetDate.ToBinary().ToString());
		}
		else
		{
			MetricsManager.Singleton.ScoreTweet(false, false);
		}
	}

	/// <summary>
	/// MinValue marks that PlayerPrefs has not been read yet.
	/// </summary>
	private System.DateTime lastRewardedTweetDate = System.DateTime.MinValue;

	/// <summary>
	/// Uses the same lazy load and 23-hour rule as IsTimeForRewardedTweet, but with its own key and
	/// with lastRewardDate as the cache, which DailyRewardDisplayed updates.
	/// </summary>
	public bool IsTimeForDailyRewards
	{
		get 
		{
			System.DateTime curTime = System.DateTime.Now;

			if(lastRewardDate == System.DateTime.MinValue)
			{
				if(!PlayerPrefs.HasKey("LastDailyRewardsTime"))
				{
					System.DateTime newTime = new System.DateTime(2002, 3, 5); 
					PlayerPrefs.SetString("LastDailyRewardsTime", newTime.ToBinary().ToString());
				}

				long lastRewardTime;
				lastRewardTime = System.Convert.ToInt64(PlayerPrefs.GetString("LastDailyRewardsTime"));

				lastRewardDate = System.DateTime.FromBinary(lastRewardTime);

			}

			System.TimeSpan timeElapsed = curTime.Subtract(lastRewardDate);

			if(timeElapsed.Hours >= 23 || timeElapsed.Days >= 1)
			{
				return true;
			} 
			else
			{
				return false;
			}
		}
	} 

	private System.DateTime lastRewardDate = System.DateTime.MinValue;

	/// <summary>
	/// Persisted as ints under CurDailyReward; values below OneTimeRewards are cleared back to None
	/// after display.
	/// </summary>
	public enum DailyRewards : int
	{
		None = 0,
		SmallGKAmount = 1,
		LargeGKAmount = 2,
		OneTimeRewards = 3,

	}

	private DailyRewards curDailyReward;
	public DailyRewards CurDailyReward 
	{
		get
		{
			if(!PlayerPrefs.HasKey("CurDailyReward"))
			{
				PlayerPrefs.SetInt("CurDailyReward", 0);
			}

			// Every read reloads the stored reward and, while the daily window is due, rolls a new
			// one and writes it through the setter, so repeated reads before DailyRewardDisplayed
			// can give different results.
			CurDailyReward = (DailyRewards) PlayerPrefs.GetInt("CurDailyReward");
			if(IsTimeForDailyRewards)
			{
				float random = Random.value;

				// Random.value lies between 0 and 1, so roughly one draw in five gives the large
				// amount and the rest give the small one.
				if(random <= 0.2f)
				{
					CurDailyReward = DailyRewards.LargeGKAmount;
				}
				else
				{
					CurDailyReward = DailyRewards.SmallGKAmount;
				}
			}

			return curDailyReward;
		}

		protected set
		{
			curDailyReward = value;
			PlayerPrefs.SetInt("CurDailyReward", (int) value);
		}
	}

	public void DailyRewardDisplayed()
	{
		// Pays from the field set by the last CurDailyReward read, so that property must be read
		// first; None and OneTimeRewards pay nothing here.
		if(curDailyReward == DailyRewards.SmallGKAmount)
		{
			ScoreManager.Singleton.AddEarnedGoldenKittyCredits(SmallDailyGKRewardAmount);
		}
		else if(curDailyReward == DailyRewards.LargeGKAmount)
		{
			ScoreManager.Singleton.AddEarnedGoldenKittyCredits(LargeDailyGKRewardAmount);
		}

		// store time regardless
		lastRewardDate  = System.DateTime.Now;		
		// Recording the time closes the due window, so the CurDailyReward read below returns the
		// stored value without re-rolling.
		PlayerPrefs.SetString("LastDailyRewardsTime", lastRewardDate.ToBinary().ToString());
		Debug.Log("Saved lastrewardDate!");
		WiiUSaver.SaveToWiiU();

		// Small and large rewards are cleared to None once shown; OneTimeRewards and anything
		// above it stay stored.
		if(CurDailyReward < DailyRewards.OneTimeRewards)
		{
			CurDailyReward = DailyRewards.None;
		}

	}

	public bool IsTimeForTutorial
	{
		get 
		{
			int tutorialStatus = 0;
			// A missing key counts as due, so a fresh install starts with the tutorial;
			// TutorialCompleted and ResetPlayerProgress write this key.
			if(!PlayerPrefs.HasKey("IsTimeForTutorial"))
			{
				PlayerPrefs.SetInt("IsTimeForTutorial", 1);
			}
			
			tutorialStatus = PlayerPrefs.GetInt("IsTimeForTutorial");
			if(tutorialStatus > 0)
			{
				return true;
			} 
			else
			{
				return false;
			}
		}

		protected set
		{
			if(value)
			{
				PlayerPrefs.SetInt("IsTimeForTutorial", 1);
			} 
			else
			{
				PlayerPrefs.SetInt("IsTimeForTutorial", 0);
			}
		}
	}

	public bool DeathCelebrationRequired
	{
		get 
		{
			// A missing key defaults to no celebration; PlayerDying sets it when lives run out,
			// and DeathCelebrationCompleted or a continue clears it.
			if(!PlayerPrefs.HasKey("DoDeathCelebration"))
			{
				PlayerPrefs.SetInt("DoDeathCelebration", 0);
			}

			int doCelebration = PlayerPrefs.GetInt("DoDeathCelebration");
			if(doCelebration <= 0)
			{
				return false;
			} 
			else
			{
				return true;
			}
		}

		protected set
		{
			if(!value)
			{
				PlayerPrefs.SetInt("DoDeathCelebration", 0);
			} 
			else
			{
				PlayerPrefs.SetInt("DoDeathCelebration", 1);
			}
		}
	}

	public bool IsGameLevel
	{
		get
		{
			// Decided by the loaded scene name: the three listed scenes are not game levels, and
			// every other scene is.
			if(Application.loadedLevelName == "Initial Loading Screen" || Application.loadedLevelName == "Initial Firehouse" || Application.loadedLevelName == "Tutorial Zone")
			{
				return false;
			}
			else
			{
				return true;
			}

		}
	}

	private bool perfSaverMode;
	public bool PerfSaverMode
	{
		get
		{
			return perfSaverMode;
		}

		set
		{
			// Writes PlayerPrefs only on a change; Awake sets the field directly, so loading never
			// triggers a write.
			if(value != perfSaverMode)
			{
				perfSaverMode = value;

				if(value)
				{
					PlayerPrefs.SetInt("PerfSaverMode", 1);
				} 
				else
				{
					PlayerPrefs.SetInt("PerfSaverMode", 0);
				}
			}
		}
	}

	/// <summary>
	/// Set by PlayerDying and PlayerWantsToContinue, and read by PlayerDied here and by
	/// HazardManager.PlayerDied.
	/// </summary>
	private bool playerContinuedAfterDeath;
	public bool PlayerContinuedAfterDeath
	{
		get
		{
			return playerContinuedAfterDeath;
		}
	}

	void Awake()
	{
		singleton = this;

		// Every key must exist before the loads below read it with PlayerPrefs.GetInt; lives
		// default to NumLivesDefault and everything else to 0.
		if(!PlayerPrefs.HasKey("TakeMoreDamageAbilityLevel"))
		{
			PlayerPrefs.SetInt("TakeMoreDamageAbilityLevel", 0);
		}
		if(!PlayerPrefs.HasKey("ChargeJumpAbilityLevel"))
		{
			PlayerPrefs.SetInt("ChargeJumpAbilityLevel", 0);
		}
		if(!PlayerPrefs.HasKey("RegenerationAbilityLevel"))
		{
			PlayerPrefs.SetInt("RegenerationAbilityLevel", 0);
		}
		if(!PlayerPrefs.HasKey("AirChargeAbilityLevel"))
		{
			PlayerPrefs.SetInt("AirChargeAbilityLevel", 0);
		}

		if(!PlayerPrefs.HasKey("KittyMagnetPickupLevel"))
		{
			PlayerPrefs.SetInt("KittyMagnetPickupLevel", 0);
		}
		if(!PlayerPrefs.HasKey("HealthPickupLevel"))
		{
			PlayerPrefs.SetInt("HealthPickupLevel", 0);
		}
		if(!PlayerPrefs.HasKey("InvulnPickupLevel"))
		{
			PlayerPrefs.SetInt("InvulnPickupLevel", 0);
		}

		if(!PlayerPrefs.HasKey("ExtraHealthBoostLevel"))
		{
			PlayerPrefs.SetInt("ExtraHealthBoostLevel", 0);
		}
		if(!PlayerPrefs.HasKey("KittyMagnetBoostLevel"))
		{
			PlayerPrefs.SetInt("KittyMagnetBoostLevel", 0);
		}
		if(!PlayerPrefs.HasKey("InvulnBoostLevel"))
		{
			PlayerPrefs.SetInt("InvulnBoostLevel", 0);
		}

		if(!PlayerPrefs.HasKey("NumLives"))
		{
			PlayerPrefs.SetInt("NumLives", NumLivesDefault);
		}

		if(!PlayerPrefs.HasKey("HasKittyDoubler"))
		{
			PlayerPrefs.SetInt("HasKittyDoubler", 0);
		}

		if(!PlayerPrefs.HasKey("HasNineLives"))
		{
			PlayerPrefs.SetInt("HasNineLives", 0);
		}

		if(!PlayerPrefs.HasKey("PerfSaverMode"))
		{
			PlayerPrefs.SetInt("PerfSaverMode", 0);
		}

		// Loading through the setters writes each value back to PlayerPrefs; a stored level above
		// its maximum is ignored, leaving the field at 0 while the stored value stays.
		TakeMoreDamageAbilityLevel = PlayerPrefs.GetInt("TakeMoreDamageAbilityLevel");
		ChargeJumpAbilityLevel = PlayerPrefs.GetInt("ChargeJumpAbilityLevel");
		RegenerationAbilityLevel = PlayerPrefs.GetInt("RegenerationAbilityLevel");
		AirChargeAbilityLevel = PlayerPrefs.GetInt("AirChargeAbilityLevel");

		KittyMagnetPickupLevel = PlayerPrefs.GetInt("KittyMagnetPickupLevel");
		HealthPickupLevel = PlayerPrefs.GetInt("HealthPickupLevel");
		InvulnPickupLevel = PlayerPrefs.GetInt("InvulnPickupLevel");

		ExtraHealthBoostLevel = PlayerPrefs.GetInt("ExtraHealthBoostLevel");
		KittyMagnetBoostLevel = PlayerPrefs.GetInt("KittyMagnetBoostLevel");
		InvulnBoostLevel = PlayerPrefs.GetInt("InvulnBoostLevel");
		NumLives = PlayerPrefs.GetInt("NumLives");

		int hasKittyDoubler = PlayerPrefs.GetInt("HasKittyDoubler");
		if(hasKittyDoubler > 0)
		{
			HasKittyDoubler = true;
		}
		else
		{
			HasKittyDoubler = false;
		}

		int hasNineLives = PlayerPrefs.GetInt("HasNineLives");
		if(hasNineLives > 0)
		{
			HasNineLives = true;
		}
		else
		{
			HasNineLives = false;
		}

		int perfSaver = PlayerPrefs.GetInt("PerfSaverMode");
		if(perfSaver > 0)
		{
			perfSaverMode = true;
		}
		else
		{
			perfSaverMode = false;
		}

		WiiUCore.homeMenuEnabled = true;
	}

	// Use this for initialization
	void Start () 
	{
		// A zero delta with spawns blocked fires every timer once, giving each a fresh random
		// interval without raising any spawn request.
		UpdatePowerupSpawnTimers(0.0f, true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		float deltaTime = Time.deltaTime;

		curLevelTime += deltaTime;
		UpdatePowerupSpawnTimers(deltaTime);
	}

	/// <summary>
	/// Counts each timer down by deltaTime; when one reaches zero it is re-armed from the pickup's
	/// current level and, unless blockSpawns is set, raises its request. Health, Invuln and
	/// KittyMagnet share one slot, so when several fire in the same call the later one overwrites
	/// the earlier.
	/// </summary>
	private void UpdatePowerupSpawnTimers(float deltaTime, bool blockSpawns = false)
	{
		// Gold ---------------------------------------
		timeToNextGoldenKitty -= deltaTime;

		if(timeToNextGoldenKitty <= 0.0f)
		{
			// The golden kitty interval does not depend on any level: it is always drawn from 15
			// to 45 seconds.
			timeToNextGoldenKitty = Random.Range(TimeToNextGoldenKittyMin, TimeToNextGoldenKittyMax);

			if(!blockSpawns)
			{
				shouldSpawnGoldenKitty = true;
			}
		}

		// Health ---------------------------------------
		timeToNextHealthPowerup -= deltaTime;

		if(timeToNextHealthPowerup <= 0.0f)
		{
			// Level 2 or more re-arms in 1 to 60 seconds, level 1 in 5 to 120, and level 0 in
			// 10000 seconds, about 2.8 hours; the request is raised in all three cases.
			if(HealthPickupLevel >= 2)
			{
				timeToNextHealthPowerup = Random.Range(TimeToNextPowerupFastMin, TimeToNextPowerupFastMax);
			} 
			else if(HealthPickupLevel == 1)
			{
				timeToNextHealthPowerup = Random.Range(TimeToNextPowerupMin, TimeToNextPowerupMax);
			}
			else
			{
				timeToNextHealthPowerup = 10000.0f;
			}

			if(!blockSpawns)
			{
				shouldSpawnPowerup = PowerupPickup.PowerupType.Health;
			}
		}

		// Invuln ---------------------------------------
		timeToNextInvulnPowerup -= deltaTime;
		
		if(timeToNextInvulnPowerup <= 0.0f)
		{
			// Same level rule as the health timer, using InvulnPickupLevel.
			if(InvulnPickupLevel >= 2)
			{
				timeToNextInvulnPowerup = Random.Range(TimeToNextPowerupFastMin, TimeToNextPowerupFastMax);
			} 
			else if(InvulnPickupLevel == 1)
			{
				timeToNextInvulnPowerup = Random.Range(TimeToNextPowerupMin, TimeToNextPowerupMax);
			}
			else
			{
				timeToNextInvulnPowerup = 10000.0f;
			}

			if(!blockSpawns)
			{
				shouldSpawnPowerup = PowerupPickup.PowerupType.Invuln;
			}
		}

		// Kitty Magnet ---------------------------------------
		timeToNextKittyMagnetPowerup -= deltaTime;
		
		if(timeToNextKittyMagnetPowerup <= 0.0f)
		{
			// Same level rule again, using KittyMagnetPickupLevel.
			if(KittyMagnetPickupLevel >= 2)
			{
				timeToNextKittyMagnetPowerup = Random.Range(TimeToNextPowerupFastMin, TimeToNextPowerupFastMax);
			} 
			else if(KittyMagnetPickupLevel == 1)
			{
				timeToNextKittyMagnetPowerup = Random.Range(TimeToNextPowerupMin, TimeToNextPowerupMax);
			}
			else
			{
				timeToNextKittyMagnetPowerup = 10000.0f;
			}

			if(!blockSpawns)
			{
				shouldSpawnPowerup = PowerupPickup.PowerupType.KittyMagnet;
			}
		}
	}

	public void GoldenKittyWasSpawned()
	{
		// Clears the request, so ShouldSpawnGoldenKitty reads false until the timer fires again.
		shouldSpawnGoldenKitty = false;
	}

	public void PowerupWasSpawned()
	{
		shouldSpawnPowerup = PowerupPickup.PowerupType.Invalid;
	}

	public void TutorialCompleted()
	{
		IsTimeForTutorial = false;
	}

	public void DeathCelebrationCompleted()
	{
		DeathCelebrationRequired = false;
	}

	public void PlayerDivedIntoFirehouse()
	{

	}

	public void PlayerDying()
	{
		// Reads and then writes through the property, so the decremented count is also saved to
		// PlayerPrefs.
		NumLives--;
		
		// With lives left the run goes on; at 0 the player is marked as not continued and the
		// death celebration is flagged.
		if(NumLives > 0)
		{
			playerContinuedAfterDeath = true;
			// continue regularly
		} 
		else
		{
			playerContinuedAfterDeath = false;
			DeathCelebrationRequired = true;
		}
	}

	public void PlayerDied()
	{
		// Lives are refilled only when the player did not continue: NumLivesMax with HasNineLives,
		// NumLivesDefault otherwise.
		if(!PlayerContinuedAfterDeath)
		{
			// give player a bonus life for paying
			if(Singleton.HasNineLives)
			{
				NumLives = NumLivesMax;
			}
			else
			{
				NumLives = NumLivesDefault;
			}

			MetricsManager.Singleton.Died();
		}
	}

	public bool PlayerWantsToContinue(bool continueWasRealMoney = false)
	{
		// The cost is twice the hazard level, so at level 4 a continue needs 8 credits. When
		// continueWasRealMoney is true the balance check is skipped, and the same amount is still
		// passed to RemoveSpentGoldenKittyCredits.
		if(continueWasRealMoney || ScoreManager.Singleton.CurGoldenKittyCredit >= (HazardManager.Singleton.CurHazardLevel * 2))
		{
			ScoreManager.Singleton.RemoveSpentGoldenKittyCredits(HazardManager.Singleton.CurHazardLevel * 2);
			// Marking the continue makes the later PlayerDied keep the lives and lets
			// HazardManager.PlayerDied keep the hazard level.
			playerContinuedAfterDeath = true;

			// give player a bonus life for paying
			if(Singleton.HasNineLives)
			{
				NumLives = NumLivesMax;
			}
			else
			{
				NumLives = NumLivesDefault;
			}
			DeathCelebrationRequired = false;

			MetricsManager.Singleton.Continued(continueWasRealMoney);

			return true;
		}
		else
		{
			return false;
		}
	}

	public void ResetPlayerProgress()
	{
		// Sets every upgrade level and NumLives to 0, not NumLivesDefault, clears the death
		// celebration and makes the tutorial due again; the two purchase flags and PerfSaverMode
		// are left as they are.
		TakeMoreDamageAbilityLevel = 0;
		ChargeJumpAbilityLevel = 0;
		RegenerationAbilityLevel = 0;
		AirChargeAbilityLevel = 0;
		
		KittyMagnetPickupLevel = 0;
		HealthPickupLevel = 0;
		InvulnPickupLevel = 0;
		
		ExtraHealthBoostLevel = 0;
		KittyMagnetBoostLevel = 0;
		InvulnBoostLevel = 0;
		NumLives = 0;
		
		DeathCelebrationRequired = false;

		IsTimeForTutorial = true;
	}

}
