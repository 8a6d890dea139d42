using UnityEngine;
using System.Collections;

public class SideScrollingRunnerMovement : MonoBehaviour 
{
	public bool isControllable = true;

// Turning.
/////////////////////////////////////////////

	// this will adjust the way we rotate to face a new direction when the side scroller path is blocked
	// or when the player slants the analog stick a little bit off from the forward direction
	public float maxTurnSpeed = 360;
	public float minTurnSpeed;

	// when analog stick is within minTurnSpeedAngle (in degrees) of the current forward, use minTurnSpeed for robot rotation speed
	public float minTurnSpeedAngle = 5.0f; 
	
	// when analog stick is beyond maxTurnSpeedAngle (in degrees), use maxTurnSpeed for robot rotation speed
	public float maxTurnSpeedAngle = 45.0f; 
	
	// the 2d input we get from user (usually joystick)
	[System.NonSerialized]
	public Vector2 moveInput = new Vector2(1,0);
	
	// Make the script orient with the direction the character is moving
	// The character will follow the last move direction
	private bool orientToMovement = true;



	// scripter driven forcing for movement, i.e. looking for powerups, following paths, 
	private Vector3 moveDirOverride = new Vector3 (0.0f, 0.0f, 0.0f);



// Jumping.
/////////////////////////////////////////////
	public bool canJump = true;
	
	public float jumpRepeatTime = 0.2f;
	/// <summary>
	/// Starts far in the past so the first jump is not held back by jumpRepeatTime. The same
	/// applies to the other -100 stamps.
	/// </summary>
	float lastJumpTime = -100.0f;

	public float jumpHeight = 0.3f;
	
	// Delay for performing a jump (necessary for animations)
	public float jumpTimeout = 0.1f;

	// how much the player is moving upward on their time to jump
	private float vertSpeed;

	// were we supposed to jump, but got hit while winding up for a jump?
	public float jumpVsSlideLag;

	// have we reached the apex of our jump yet?
	private bool jumpingReachedApex = false;



// Sliding.
/////////////////////////////////////////////
	public float slideSpeed = 2.0f;
	public float slideLength = 0.05f;
	// basically the gap between the ground and an obstruction needs to be this height to allow sliding under
	// if the ceiling above has been lowered to be <= standing height + slideSafteyHeight, player 
	// will get bumped on their head and unable to slide
	public float slideSafetyHeight = 0.09f; 

	public bool canSlide = true;
	
	public float slideRepeatTime = 0.2f;
	float lastSlideTime = -100.0f;
	
	// Delay for performing a slide (necessary for animations)
	public float slideTimeout = 0.1f;

	// our remaining sliding time in seconds
	private float slidingTimer;


	// make this character lag behind in a slide until they are past the animation of getting up
	private float slidingPauseOnEndOfSlide;



// Jump And Slide Input.
/////////////////////////////////////////////
	// track if recent jump button presses have happenned
	private float lastJumpButtonTime = -100.0f;
	private float lastSlideButtonTime = -100.0f;


// Bounce.
/////////////////////////////////////////////
	public void Bounce(Vector2 bumpDir)
	{
		// Cancelling first restores the standing collider and clears the jump flag before the bump
		// speeds are set.
		if (soulComp.IsSliding)
			CancelSlide();

		if (soulComp.IsJumping)
			CancelJump();

		// block movement, reset all velocities, and apply velocity update right away for a frame
		blockMovementUntilBounce = true;
		horizSpeed = bumpDir.x;
		vertSpeed = bumpDir.y;
	}

	private bool blockMovementUntilBounce = false;


// Jump and slide counters (power ups).
/////////////////////////////////////////////
	private int numChainedJumps = 0;
	private int numChainedSlides = 0;

	private float lastGroundedHeight;

	public float GetLastGroundedHeight()
	{
		return lastGroundedHeight;
	}



// Trigger tracking.
/////////////////////////////////////////////
	// bump up 'extraEmbededAmount' to keep track the difference between 
	//    (a) where the player should be according to where the curve says
	//    (b) where the player should be so they are not too far away from the curve
	// adjust the y velocity in case we are too far away from the curve
	
