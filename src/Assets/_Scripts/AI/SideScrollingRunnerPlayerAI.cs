/*
 * Turns controller input and obstruction events into commands for the runner's soul, movement and
 * animation components, which Awake looks up. Each Update refreshes the health bar when it is
 * dirty, counts down the post-hit window, and takes the run direction from the first
 * side-scrolling region. While health is above zero and manual input is on, it issues jumps and
 * slides from buttons or from TriggerJump and TriggerSlide. The obstruction callbacks reduce
 * health, record mission progress and apply knockback velocities.
 */
using System.Collections;
using UnityEngine;

public class SideScrollingRunnerPlayerAI : MonoBehaviour {
    
    /// <summary>
    /// The x sign sets the direction, negative for backward and positive for forward, and
    /// KnockedBackByObstruction scales these velocities by its multiplier.
    /// </summary>
    static Vector2 PostImpactVelocityBackward = new Vector2(-10.0f, 17.0f);
    static Vector2 PostImpactVelocityForward = new Vector2(10.0f, 17.0f);
    float desiredMoveDirection = 0;
    
    public float postObstructionInvulnWindow = 1; // after this long the player can be damaged again
    
    /// <summary>
    /// TriggerJump and TriggerSlide set these flags, and only Update clears them when it acts on
    /// them. A trigger that arrives while manual input is off or health is zero waits until input
    /// resumes.
    /// </summary>
    bool externalJumpTrigger = false;
    bool externalSlideTrigger = false;
    
    public bool manualInputEnabled = true;
    public bool ManualInputEnabled
    {
        get
        {
            return manualInputEnabled;
        }
        
        // Turning input off cancels any jump or slide and zeroes movement before storing the flag.
        // Writing the public field directly skips this.
        set
        {
            if (!value)
            {
                // just in case any of these are still lingering
                movementComp.CancelJump();
                movementComp.CancelSlide();
                movementComp.ZeroMovement();
            }
            
            manualInputEnabled = value;
        }
    }
    
    public bool SideScrollingCorrectionEnabled
    {
        get
        {
            return movementComp.sideScrollingCorrectionEnabled;
        }
        
        set
        {
            movementComp.sideScrollingCorrectionEnabled = value;
        }
    }
    
    public float DesiredMoveDirection
    {
        get
        {
            return desiredMoveDirection;
        }
    }
    
    public bool IsStunned
    {
        get
        {
            return soulComp.IsStunned;
        }
        
        set
        {
            soulComp.IsStunned = value;
        }
    }
    
    public bool IsSliding
    {
        get
        {
            return soulComp.IsSliding;
        }
    }
    
    public bool IsJumping
    {
        get
        {
            return soulComp.IsJumping;
        }
    }
    
    public bool IsGrounded
    {
        get
        {
            return soulComp.IsGrounded;
        }
    }
    
    RunnerSoul soulComp = null;
    SideScrollingRunnerMovement movementComp = null;
    SideScrollingRunnerAnimation animComp = null;
    
    void Awake()
    {
        soulComp = gameObject.GetComponent<RunnerSoul>();
        if (soulComp == null)
        {
            print("Error - SideScrollingRunnerPlayerAI '" + gameObject.name + "' requires a RunnerSoul.");
        }
        
        movementComp = gameObject.GetComponent<SideScrollingRunnerMovement>();
        if (!movementComp)
        {
            print("Error - SideScrollingRunnerPlayerAI '" + gameObject.name + "' requires a SideScrollingRunnerMovement component.");
        }
		
        animComp = gameObject.GetComponent<SideScrollingRunnerAnimation>();
        if (animComp == null)
        {
            print("Error - SideScrollingRunnerPlayerAI '" + gameObject.name + "' requires a SideScrollingRunnerAnimation component.");
        }
	}
    
    void Start()
    {
        // Marks the bar dirty so the first Update sends the starting health to the GUI.
        isHealthBarDirty = true;
    }
	
	/// <summary>
	/// Seconds left during which further obstruction hits are ignored. Update clamps it at zero.
	/// </summary>
	float stunnedInvulnWindowLeft = 0;
    
