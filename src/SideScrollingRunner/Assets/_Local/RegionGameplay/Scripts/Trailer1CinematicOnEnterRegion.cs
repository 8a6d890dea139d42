/*
 * Plays a scripted sequence once the player first enters the region. Update runs a timed state
 * machine that cuts between three cameras, opens the text screen, starts music, types a line of
 * text and later closes the screen. curStateTime counts seconds in the current state and resets on
 * every transition. FinishedTyping, called back by the label typer, advances the state while
 * typing is in progress.
 */
using UnityEngine;

public class Trailer1CinematicOnEnterRegion : PlayerSensitiveRegion
{
	public GameObject beat1Camera = null;
	public GameObject beat2Camera = null;
	public GameObject beat3Camera = null;
	public FireDoorAI textScreenAIComp = null;
	public UILabelTyper labelTyperComp = null;
	
	/// <summary>
	/// Stays true once set, so re-entering the region does not restart the sequence.
	/// </summary>
	bool sequenceStarted = false;
	
	int curState = 0;
	float curStateTime = 0.0f;
	
	string textLine1 = "Coming in early 2013 to your iPhone or iPad";
	
	void Awake()
	{
	}

	void OnSpawned()
	{
	}
	
	override public void Update()
	{
		base.Update();
		
		if ( sequenceStarted == false )
		{
			return;
		}
		
		curStateTime += Time.deltaTime;
		
		// initialize
		if ( curState == 0 )
		{
			if ( curStateTime > 0.7f )
			{
				ActivateCamera(beat1Camera);
				curState = 1;
				curStateTime = 0.0f;
			}
		}
		else if ( curState == 1 )
		{
			if ( curStateTime > 1.7f )
			{
				ActivateCamera(beat2Camera);
				curState = 2;
				curStateTime = 0.0f;
			}
		}
		else if ( curState == 2 )
		{
			if ( curStateTime > 1.7f )
			{
				ActivateCamera(beat3Camera);
				curState = 3;
				curStateTime = 0.0f;
			}
		}
		else if ( curState == 3 )
		{
			if ( curStateTime > 2.5f )
			{
				textScreenAIComp.OpenDoor();
				MusicManager.Singleton.PlayMusic(MusicManager.MusicTracks.Idyllic);
				curState = 4;
				curStateTime = 0.0f;
			}
		}
		else if ( curState == 4 )
		{
			if ( curStateTime > 1.0f )
			{
				labelTyperComp.SetTextToType(textLine1, false, false, gameObject, "FinishedTyping");
				curState = 5;
				curStateTime = 0.0f;
			}
		}
		else if ( curState == 5 )
		{
				
		}
		else if ( curState == 6 )
		{
			// State 5 waits only for FinishedTyping to move it to 6. Here, state 6 retypes a blank
			// line every 3 seconds until the typer's callback moves it to 7.
			if ( curStateTime > 3.0f )
			{
				labelTyperComp.SetTextToType(" ", false, true, gameObject, "FinishedTyping");
				curState = 6;
				curStateTime = 0.0f;
			}
		}
		else if ( curState == 7 )
		{
			if ( curStateTime > 0.0f )
			{
				textScreenAIComp.CloseDoor();
				curState = 8;
				curStateTime = 0.0f;
			}
		}
	}
	
	public void FinishedTyping( string textTyped )
	{
		curStateTime = 0.0f;
		curState++;
	}
	
	virtual public void InitializeCameras()
	{
		beat1Camera.SetActive(false);
		beat2Camera.SetActive(false);
		beat3Camera.SetActive(false);
	}
	
	public void ActivateCamera( GameObject targetCamera )
	{
		// The target's placed pose is the destination. The camera starts from the current main
		// camera's pose so that MoveToOrientation can move between the two.
		Vector3 targetPosition = targetCamera.transform.position;
		Quaternion targetRotation = targetCamera.transform.rotation;
			
		Vector3 initialPosition = targetPosition;
		Quaternion initialRotation = targetRotation;
		
		GameObject foundCamera = GameObject.FindGameObjectWithTag("MainCamera");	
		// If the target already is the main camera, it starts at its own pose.
		if ( foundCamera && foundCamera != targetCamera )
        {			
			initialPosition = foundCamera.transform.position;
			initialRotation = foundCamera.transform.rotation;
		}		
        
	        if ( foundCamera != null )
	        {
	            foundCamera.SendMessage("DeactivatingCamera",SendMessageOptions.DontRequireReceiver);
	
	            // The old camera is untagged and deactivated so that the next lookup by the
	            // MainCamera tag finds the target instead.
	            foundCamera.tag = "Untagged";
	            foundCamera.SetActive(false);	    
	        }
	        
	        targetCamera.tag = "MainCamera";
	        targetCamera.SetActive(true);
	        FixedCamera targetCamFixedCamComp = targetCamera.GetComponent<FixedCamera>();
	        if ( targetCamFixedCamComp == null )
	        {
	            print("Error - Trailer1CinematicOnEnterRegion '" + gameObject.name + "' was somehow still pointed at an object with no FixedCamera component at activation. Results will be very inconsistent.");
	            // Without a FixedCamera, the target is left active at its own placed pose.
	            return;
	        }
	        
	        
	        targetCamera.transform.position = initialPosition;
	        targetCamera.transform.rotation = initialRotation;
	        
	        if ( targetCamFixedCamComp )
	        {
	            targetCamFixedCamComp.MoveToOrientation(targetPosition,targetRotation);
	        }
	        else
	        {
	            targetCamera.transform.position = targetPosition;
	            targetCamera.transform.rotation = targetRotation;			
	        }
	}
	
	override public void OnPlayerEnter( SideScrollingRunnerPlayerAI enteringPlayerAIComp )
	{
		base.OnPlayerEnter( enteringPlayerAIComp );
		
		if ( enteringPlayerAIComp != null )
		{
			sequenceStarted = true;
		}
	}
}