	private ArrayList curSideScrollingRegions = new ArrayList();
	private bool replaceAllPathingRegionsWithNextFound = false;

	public ArrayList GetCurSideScrollingRegions()
	{
		return curSideScrollingRegions;
	}


// Speed tracking.
/////////////////////////////////////////////
	private float horizSpeed;
	private float curRunningTime = 0.0f;



// Collision flags.
/////////////////////////////////////////////
	private CollisionFlags lastCollisionFlags;






// Physics references.
/////////////////////////////////////////////
	// non-sliding physics settings
	Vector3 StandingCylinderCenter;
	float StandingCylinderRadius;
	float StandingCylinderHeight;

	// sliding physics settings
	static Vector3 SlidingCylinderCenter = new Vector3(0, -0.125f, 0);
	/// <summary>
	/// Static, so every runner shares the same sliding collider shape.
	/// </summary>
	static float SlidingCylinderRadius = 0.3f;
	static float SlidingCylinderHeight = 0.7f;


// Other references.
/////////////////////////////////////////////
	private RunnerSoul soulComp;
	private CharacterController controllerComp;
    private RigidProximityMonitor headSpaceMonitorComp;
    private SmashableProximityMonitor smashableMonitorComp;


    public bool sideScrollingCorrectionEnabled = false;

    



		


// Mutators.
/////////////////////////////////////////////
	public void Jump()
	{
		if (IsStunned())
			return;

		// Only stamps the press. UpdateJumping honours it for jumpTimeout seconds, so a press
		// slightly before landing still jumps.
		lastJumpButtonTime = Time.time;
	}


	public void Slide()
	{
		if (IsStunned())
			return;

		lastSlideButtonTime = Time.time;
	}
	
	public void CancelSlide()
	{
		if (!soulComp.IsSliding)
			return;
			
		soulComp.IsSliding = false;
		
		gameObject.SendMessage("SlideCancelled", SendMessageOptions.DontRequireReceiver);
	}
	
	public void CancelJump()
	{
		if (!soulComp.IsJumping)
			return;
		
		soulComp.IsJumping = false;
		
		SendMessage("JumpCancelled", SendMessageOptions.DontRequireReceiver);
	}

	public void ZeroMovement()
	{
		// set all velocities to zero
		horizSpeed = 0;
		vertSpeed = 0;
	}
	
	public void SetMoveDirOverride(Vector3 targetVec)
	{
		moveDirOverride = targetVec;
	}
	
	public void ClearMoveDirOverride()
	{
		// A zero vector counts as no override, because ApplyMovement tests sqrMagnitude.
		moveDirOverride.Set(0,0,0);
	}




// Accessors.
/////////////////////////////////////////////
	public bool IsGrounded()
	{
		// Reads the flags from the last controllerComp.Move call. Before ApplyMovement in a frame,
		// this reports the previous frame's contact.
		return (((lastCollisionFlags & CollisionFlags.CollidedBelow) == 0)?false:true);
	}
	
	public bool IsJumping ()
	{
		return soulComp.IsJumping;
	}

	public bool IsSliding ()
	{
		return soulComp.IsSliding;
	}

	public bool IsStunned ()
	{
		if (soulComp.CurHealth == 0)
			return true;

		return soulComp.IsStunned;
	}

	public bool IsHeadSpaceClear()
	{
		return !headSpaceMonitorComp.HasRigidsInProximity();
	}

