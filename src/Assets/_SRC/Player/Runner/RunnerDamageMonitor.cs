using UnityEngine;

/// <summary>
/// Stumbles the runner when horizontal speed stays below the safe threshold after it had been
/// reached.
/// </summary>
public class RunnerDamageMonitor : MonoBehaviour 
{
    // Temporary, for debuggering
    static float MaxTimeBelowThresholdSpeed = 0.02f;
    static float SafeSpeedThreshold = 0.01f;

    // Post-damage invulnerability - depracated?
    public float postDamageInvulnerabilityWindow = 0.5f;

    // We use our RunnerSoul to check if we're currently stunned
    RunnerSoul soulComp;
    // Automatically patch data from our CharacterController
    CharacterController controllerComp;

    // Timer for if we're invulnerable
    float ignoreDamageTimer;

    // Basic damage monitoring thresholds
    // If we reach at least the safe movement threshold, we won't ever take damage
    // If not, we take damage if we're far enough below that aforementioned threshold for enough time.
    // There's a chance we are a stumble due to sidescrolling, but its being inconsistent.
    bool speedThresholdReached = false;
    float belowSpeedThresholdTimer = 0.0f;

    // Use this for initialization
    void Awake()
    {
        soulComp = gameObject.GetComponent<RunnerSoul>();
        if (soulComp == null) {
            print("Error - RunnerDamageMonitor '" + gameObject.name + "' requires a RunnerSoul.");
        }
		
        controllerComp =  GetComponent<CharacterController>();
        if (controllerComp == null)
        {
            print("Error - RunnerDamageMonitor '" + gameObject.name + "' requires a CharacterController component to function.");
        }
    }


    // Update is called once per frame
    void Update()
    {
        float deltaTime = Time.deltaTime;
		
        // Ignore damage if we're already stunned
        if (soulComp.IsStunned) {
            return;
        }
		

        // Ignore damage if we're invulnerable
        if (ignoreDamageTimer > 0.0f)
        {
            ignoreDamageTimer -= deltaTime;
            if (ignoreDamageTimer > 0.0f)
            {
                return;
            }
            else
            {
                ignoreDamageTimer = 0.0f;
            }
        }
		
		
        // Basic speed threshold monitoring, we take damage if we go under safe speed for long enough
        Vector3 curVelocity = controllerComp.velocity;
        // Vertical speed is ignored so falling or jumping does not count as moving.
        curVelocity.y = 0.0f;
		
        // Arming: speed must stay at or above the threshold for more than 0.02 s before a stumble
        // is possible. Both phases share one timer.
        if (!speedThresholdReached && curVelocity.magnitude >= SafeSpeedThreshold) {
            print("Valid speed: " + curVelocity.magnitude);
			
            belowSpeedThresholdTimer += deltaTime;
            if (belowSpeedThresholdTimer > MaxTimeBelowThresholdSpeed) {
                belowSpeedThresholdTimer = 0.0f;
                speedThresholdReached = true;
            }
        }
        else if (speedThresholdReached && curVelocity.magnitude < SafeSpeedThreshold) {
            print("Current speed: " + curVelocity.magnitude);
			
            belowSpeedThresholdTimer += deltaTime;
            if (belowSpeedThresholdTimer > MaxTimeBelowThresholdSpeed) {
                // A stumble sends damage and knockback by message, starts invulnerability and
                // disarms, so the runner must regain speed first.
                gameObject.SendMessage("DamagedByObstruction", "Stumble");
                gameObject.SendMessage("KnockedBackByObstruction", 2.0f);
		
                ignoreDamageTimer = postDamageInvulnerabilityWindow;
                belowSpeedThresholdTimer = 0.0f;
                speedThresholdReached = false;
            }
        }
        else {
            // Any other frame resets the timer, so the time has to be continuous.
            belowSpeedThresholdTimer = 0.0f;
        }
    }
}
