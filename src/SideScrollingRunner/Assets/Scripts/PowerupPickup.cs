/*
 * Represents a collectible powerup of a given type. Collected records the pickup, plays its
 * optional pooled effect and sound, and hands this object to its spawner. It then despawns the
 * object into its parent SpawnPool when one was set. OnDespawned, which also runs from OnDestroy,
 * reports a spawner-placed powerup that was never collected and resets state for reuse.
 */
using UnityEngine;

public class PowerupPickup : MonoBehaviour
{
	public enum PowerupType
	{
		Invalid,
		Invuln,
		Health,
		KittyMagnet,
	}
	public PowerupType type = PowerupType.Invalid;
	
	public AudioClip collectedSound;
	public string collectedEffect;
	public string collectedEffectPool;
	
	bool wasCollected = false;
	
	GameObject parentSpawner = null;
	string parentSpawnPool = string.Empty;
	
	void OnDestroy()
	{
		OnDespawned();
	}
	
	public void OnDespawned()
	{
		if ( parentSpawner && wasCollected == false )
		{
			MetricsManager.Singleton.PickupDespawned(type,false);
		}
		// Reset so a pooled instance starts uncollected when reused.
		wasCollected = false;
		
		// We don't own the references. We were just peeking.
		parentSpawner = null;
		parentSpawnPool = string.Empty;
	}
	
	public void Collected()
	{
		// Set first so that an OnDespawned triggered later does not also report this pickup as
		// missed.
		wasCollected = true;		
		MetricsManager.Singleton.PickupCollected(type,false);
	
		if ( collectedEffect != string.Empty )
		{
			SpawnPool pool = null;
			PoolManager.Pools.TryGetValue(collectedEffectPool, out pool);
			if ( pool )
			{
				Transform spawnable = pool.prefabs[collectedEffect];
				if ( spawnable != null )
				{
					pool.Spawn( spawnable.GetComponent<ParticleSystem>(), transform.position, transform.rotation );
				}
			}
		}
		
		if ( collectedSound != null )
		{
			AudioSource.PlayClipAtPoint( collectedSound, gameObject.transform.position, MusicManager.Singleton.SoundsVolume);
		}
		
		if ( parentSpawner != null )
		{
			parentSpawner.SendMessage("ForgetSpawnedObject",gameObject);
		}
		if ( parentSpawnPool != string.Empty )
		{
			SpawnPool pool = null;
			PoolManager.Pools.TryGetValue(parentSpawnPool, out pool);
			if ( pool != null )
			{
				pool.Despawn(gameObject.transform);
			}
		}
	}
	
	public void SetParentSpawner(GameObject newSpawner)
	{
		parentSpawner = newSpawner;
	}
	public void SetParentSpawnPool(string newSpawnPool)
	{
		parentSpawnPool = newSpawnPool;
	}
}