	public bool HasSmashableInWay()
	{
		return smashableMonitorComp.HasSmashablesInProximity();
	}








// Internal functions.
/////////////////////////////////////////////
	// You can use different speeds if you want.
	// To do that, use both.
	float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * PhysicsGlobals.CharacterGravityConstant);
	}
	
	
	/// <summary>
	/// Delaying keeps the old regions in use until the next region trigger is entered, so
	/// ApplyMovement still has a plane to follow while the collider is resized.
	/// </summary>
	void ClearTriggerTracking(bool delaySideScrollingRegionClearUntilNextValid)
	{
		if (delaySideScrollingRegionClearUntilNextValid)
			replaceAllPathingRegionsWithNextFound = true;
		else
			curSideScrollingRegions.Clear();
	}

	void EnableSlidingPhysics()
	{
		// going into or out of sliding can change how head-bumps/wall-bumps get determined
		ClearTriggerTracking(true);

		// and change our physics so we are in the group of ground objects for a short time 
		// it lines up with the sliding animation
		controllerComp.center = SlidingCylinderCenter;
		controllerComp.radius = SlidingCylinderRadius;
		controllerComp.height = SlidingCylinderHeight;
	}

	void EnableRunningPhysics()
	{

		// going into or out of sliding can change how head-bumps/wall-bumps get determined
		ClearTriggerTracking(true);

		// and change our physics so we are back in the group of standing 
		controllerComp.center = StandingCylinderCenter;
		controllerComp.radius = StandingCylinderRadius;
		controllerComp.height = StandingCylinderHeight;
	}








// Update hooks.
/////////////////////////////////////////////
// ##############Main
	void Awake () 
	{
		// store our comp references
		
		soulComp = gameObject.GetComponent<RunnerSoul>();
		if (soulComp == null)
			print("Error - SideScrollingRunnerMovement '" + gameObject.name + "' requires a RunnerSoul.");
			
		controllerComp = GetComponent<CharacterController>();
		if (controllerComp == null)
			print("Error - SideScrollingRunnerMovement '" + gameObject.name + "' requires a CharacterController.");

		Transform headSpaceCheckTransform = transform.FindChild("Head Space");
		if (headSpaceCheckTransform == null)
		{
			print("Error - SideScrollingRunnerMovement '" + gameObject.name + "' is missing its Head Space object.");
			// Returning here also skips the Smashable Detector lookup. Awake only logs missing
			// pieces and leaves the component enabled.
			return;
		}
		else
		{
			headSpaceMonitorComp = headSpaceCheckTransform.gameObject.GetComponent<RigidProximityMonitor>();
			if (headSpaceMonitorComp == null)
				print("Error - SideScrollingRunnerMovement's 'Head Space' object requires a RigidProximityMonitor.");
		}

		Transform smashableCheckTransform = transform.FindChild("Smashable Detector");
		if (smashableCheckTransform == null)
		{
			print("Error - SideScrollingRunnerMovement '" + gameObject.name + "' is missing its Smashable Detector object.");
			return;
		}
		else
		{
			smashableMonitorComp = smashableCheckTransform.gameObject.GetComponent<SmashableProximityMonitor>();
			if (smashableMonitorComp == null)
				print("Error - SideScrollingRunnerMovement's 'Smashable Detector' object requires a SmashableProximityMonitor.");
		}
	}
	
	void Start ()
	{
		// Read and store the values defined in this class in to our variables for later keeping
		// These are used to adjust the physics when going in to or out of sliding

		StandingCylinderCenter = new Vector3(controllerComp.center.x, controllerComp.center.y, controllerComp.center.z);
		StandingCylinderRadius = controllerComp.radius;
		StandingCylinderHeight = controllerComp.height;
	}
	
	/// <summary>
	/// Order matters. Gravity runs before jumping so a jump started this frame moves at full launch
	/// speed. Sliding runs after jumping so an air slide can zero the vertical speed a jump just
	/// set. ApplyMovement runs last and refreshes the ground flags for the next frame.
	/// </summary>
	void Update()
	{
		// Handle manual movement (via axis) if we aren't controllable
		if (!isControllable)
			Input.ResetInputAxes();

		// We copy the actual this delta time into a shorter named variable and are being explicit here
		float deltaTime = Time.deltaTime;

		// update all our pieces of movement and then apply it
		UpdateMovement(deltaTime);
		UpdateGravity(deltaTime);
		UpdateJumping(deltaTime);
		UpdateSliding(deltaTime);
		
		ApplyMovement(deltaTime);
	}
	