    void Update()
    {
        float deltaTime = Time.deltaTime;
        
        UpdateHealthBar();
        
        stunnedInvulnWindowLeft -= deltaTime;
        if (stunnedInvulnWindowLeft < 0)
        {
            stunnedInvulnWindowLeft = 0;
        }
        
	    //if the player is touching a side scrolling region, make him run in the direction set
        ArrayList sideScrollingRegions = movementComp.GetCurSideScrollingRegions();
        SideScrollingRunnerRegion sideScrollingRegionInst = null;
        // Only the first overlapping region is used. When input is off or no region is touched,
        // the branch below cancels motion once and sets the direction to 0, so it doesn't repeat
        // on later frames.
        if (sideScrollingRegions.Count > 0 && manualInputEnabled)
        {
            sideScrollingRegionInst = (sideScrollingRegions[0] as SideScrollingRunnerRegion);
            desiredMoveDirection = sideScrollingRegionInst.desiredRunDirection;
        }
        else if (desiredMoveDirection != 0)
        {
            movementComp.CancelJump();
            movementComp.CancelSlide();
            movementComp.ZeroMovement();
            desiredMoveDirection = 0;
        }
	
        // At zero health the horizontal input is forced to 0 and no jump or slide is read.
        if (soulComp.CurHealth > 0) // only do this if he is not doing canned anims
		{
		    movementComp.moveInput.x = desiredMoveDirection;
		     
		    if (manualInputEnabled)
            {
                if (WiiUButtonInput.GetButton(WiiUGamePadButton.BUTTON_A) || 
                    WiiUButtonInput.GetButton(WiiUGamePadButton.BUTTON_UP) ||
                    WiiUButtonInput.GetButton(WiiUGamePadButton.STICK_L_UP) || 
                    WiiUButtonInput.GetButton(WiiUGamePadButton.SIMULATED_SWIPE_UP) ||
                    externalJumpTrigger)
                {
                    movementComp.Jump();
                    // Any jump source this frame also uses up a pending external trigger.
                    externalJumpTrigger = false;    
                }
                
                if (WiiUButtonInput.GetButton(WiiUGamePadButton.BUTTON_X) || 
                    WiiUButtonInput.GetButton(WiiUGamePadButton.BUTTON_DOWN) ||
                    WiiUButtonInput.GetButton(WiiUGamePadButton.STICK_L_DOWN) || 
                    WiiUButtonInput.GetButton(WiiUGamePadButton.SIMULATED_SWIPE_DOWN) ||
                    externalSlideTrigger)
                {
                    movementComp.Slide();
                    externalSlideTrigger = false;    
                }
            }
        }
        else
        {
            movementComp.moveInput.x = 0;
        }
    }
    
	
    bool isHealthBarDirty = false;
    
    void UpdateHealthBar()
    {
        if (!isHealthBarDirty)
        {
            return;
        }
        
        // The flag clears only when SetCurHealth returns true, so the update is retried every
        // frame until the GUI accepts it.
        if (GUIManager.Singleton.SetCurHealth(soulComp.CurHealth, soulComp.MaxHealth))
        {
            isHealthBarDirty = false;
        }
    }
    
    public void ForceUpdateHealthBar()
    {
        isHealthBarDirty = true;
    }
    
    public void DamagedByObstruction(string damageType)
    {
        // A hit counts only when the soul has no invulnerability and the post-hit window has run
        // out. It then costs one health point and restarts the window, which is 1 second by
        // default.
        if (!soulComp.HasInvuln && stunnedInvulnWindowLeft <= 0)
        {
            soulComp.CurHealth--;
            isHealthBarDirty = true;
            stunnedInvulnWindowLeft = postObstructionInvulnWindow;
            
            // record mission progress
            if (damageType == "Fire")
            {
                // Only Fire, Stumble and Knockback add mission progress, and any other damage type
                // still costs health.
                MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.GetBurned, 1);
            }
            else if (damageType == "Stumble")
            {
                MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.Stumble, 1);
            }
            else if (damageType == "Knockback")
            {
                MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.HitWall, 1);
            }
            
            // The rebound animation plays only when the runner survives the hit.
            if (soulComp.CurHealth > 0) // if he didn't die, play bounce back anim
            {
                animComp.Rebound();
            }            
        }
        else if (stunnedInvulnWindowLeft <= 0) // record mission progress(ignore post-damage durability frames)
        {
            // Reached when the window has run out but the soul is invulnerable. Hits during the
            // post-hit window record nothing.
            MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.TakeDamageWhileInvuln, 1);
        }
    }
    
    // stumbleForceMultiplier: the stumbling force(forward it positive, backward if negative)
    public void KnockedBackByObstruction(float stumbleForceMultiplier)
    {
        // The sign picks the direction and the size scales the velocity. For example, -0.5 gives
        // (-10, 17) * 0.5 = (-5, 8.5), and 0 takes the backward branch with a zero vector.
        if (soulComp.CurHealth > 0)
        {
            if (stumbleForceMultiplier > 0)
            {
                movementComp.Bounce(PostImpactVelocityForward * stumbleForceMultiplier);
            }
            else
            {
                movementComp.Bounce(PostImpactVelocityBackward * Mathf.Abs(stumbleForceMultiplier));
            }
        }
    }
    
    public void Died()
    {
        // Death knocks the runner backward at the unscaled base velocity and marks the bar dirty
        // so it shows the final health.
        movementComp.Bounce(PostImpactVelocityBackward);
        isHealthBarDirty = true;
    }
    
    public void TriggerJump()
    {
        externalJumpTrigger = true;
    }
    
    public void TriggerSlide()
    {
        externalSlideTrigger = true;
    }
}
