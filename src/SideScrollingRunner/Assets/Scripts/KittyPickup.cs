/*
 * Drives a collectible kitty's effects and bookkeeping. Rescued records the rescue, spawns a
 * pooled particle effect, plays a random rescue sound and hands this object to the spawner that
 * placed it. Effects come from the SpawnPool named by kittyEffectsPool and are skipped in
 * performance-saver mode. A kitty with a positive goldenKittyPointValue reports metrics both when
 * rescued and when despawned unrescued after a spawner placed it. OnDespawned, which also runs
 * from OnDestroy, returns any halo to its pool.
 */
using UnityEngine;

public class KittyPickup : MonoBehaviour
{
    /// <summary>
    /// Excluded from Unity serialization, so it holds no saved inspector value.
    /// </summary>
    [System.NonSerialized]
    public string kittyType;
	
	public string kittyEffectsPool = "Kitty Effects";
	public string haloEffect;
	public string rescueEffect;
	public string celebrationEffect;
	
	public int kittyPointValue = 1;
	public int goldenKittyPointValue = 0;
	
	public AudioClip[] rescueSounds = new AudioClip[1];
	public AudioClip sadSound = null;
	
	Transform spawnedHaloEffect = null;
	GameObject parentSpawner = null;
	
	bool wasRescued = false;
	
	void OnDestroy()
	{
		OnDespawned();
	}
	
	public void OnDespawned()
	{
		// Only golden kitties that a spawner placed and that were never rescued are reported as
		// missed.
		if ( parentSpawner && wasRescued == false && goldenKittyPointValue > 0 )
		{
			MetricsManager.Singleton.PickupDespawned(PowerupPickup.PowerupType.Invalid,true);
		}
		
		// Release any resources we were holding.
		HideHaloEffect();
		
		// We don't own the references. We were just peeking.
		parentSpawner = null;
	}
	
	public void Rescued()
	{
		wasRescued = true;
		if ( goldenKittyPointValue > 0 )
		{
			MetricsManager.Singleton.PickupCollected(PowerupPickup.PowerupType.Invalid,true);
		}
		
		if ( GameStateManager.Singleton.PerfSaverMode == false && rescueEffect != string.Empty )
		{
			SpawnPool pool = null;
			PoolManager.Pools.TryGetValue(kittyEffectsPool, out pool);
			if ( pool )
			{
				Transform spawnable = pool.prefabs[rescueEffect];
				if ( spawnable != null )
				{
					pool.Spawn( spawnable.GetComponent<ParticleSystem>(), transform.position, transform.rotation );
				}
			}
		}
		
		PlayRescueSound();
		
		if ( parentSpawner != null )
		{
			parentSpawner.SendMessage("ForgetSpawnedObject",gameObject);
		}
	}
	
	public void ShowHaloEffect()
	{
		// At most one halo exists per kitty, and it is parented to the kitty so it follows it.
		if ( GameStateManager.Singleton.PerfSaverMode == false && spawnedHaloEffect == null )
		{
			SpawnPool pool = null;
			PoolManager.Pools.TryGetValue(kittyEffectsPool, out pool);
			if ( pool )
			{
				Transform spawnable = pool.prefabs[haloEffect];
				if ( spawnable )
				{
					spawnedHaloEffect = pool.Spawn( spawnable, transform.position, transform.rotation );
					spawnedHaloEffect.parent = transform;
				}
			}
		}
	}
	
	public void HideHaloEffect()
	{
		if ( spawnedHaloEffect != null )
		{   
            SpawnPool poolForEffect = null;
            PoolManager.Pools.TryGetValue(kittyEffectsPool, out poolForEffect);
			if ( poolForEffect != null )
			{
                poolForEffect.Despawn(spawnedHaloEffect);

                // Prevent Destruct from causing it to get deleted from the spawn pool by SpawnInstance
                spawnedHaloEffect.parent = poolForEffect.transform;
			}
		}
		
		// Cleared even when the pool is missing, so a later ShowHaloEffect can spawn a fresh halo.
		spawnedHaloEffect = null;
	}
	
	public void PlayRescueSound()
	{
		// Random.Range with ints excludes the upper bound, so every index from 0 to Length-1 can
		// be picked.
		if ( rescueSounds.Length > 0 )
		{			
			AudioSourceEx.PlayClipAtPointModulated(rescueSounds[Random.Range(0,rescueSounds.Length)], gameObject.transform.position, 0.9f, 1.1f, 0.95f, 1.05f );
		}		
	}
	
	public void KittyCelebration()
	{
		if ( GameStateManager.Singleton.PerfSaverMode == false && celebrationEffect != string.Empty )
		{
			SpawnPool pool = null;
			PoolManager.Pools.TryGetValue(kittyEffectsPool, out pool);
			if ( pool )
			{
				Transform spawnable = pool.prefabs[celebrationEffect];
				if ( spawnable != null)
				{
					pool.Spawn( spawnable.GetComponent<ParticleSystem>(), transform.position, transform.rotation );
				}
			}
		}
		
		PlayRescueSound();
	}
	
	public void KittySad()
	{	
		if ( sadSound != null )
		{
			AudioSourceEx.PlayClipAtPointModulated(sadSound, gameObject.transform.position, 0.9f, 1.1f, 0.95f, 1.05f );
		
		}
	}

	/// <summary>
	/// Only a reference is stored, and OnDespawned clears it.
	/// </summary>
	public void SetParentSpawner(GameObject newSpawner)
	{
		parentSpawner = newSpawner;
	}

}
