/*
 * Drives the invulnerability cues: three streamer particle systems plus the invuln music.
 * InvulnActive starts or stops emission and music, and resets all three streamers to the visible
 * layer. InvulnRunningOut starts a blink, and Update then swaps the streamers between the hidden
 * and default layers. Any later InvulnActive call ends the blink.
 */
using UnityEngine;

public class InvulnEffectListener : MonoBehaviour
{
	const float lengthOfBlink = 0.4f;
	public ParticleSystem redStreamerEffect;
	public ParticleSystem orangeStreamerEffect;
	public ParticleSystem yellowStreamerEffect;
	
	int hiddenLayer;
	int visibleLayer;
	bool isBlinking;
	float timeToNextBlink;
	
	bool isBlinkedOut;
	
	// Use this for initialization
	void Start ()
	{
		hiddenLayer = LayerMask.NameToLayer("Hidden");
		visibleLayer = LayerMask.NameToLayer("Default");
	}
	
	// Update is called once per frame
	void Update ()
	{
		float deltaTime = Time.deltaTime;
		if(isBlinking)
		{
			timeToNextBlink -= deltaTime;
			if(timeToNextBlink <= 0f)
			{
				// Timing from InvulnRunningOut: after 0.4 seconds the streamers go hidden and the
				// timer is halved to 0.2. After 0.2 seconds they come back for another 0.4, giving
				// a 0.6 second cycle with one third of it hidden.
				timeToNextBlink = lengthOfBlink;
				isBlinkedOut = !isBlinkedOut;
				if(isBlinkedOut)
				{
					timeToNextBlink /= 2.0f;
				}
				
				if(isBlinkedOut)
				{
					redStreamerEffect.gameObject.layer = hiddenLayer;
					orangeStreamerEffect.gameObject.layer = hiddenLayer;
					yellowStreamerEffect.gameObject.layer = hiddenLayer;
				}
				else
				{
					redStreamerEffect.gameObject.layer = visibleLayer;
					orangeStreamerEffect.gameObject.layer = visibleLayer;
					yellowStreamerEffect.gameObject.layer = visibleLayer;
				}
			}
		}
	}
	
	public void InvulnActive(bool isEnabled)
	{
		if(isEnabled)
		{
			redStreamerEffect.Play();
			orangeStreamerEffect.Play();
			yellowStreamerEffect.Play();
			
			// Turning emission off below stops new particles only, so streamers already emitted
			// play out instead of vanishing.
			redStreamerEffect.enableEmission = true;
			orangeStreamerEffect.enableEmission = true;
			yellowStreamerEffect.enableEmission = true;
			
			MusicManager.Singleton.StartInvulnMusic();
		}
		else
		{
			redStreamerEffect.enableEmission = false;
			orangeStreamerEffect.enableEmission = false;
			yellowStreamerEffect.enableEmission = false;
			
			MusicManager.Singleton.StopInvulnMusic();
		}
		
		// Reset on both paths so a call made mid-blink never leaves the streamers on the hidden
		// layer.
		redStreamerEffect.gameObject.layer = visibleLayer;
		orangeStreamerEffect.gameObject.layer = visibleLayer;
		yellowStreamerEffect.gameObject.layer = visibleLayer;
		
		isBlinking = false;
	}
	
	public void InvulnRunningOut()
	{
		isBlinking = true;
		timeToNextBlink = lengthOfBlink;
		
		isBlinkedOut = false;
	}
}