// #############Update calls inside main.
	void UpdateMovement(float deltaTime)
	{
		if (blockMovementUntilBounce)
			return;

		if (IsStunned())
		{
			// get amount of speed reduction based on if airbourn or on ground
			float speedReduction = horizSpeed;
			// The loss is proportional to speed: grounded, with dt 0.02, each frame removes
			// 10*0.02 = 20% of horizSpeed. Once k*dt exceeds 1 (dt above 0.1 grounded), the clamp
			// below stops the sign from flipping.
			if (IsGrounded())
				speedReduction *= HorizontalDampeningFriction * deltaTime;
			else
				speedReduction *= HorizontalDampeningAirDrag * deltaTime;

			// clamp change to not go beyond zero if we are heading that direction already
			if ( Mathf.Abs(speedReduction) > Mathf.Abs(horizSpeed) )
				horizSpeed = 0;
			else
				horizSpeed -= speedReduction;
		}
		else if (IsSliding())
		{
			// Sliding ignores level progress and uses the fixed slideSpeed.
			horizSpeed = moveInput.x * slideSpeed;
		}
		else if (IsGrounded())
		{
			lastGroundedHeight = transform.position.y;

			if (!IsSliding())
				curRunningTime += deltaTime;

			// clamp ratio to be within speeds
			float runningRatio = Mathf.Clamp(GameStateManager.Singleton.CurLevelTime / HazardManager.Singleton.CurLevelLength, 0.0f, 1.0f);

			// since we are using acceleration curve, make all deltas be towards the more fun faster stuff .. getting faster and more hectic gradually over time
			// this works because the second half of the cosine curve is slanted heavily towards the lower values
			runningRatio = 1.0f - runningRatio;
			// Eases out: ratio = 1-(1-t)^2. For example t 0.25 gives 0.4375 and t 0.5 gives 0.75,
			// so most of the speed gain comes early in the level.
			runningRatio *= runningRatio;
			runningRatio = 1.0f - runningRatio;

			// adjust the final speed targets within the speed range and add our user controlled influence in
			horizSpeed = moveInput.x * Mathf.Lerp(HazardManager.Singleton.CurStartSpeed, HazardManager.Singleton.CurEndSpeed, runningRatio);
		}
	}
	static float HorizontalDampeningFriction = 10f;
	static float HorizontalDampeningAirDrag = 1f;


	void UpdateGravity(float deltaTime)
	{
		// Checked before gravity is applied, so the apex message fires the frame after vertSpeed
		// reached zero.
		if (IsJumping() && !jumpingReachedApex && vertSpeed <= 0.0f)
		{
			jumpingReachedApex = true;
			SendMessage("JumpReachedApex", SendMessageOptions.DontRequireReceiver);
		}

		// apply gravity
		vertSpeed -= PhysicsGlobals.CharacterGravityConstant * deltaTime;

		// check for when to apply a hard floor and not allow penetration downward
		if (IsGrounded())
		{
			// Apply a little gravity after landing 
			// Makes it so that the player sticks to moving platforms downward
			if (vertSpeed < 0)
				vertSpeed = -PhysicsGlobals.CharacterGravityConstant * deltaTime;
		}
		else
		{
			// as soon as we are airbourne after being bumped, drop the block on movement
			if (blockMovementUntilBounce)
				blockMovementUntilBounce = false;

			// if we are sliding in the air, fall faster by using double gravity
			if (IsSliding())
				vertSpeed += PhysicsGlobals.CharacterGravityConstant * deltaTime;
		}
	}


	void UpdateJumping(float deltaTime)
	{
		// Handle jump input
		if (!canJump || Time.time >= lastJumpButtonTime + jumpTimeout)
			return;

		// enforce repeat delay setting

		if (Time.time - lastJumpTime < jumpRepeatTime)
			return;

		// if we are currently bounced backwards, abort
		if (IsStunned())
			return;

		// pad out deltaTime movement amount for body so jumping through clearances with it still results in movement
		if (blockMovementUntilBounce)
			return;

		// block jumping if we are sliding and we don't have the tier 1 charge ability
		int tier = GameStateManager.Singleton.ChargeJumpAbilityLevel;
		// Tier 0 cannot jump out of a slide. Below tier 2, horizontal speed is reset to the
		// progress-based run speed, even if no jump follows. Tier 2 and up keeps current speed and
		// counts super-jump progress.
		if (soulComp.IsSliding && tier < 1)
			return;		

		
        if (tier < 2)
        {
            // clamp ratio to be within speeds
		    float runningRatio = Mathf.Clamp(GameStateManager.Singleton.CurLevelTime / HazardManager.Singleton.CurLevelLength, 0.0f, 1.0f);
		
		    // since we are using acceleration curve, make all deltas be towards the more fun faster stuff .. getting faster and more hectic gradually over time
		    // this works because the second half of the cosine curve is slanted heavily towards the lower values
		    runningRatio = 1.0f - runningRatio;
		    runningRatio *= runningRatio;
		    runningRatio = 1.0f - runningRatio;
		
		    // adjust the final speed targets within the speed range and add our user controlled influence in
		    horizSpeed = moveInput.x * Mathf.Lerp(HazardManager.Singleton.CurStartSpeed, HazardManager.Singleton.CurEndSpeed, runningRatio);
        }
        else if (IsGrounded() || !IsJumping())
        {
            MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.SuperJump, 1);
        }


		
		// jump and cancel slide
		if (IsGrounded())
		{
			soulComp.IsJumping = true;
			vertSpeed = CalculateJumpVerticalSpeed(jumpHeight);
			// SendMessage also reaches this component's Jumping(), which stamps lastJumpTime for
			// the repeat delay and resets the apex flag.
			SendMessage("Jumping", SendMessageOptions.DontRequireReceiver);

			if (soulComp.IsSliding)
			{
				// cancel the slide due to jump
				soulComp.IsSliding = false;
				gameObject.SendMessage("SlideCancelled", SendMessageOptions.DontRequireReceiver);
			}
        }
		else if (!IsJumping())
		{
			numChainedJumps++;
			soulComp.IsJumping = true;
			vertSpeed = CalculateJumpVerticalSpeed(jumpHeight);
			SendMessage("Jumping", SendMessageOptions.DontRequireReceiver);

			if (soulComp.IsSliding)
			{
				// cancel the slide due to jump
				soulComp.IsSliding = false;
				gameObject.SendMessage("SlideCancelled", SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			// airborn double jump
		}
	}


	void UpdateSliding(float deltaTime)
	{
		// our duration of the slide
		if (IsSliding())
		{
			// The slide outlasts slidingTimer for as long as the head space is blocked or a
			// smashable is in the way. The timer holds at zero until then.
			slidingTimer -= deltaTime;
			if (slidingTimer <= 0.0f)
			{
				slidingTimer = 0;

				// see if we can stand up and end the slide early
				if (IsHeadSpaceClear() && !HasSmashableInWay())
				{
					soulComp.IsSliding = false;
					gameObject.SendMessage("SlideEnded", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		if (!canSlide || Time.time >= lastSlideButtonTime + slideTimeout)
			return;


		// enforce repeat delay setting

		if (Time.time - lastSlideTime < slideRepeatTime)
			return;

		// if we are currently bounced backwards, abort
		if (IsStunned())
			return;

		// pad out deltaTime movement amount for body so sliding through clearances gets adjusted automatically
		if (blockMovementUntilBounce)
			return;

		
		if (IsGrounded())
		{
			if (!IsSliding())
			{
				soulComp.IsSliding = true;
				slidingTimer = slideLength;
				gameObject.SendMessage("Sliding", SendMessageOptions.DontRequireReceiver);
					
				// slide sets your vertical movement to zero and keeps you there until you start falling (off a platform)
				vertSpeed = 0;
			}
		}
		else
		{
			// airborn slide

			int tier = GameStateManager.Singleton.AirChargeAbilityLevel;

			// Tier 0 can only air slide when falling without a jump. Below tier 2 only one air
			// slide is allowed per airborne stretch, because numChainedSlides is reset only on
			// landing.
			if (tier < 1 && IsJumping())
				return;

			if (tier < 2 && numChainedSlides > 0)
				return;

			if (!IsSliding())
			{
				numChainedSlides++;
				soulComp.IsSliding = true;
				slidingTimer = slideLength;
				gameObject.SendMessage("Sliding", SendMessageOptions.DontRequireReceiver);
					
				// slide sets your vertical movement to zero and keeps you there until you start falling (off a platform)
				vertSpeed = 0;	

				// count for missions
				MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.AirCharge, 1);
			}
		}
	}


	void ApplyMovement(float deltaTime)
	{
		SideScrollingRegion sideScrollerComp = null;

		// do a check to see if we are in a individual curve or multiple curves
		if (curSideScrollingRegions.Count == 1)
		{
			sideScrollerComp = curSideScrollingRegions[0] as SideScrollingRegion;
		}
		else if (curSideScrollingRegions.Count == 2)
		{
			SideScrollingRegion regionA = curSideScrollingRegions[0] as SideScrollingRegion;
			SideScrollingRegion regionB = curSideScrollingRegions[1] as SideScrollingRegion;

			sideScrollerComp = regionA;

			// tells us if the planes are parallel ... if they are 90 or 0 degree, angleDot will be 0
			float angleDot = Vector3.Dot(regionA.GetSideScrollingNormal(), regionB.GetSideScrollingNormal());

			// Near-parallel normals are skipped. At |dot| 0.95 the divisor 1 - dot^2 is 0.0975, so
			// it never gets closer to zero than that.
			if (Mathf.Abs(angleDot) < 0.95f)
			{
				// step 1: plane intersection http://mathworld.wolfram.com/Plane-PlaneIntersection.html

				Vector3 N0 = regionA.GetSideScrollingNormal();
				Vector3 P0 = regionA.GetSideScrollingPlaneCenter();
				Vector3 N1 = regionB.GetSideScrollingNormal();
				Vector3 P1 = regionB.GetSideScrollingPlaneCenter();
											
				// planes are not parallel, so we can use their intersecting line as a point of comparison ... much more accurate for ground calculations
				Vector3 center0 = new Vector3(0, 0, 0);


				Vector3 deltaPos = P1 - P0;

				float deltaPosDotN0 = Vector3.Dot(deltaPos, N0);
				float deltaPosDotN1 = Vector3.Dot(deltaPos, N1);

				float intersectionDiv = 1.0f - (angleDot * angleDot);

				float intersectionU = deltaPosDotN0 - angleDot * deltaPosDotN1;
				intersectionU /= intersectionDiv;
				center0 = P0 + (intersectionU * N0);


				// step 2: now find out which plane contains the point of our intersection ray and use that as our curRegion
				Vector3 delta0 = transform.position - P0;
				float dot0 = Vector3.Dot(N0, delta0);
				
				delta0 = transform.position - N0 * dot0;
				delta0 = center0 - delta0;
				dot0 = delta0.magnitude; // just an approximation of how aligned we are with the plane direction

				
				Vector3 delta1 = transform.position - P1;
				float dot1 = Vector3.Dot(N1, delta1);
				
				delta1 = transform.position - N1 * dot1;
				delta1 = center0 - delta1;
				dot1 = delta1.magnitude; // just an approximation of how aligned we are with the plane direction
				

				// The tolerance adds hysteresis so the chosen region does not flip every frame
				// near the seam. Swapping keeps the chosen region at index 0 for the next frame's
				// default.
				if (dot1 < dot0 - SideScrollingGlobals.pathingPlaneToleranceDistance)
				{
					sideScrollerComp = regionB;
					curSideScrollingRegions[0] = regionB;
					curSideScrollingRegions[1] = regionA;
				}
			}
		}
		else if (curSideScrollingRegions.Count > 2)
		{
			// With three or more regions no path is chosen. There is no path-driven horizontal
			// movement this frame unless an override is set.
			print("Error: Object '" + gameObject.name + "' is colliding with 3 or more side scrolling regions at once. This will break everything.");
		}


		Vector3 SideScrollingCorrectionOffset = new Vector3(0, 0, 0);
		if (sideScrollerComp)
		{
			// get delta between us and the plane 
			Vector3 deltaPos = transform.position - sideScrollerComp.GetSideScrollingPlaneCenter();
			
			// dot product to get height away from the plane
			float dot = Vector3.Dot(sideScrollerComp.GetSideScrollingNormal(), deltaPos);
			bool flippedRangeCheck = false;
			if (dot < 0.0f)
				flippedRangeCheck = true;

			dot = Mathf.Abs(dot);
			if (dot > SideScrollingGlobals.minSideScrollingCorrectiveDistance)
			{
				// Maps the distance between min and max corrective distance onto 0..1. Mathf.Lerp
				// clamps that, so beyond max the force is capped. If min were 1 and max 3, a
				// distance of 2 gives halfway between min and max force.
				float sideScrollingCorrectionRatio = (dot - SideScrollingGlobals.minSideScrollingCorrectiveDistance) / (SideScrollingGlobals.maxSideScrollingCorrectiveDistance - SideScrollingGlobals.minSideScrollingCorrectiveDistance);
				sideScrollingCorrectionRatio = Mathf.Lerp(SideScrollingGlobals.minSideScrollingCorrectiveForce, SideScrollingGlobals.maxSideScrollingCorrectiveForce, sideScrollingCorrectionRatio);

				SideScrollingCorrectionOffset = -sideScrollerComp.GetSideScrollingNormal() * sideScrollingCorrectionRatio;

				// The push is always toward the plane. Without the flip, being on the negative
				// side would push further away.
				if (flippedRangeCheck)
					SideScrollingCorrectionOffset = -SideScrollingCorrectionOffset;
			}
		}



		// set up all of our final target for how movement should be eh?
		bool didIntendToMove = false;
		Vector3 upMoveVec = new Vector3(0, vertSpeed, 0);
		Vector3 moveVec = upMoveVec;

		// An override replaces path-following horizontal movement entirely. Vertical speed still
		// applies, and the override is in units per second, since everything is scaled by
		// deltaTime below.
		if (moveDirOverride.sqrMagnitude > 0)
		{
			moveVec += moveDirOverride;

			if (moveDirOverride.x != 0 || moveDirOverride.z != 0)
				didIntendToMove = true;
		}
		else if (sideScrollerComp != null)
		{		
			moveVec += sideScrollerComp.GetSideScrollingRight() * horizSpeed;

			if (sideScrollingCorrectionEnabled)
				moveVec += SideScrollingCorrectionOffset;

			if (horizSpeed != 0)
				didIntendToMove = true;
		}
		
		moveVec *= deltaTime;

		lastCollisionFlags = controllerComp.Move(moveVec);	


		if (IsGrounded())
		{
			numChainedJumps = 0;
			numChainedSlides = 0;

			soulComp.IsGrounded = true;

			if (IsJumping())
			{
				// we just landed from a jump
				
				soulComp.IsJumping = false;
				SendMessage("JumpLanded", SendMessageOptions.DontRequireReceiver);
			}

			// if we are on the ground and not actively trying to move or be moved, don't do the rotation section
			if (!IsStunned() && orientToMovement && didIntendToMove)
			{
				// orient towards where the character user/AI wants to move,    or in the case of infinite wall / pipe running, where the control lock wants to align
				Vector3 moveDir;
				// No override here means didIntendToMove came from the path branch, so
				// sideScrollerComp is non-null.
				if (moveDirOverride.sqrMagnitude == 0)
				    moveDir = sideScrollerComp.GetSideScrollingRight() * moveInput.x;
				else
					moveDir = moveDirOverride;


				// Flattened so only yaw changes. A zero vector normalizes to zero and is skipped
				// by the threshold below.
				moveDir.y = 0;
				moveDir.Normalize();

				if (moveDir.sqrMagnitude > 0.0001f)
				{
					float angle = Vector3.Angle(transform.forward, moveDir);
					if (angle > minTurnSpeedAngle)
					{
						// add some halt for when we are near the edges of our turn limits
						// note: angle and minAngle and maxAngle are all positive angles, but we need to convert to -1 to 1

			            float turnDampener = (angle - minTurnSpeedAngle) / (maxTurnSpeedAngle - minTurnSpeedAngle);

			            // then clamp, but then uncover the square(?) folding effect in the graph
			            if (turnDampener > 1.0f)
			                turnDampener = 1.0f;
			            else if (turnDampener < -1.0f)
			                turnDampener = -1.0f;

						// use our slower turnSpeed if we are near our min turn angle
			            turnDampener = Mathf.Lerp(minTurnSpeed, maxTurnSpeed, turnDampener);

						// and actually do the rotation
						transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(moveDir), turnDampener * deltaTime);
					}
				}

			}
		}
		else
		{
			soulComp.IsGrounded = false;
			soulComp.AirbornTime += deltaTime;
		}
	}


	void Jumping()
	{
		lastJumpTime = Time.time;
		jumpingReachedApex = false;
	}
	
	void JumpLanded()
	{
	} 
	
	void Sliding()
	{
		lastSlideTime = Time.time;
		
		EnableSlidingPhysics();
	}
	
	void SlideEnded()
	{
		EnableRunningPhysics();
	}

	void SlideCancelled()
	{
		EnableRunningPhysics();
	}

	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Rigidbody hitBody = hit.collider.attachedRigidbody;

		// Kinematic bodies are skipped because setting their velocity does not move them.
		if (hitBody == null || hitBody.isKinematic || !hit.collider.gameObject.activeInHierarchy)
			return;
		

		// get random 50/50 for kicking to one side or the other and blend it with the direction the collision actually came from
		Vector3 kickDirection = new Vector3(hit.moveDirection.x, 0.5f, hit.moveDirection.z);
		kickDirection.Normalize();
		
		// vary horizontal angle slightly ... the further we go, the higher the range for that angle goes
		Quaternion deviationRot;
		if (UnityEngine.Random.value > 0.5f)
			deviationRot = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(25.0f, 40.0f), 0));
		else
			deviationRot = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(-15.0f, -40.0f), 0));
		
		kickDirection = deviationRot * kickDirection;
		
		// kick that sheet
		hitBody.velocity = kickDirection * 3.0f;
	}
	

