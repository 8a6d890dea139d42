/*
 * Uses the same blink scheme as the invulnerability listener, for the magnet's single inbound
 * particle effect. KittyMagnetActive starts or stops emission and restores the visible layer.
 * KittyMagnetRunningOut starts blinking, which Update carries out until the next KittyMagnetActive
 * call.
 */
using UnityEngine;

public class KittyMagnetEffectListener : MonoBehaviour
{
	const float lengthOfBlink = 0.4f;
	public ParticleSystem inboundParticleEffect;
	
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
				timeToNextBlink = lengthOfBlink;
				isBlinkedOut = !isBlinkedOut;
				if(isBlinkedOut)
				{
					// Halving gives a 0.2 second hidden phase against a 0.4 second visible one.
					timeToNextBlink /= 2.0f;
				}
				
				if(isBlinkedOut)
				{
					inboundParticleEffect.gameObject.layer = hiddenLayer;
				}
				else
				{
					inboundParticleEffect.gameObject.layer = visibleLayer;
				}
			}
		}
	}
	
	public void KittyMagnetActive(bool isEnabled)
	{
		if(isEnabled)
		{
			inboundParticleEffect.Play();
			inboundParticleEffect.enableEmission = true;
		}
		else
		{
			inboundParticleEffect.enableEmission = false;
		}
		
		// Done on both paths so ending the effect mid-blink leaves it visible.
		inboundParticleEffect.gameObject.layer = visibleLayer;
		
		isBlinking = false;
	}
	
	public void KittyMagnetRunningOut()
	{
		isBlinking = true;
		timeToNextBlink = lengthOfBlink;
		
		isBlinkedOut = false;
	}
}
