/*
 * Handles obstacle hits. When a non-trigger collider carrying a RunnerSoul enters, a sliding
 * runner smashes a smashable obstacle. Otherwise the runner is sent damage and knockback messages
 * as configured.
 */
using UnityEngine;

public class ObstructionDamager : MonoBehaviour
{
    public bool doesDamage = true;
	public bool isSmashable;
	public bool smashParentOnSmash;
	public string damageType = "";
	public float stumbleForceMultiplier = 1.0f;
	public AudioClip smashSound = null;
	
    void Awake()
    {
		
    }
    
	// Update is called once per frame
	void Update ()
	{
	
	}
	
    void OnTriggerEnter(Collider other)
    {
		if(!gameObject.activeInHierarchy
		|| !other.gameObject.activeInHierarchy)
		{
			return;
		}

        // Entering trigger colliders are ignored, so only solid colliders count as hits.
        if (other.gameObject.activeInHierarchy && other.collider.isTrigger)
        {
            return;
        }

		RunnerSoul charSoul = other.GetComponent<RunnerSoul>();
		if(charSoul)
		{
			if(isSmashable && charSoul.IsSliding)
			{
				other.gameObject.SendMessage("SmashedObstruction", this, SendMessageOptions.DontRequireReceiver);
				if(smashSound != null)
				{
					AudioSource.PlayClipAtPoint(smashSound, gameObject.transform.position, MusicManager.Singleton.SoundsVolume);
				}
				
				// "Smashed" is sent without DontRequireReceiver, so the parent or this object
				// needs a matching method or Unity logs an error.
				if(smashParentOnSmash)
				{
					transform.parent.gameObject.SendMessage("Smashed");
				}
				else
				{
					gameObject.SendMessage("Smashed");
				}
			}
			else 
			if(doesDamage || stumbleForceMultiplier != 0f)
			{
				if(doesDamage)
				{
					other.gameObject.SendMessage("DamagedByObstruction", damageType);
				}
				if(stumbleForceMultiplier != 0f)
				{
					other.gameObject.SendMessage("KnockedBackByObstruction", stumbleForceMultiplier);
				}
			}
		}
    }
}