// Power Up Track Behavior.
/////////////////////////////////////////////
	void OnTriggerEnter(Collider other)
	{	
		// ignore triggers on disabled objects, or send in child colliders of me
		if (!other.gameObject.activeInHierarchy || other.gameObject.transform.parent == this.transform)
			return;

	
		// track side scrolling regions while running through them

		SideScrollingRegion sideScrollerComp = other.GetComponent<SideScrollingRegion>();

		if (sideScrollerComp)
		{
			if (replaceAllPathingRegionsWithNextFound)
			{
				curSideScrollingRegions.Clear ();
				replaceAllPathingRegionsWithNextFound = false;
			}
			
			// Prevents duplicates. ArrayList.Remove drops only the first match, so a duplicate
			// would keep a region listed after leaving it.
			if (!curSideScrollingRegions.Contains(sideScrollerComp))
			    curSideScrollingRegions.Add(sideScrollerComp);

			
			return;
		}
	}

	
	void OnTriggerExit(Collider other)
	{

        // ignore triggers on disabled objects, or send in child colliders of me
		if (!other.gameObject.activeInHierarchy || other.gameObject.transform.parent == this.transform)
			return;
	

		// track side scrolling regions while running through them

		SideScrollingRegion sideScrollerComp = other.GetComponent<SideScrollingRegion>();

		if (sideScrollerComp)
		{
			curSideScrollingRegions.Remove(sideScrollerComp);

			if (ExecutionGlobals.DoDebugChecks)
			{
				if (curSideScrollingRegions.Contains(sideScrollerComp))
					print ("Error - SideScrollingRunnerMovement '" + gameObject.name + "' somehow managed to get a side scrolling region added twice. This is bad.");
			}

			return;
		}
	}

}
