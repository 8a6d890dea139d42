/**< \file
*/

using UnityEngine;


//! \class RunnerSoul
/*!
* A wrapper for the runner class.
*/
public class RunnerSoul : MonoBehaviour
{
	/// <summary>
	/// These are durations in seconds, since Update counts the timers down by Time.deltaTime. Each
	/// warning value is the remaining time at which a RunningOut message is broadcast.
	/// </summary>
	public const float LengthOfKittyMagnet = 10.0f;
	public const float LengthOfKittyMagnetWarning = 5.0f;

	public const float LengthOfInvuln = 10.0f;
	public const float LengthOfInvulnWarning = 5.0f;


	public bool   CanDoubleJump = true;
	public bool   CanWallJump = true;

	public int    MaxHealth = 2;
	public float  TimeToRegenHealth = 5;
	/// <summary>
	/// Regeneration raises health only while it is below this value, so 0 turns regeneration off
	/// whatever TimeToRegenHealth holds.
	/// </summary>
	public int	  HealthToRegenTo;

	private float timeSinceLastHealthRegen;

	private bool isStunned ;
	private bool isSliding ;
	private bool isJumping ;
	private bool isGrounded ;


	private float			invulnTimeRemaining;
	private float			kittyMagnetTimeRemaining;

	private int				curHealth = 2;

	/// <summary>
	/// Unity does not serialize this field. IsGrounded's setter resets it to 0 when the runner
	/// lands.
	/// </summary>
	[System.NonSerialized]
	public float			AirbornTime;

	public SideScrollingRunnerMovement sideScrollingRunnerMovementComp;
	public SideScrollingRunnerPlayerAI sideScrollingRunnerPlayerAIComp;

	public int CurHealth
	{
		get
		{
			return curHealth; 
		}
		set
		{
			// This if wraps the whole block below, so negative values are ignored entirely.
			// Setting the same value again also changes nothing.
			if(value >= 0)
			
			if(curHealth != value)
			{
				// Any real change, damage included, restarts the regeneration timer. Update
				// therefore heals only after TimeToRegenHealth seconds pass without a change.
				timeSinceLastHealthRegen = 0;
			
				curHealth = value;
				if (curHealth > MaxHealth)
				{
					curHealth = MaxHealth;
				}
				
			
				// Death is reported only on the change to 0, because setting 0 again fails the
				// inequality above.
				if (curHealth == 0)
				{
					GlobalManagers.Singleton.PlayerDying();
					
					gameObject.SendMessage("Died");
				}
			}
		}
	}

	public bool IsStunned
	{
		get
		{ 
			return isStunned ; 
		}
		set
		{
			if (isStunned != value)
			{
				isStunned = value;
			}
		}
	}
		
	public bool IsSliding
	{
		get
		{ 
			return isSliding ; 
		}
		set
		{
			if (isSliding != value)
			{
				isSliding = value;
			}
		}
	}
	
	public bool IsJumping
	{
		get
		{ 
			return isJumping ; 
		}
		set
		{
			if (isJumping != value)
			{
				isJumping = value;
			}
		}
	}
	
	public bool IsGrounded
	{
		get
		{ 
			return isGrounded ; 
		}
		set
		{
			if (isGrounded != value)
			{
				isGrounded = value;
				if (isGrounded)
				{
					AirbornTime = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// The runner counts as running only with an AI component present, a nonzero desired direction
	/// and no stun.
	/// </summary>
	public bool IsRunning
	{
		get
		{ 
			if(sideScrollingRunnerPlayerAIComp == null)
			{
				return false;
			}
			
			if(sideScrollingRunnerPlayerAIComp.DesiredMoveDirection == 0)
			{
				return false;
			}
			
			if (IsStunned)
			{
				return false;
			}
		
			return true;
		}
	}
	
	public bool HasInvuln
	{
		get
		{
			if(invulnTimeRemaining > 0)
			{
				return true;
			}
			
			return false;
		}
	}
	
	public bool HasKittyMagnet
	{
		get
		{
			if(kittyMagnetTimeRemaining > 0)
			{
				return true;
			}
			
			return false;
		}
	}
	
	// Use this for initialization
	public void Start ()
	{
		// max health upgrade levels
		if(GameStateManager.Singleton.TakeMoreDamageAbilityLevel == 3)
		{
			// Ability levels 1, 2 and 3 give 3, 4 and 6 health; any other value gives 2.
			MaxHealth = 6;	
		}
		else if(GameStateManager.Singleton.TakeMoreDamageAbilityLevel == 2)
		{
			MaxHealth = 4;	
		}
		else if(GameStateManager.Singleton.TakeMoreDamageAbilityLevel == 1)
		{
			MaxHealth = 3;	
		}
		else
		{
			MaxHealth = 2;	
		}
		
		// Assigning through the property clamps to MaxHealth and restarts the regen timer.
		CurHealth = MaxHealth;
	
		
		// regeneration upgrade level
		if(GameStateManager.Singleton.RegenerationAbilityLevel == 3)
		{
			TimeToRegenHealth = 5.0f;
			HealthToRegenTo = 2;
		}
		else if(GameStateManager.Singleton.RegenerationAbilityLevel == 2)
		{
			TimeToRegenHealth = 8.0f;
			HealthToRegenTo = 2;
			
		}
		else if(GameStateManager.Singleton.RegenerationAbilityLevel == 1)
		{
			TimeToRegenHealth = 12.0f;
			HealthToRegenTo = 2;
		}
		else
		{
			// HealthToRegenTo of 0 means no heal ever happens. The 200 second interval then only
			// paces the health bar refresh in Update.
			TimeToRegenHealth = 200.0f;
			HealthToRegenTo = 0;
		}
		
		timeSinceLastHealthRegen = 0.0f;
				
		
		// only game levels use two stage starting boosts
		if(GameStateManager.Singleton.IsGameLevel == false)
		{
			// Non-game scenes stop here, so the one-shot boost levels below stay unspent.
			return;
		}
		
		
		// extra health boost
		if(GameStateManager.Singleton.ExtraHealthBoostLevel == 3)
		{
			MaxHealth += 4;	
		}
		else if(GameStateManager.Singleton.ExtraHealthBoostLevel == 2)
		{
			MaxHealth += 2;	
		}
		else if(GameStateManager.Singleton.ExtraHealthBoostLevel == 1)
		{
			MaxHealth += 1;	
		}
		// Each boost level is zeroed after use, so it applies once. MaxHealth can then exceed the
		// ability cap: level 3 ability plus a level 3 boost gives 6 + 4 = 10.
		GameStateManager.Singleton.ExtraHealthBoostLevel = 0;
		CurHealth = MaxHealth;
			
		

		// kitty magnet boost
		if(GameStateManager.Singleton.KittyMagnetBoostLevel == 3)
		{
			// 10000 seconds is close to three hours.
			kittyMagnetTimeRemaining = 10000;	
		}
		else if(GameStateManager.Singleton.KittyMagnetBoostLevel == 2)
		{
			kittyMagnetTimeRemaining = 20.0f;	
		}
		else if(GameStateManager.Singleton.KittyMagnetBoostLevel == 1)
		{
			kittyMagnetTimeRemaining = 10.0f;	
		}
		GameStateManager.Singleton.KittyMagnetBoostLevel = 0;
		if(kittyMagnetTimeRemaining > 0)
		{
			gameObject.BroadcastMessage("KittyMagnetActive", true);
		}
		
		
		
		// invuln boost
		if(GameStateManager.Singleton.InvulnBoostLevel == 3)
		{
			invulnTimeRemaining = 10000;	
		}
		else if(GameStateManager.Singleton.InvulnBoostLevel == 2)
		{
			invulnTimeRemaining = 20.0f;	
		}
		else if(GameStateManager.Singleton.InvulnBoostLevel == 1)
		{
			invulnTimeRemaining = 10.0f;	
		}
		GameStateManager.Singleton.InvulnBoostLevel = 0;
		if(invulnTimeRemaining > 0)
		{
			gameObject.BroadcastMessage("InvulnActive", true);
		}
		
	}
	
	// Update is called once per frame
	public void Update ()
	{
		float deltaTime = Time.deltaTime;
		
		// running of all timers
		if(curHealth > 0)
		{
			timeSinceLastHealthRegen += deltaTime;
			// Health rises by one per interval, and only while alive; at 0 health the branch below
			// runs instead.
			if(timeSinceLastHealthRegen >= TimeToRegenHealth)
			{
				if(CurHealth < HealthToRegenTo)
				{
					// Going from 1 to 2 health credits the EscapeFire mission goal.
					if(CurHealth == 1)
					{
						MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.EscapeFire,1);	
					}
					
					
					CurHealth++;
					if(CurHealth > MaxHealth)
					{
						CurHealth = MaxHealth;
					}
                }
				
				// The interval restarts even when no heal was due, and the health bar is refreshed
				// every interval.
				timeSinceLastHealthRegen = 0;
				// make sure our UI updates
				sideScrollingRunnerPlayerAIComp.ForceUpdateHealthBar();
			}
		}
		else
		{
			// NO POWERUPS WHEN DEAD
			invulnTimeRemaining = deltaTime / 2; // keep the flag goign true for an instant
			// With half a frame left, the countdowns below cross zero this same frame and
			// broadcast false. For example, deltaTime 0.02 sets 0.01, and 0.01 minus 0.02 gives
			// -0.01. This repeats on every frame while health is 0.
			kittyMagnetTimeRemaining = deltaTime/ 2;
		}
		
		if(invulnTimeRemaining > 0)
		{
			invulnTimeRemaining -= deltaTime;
			if(invulnTimeRemaining <= 0)
			{
				invulnTimeRemaining = 0;
				gameObject.BroadcastMessage("InvulnActive", false);
			}
			else if((invulnTimeRemaining <= LengthOfInvulnWarning)
				&& ((invulnTimeRemaining + deltaTime) > LengthOfInvulnWarning))
			{
				// The warning fires once, on the frame the time crosses the mark. With deltaTime
				// 0.02, a drop from 5.01 to 4.99 triggers it; the next drop from 4.99 does not.
				gameObject.BroadcastMessage("InvulnRunningOut");
			}
		}
		if(kittyMagnetTimeRemaining > 0)
		{
			kittyMagnetTimeRemaining -= deltaTime;
			if(kittyMagnetTimeRemaining <= 0)
			{
				kittyMagnetTimeRemaining = 0;
				gameObject.BroadcastMessage("KittyMagnetActive", false);
			}
			else if((kittyMagnetTimeRemaining <= LengthOfKittyMagnetWarning)
				&& ((kittyMagnetTimeRemaining + deltaTime) > LengthOfKittyMagnetWarning))
			{
				gameObject.BroadcastMessage("KittyMagnetRunningOut");
			}
			
		}
		
	}
	
	public void ForceDeath()
	{
		// otherwise game won't set Died
		GameStateManager.Singleton.NumLives = 1;
		// Going through the setter raises PlayerDying and the Died message, unless health is
		// already 0.
		CurHealth = 0;
	}
	
	public void EnteringFirehouse()
	{
		CurHealth = MaxHealth;
		
		sideScrollingRunnerPlayerAIComp.ForceUpdateHealthBar();
	}
	
	public void HealthPickedUp()
	{
		if(CurHealth < MaxHealth)
		{
			// default is 1 heart upon heart from a pickup
			int healAmount = 2;
			
			// pickup upgrade level
			if(GameStateManager.Singleton.HealthPickupLevel == 3)
			{
				healAmount = 4;	
			}
			
			// Mission progress counts only the health actually restored. MaxHealth 3, CurHealth 2
			// and healAmount 2 credit 1, and the setter clamps health to 3.
			if((MaxHealth - CurHealth) >= healAmount)
			{
				MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.HealDamage,healAmount);
			}
			else
			{
				MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.HealDamage,(MaxHealth - CurHealth));
			}
			
			CurHealth += healAmount;
        	
			sideScrollingRunnerPlayerAIComp.ForceUpdateHealthBar();
		}
	}
	
	public void InvulnPickedUp()
	{
		// default is 10 seconds
		float invulnAmount = LengthOfInvuln;
		
		// invuln pickup upgrade level
		if(GameStateManager.Singleton.InvulnPickupLevel >= 3)
		{
			// double the length of the invuln
			invulnAmount *= 2.0f;	
		}
				
		
		// Pickups do not stack; the longer of the remaining and the new time is kept. InvulnActive
		// true is broadcast either way.
		if(invulnAmount > invulnTimeRemaining)
		{
			invulnTimeRemaining = invulnAmount;
		}
		
		gameObject.BroadcastMessage("InvulnActive", true);
	}
	
	public void KittyMagnetPickedUp()
	{
		// default is 10 seconds
		float kittyMagnetAmount = LengthOfKittyMagnet;
		
		// kitty magnet pickup upgrade level
		if(GameStateManager.Singleton.KittyMagnetPickupLevel >= 3)
		{
			// double the length of the kitty magnet
			kittyMagnetAmount *= 2.0f;	
		}
		
		// The same rule applies here: 20 seconds left plus a 10 second pickup still leaves 20.
		if(kittyMagnetAmount > kittyMagnetTimeRemaining)
		{
			kittyMagnetTimeRemaining = kittyMagnetAmount;
		}
		
		gameObject.BroadcastMessage("KittyMagnetActive", true);
	}
}
