/*
 * Spawns a pooled particle effect at this object's position when this object is spawned, and
 * returns the effect to its pool on despawn or destroy. OnSpawned looks up the pool and prefab by
 * name and stores the effect's transform and ParticleSystem. OnDespawned uses those stored fields,
 * then clears them.
 */
using UnityEngine;

public class SpawnedParticleSystem : MonoBehaviour
{
	public string spawnPool = "";
	public string particleType = "";
	public float despawnDelay = 0f;
	public float spawnChance = 1.0f;
	public bool spawnAsChild = false;
	public bool skipInPerfSaverMode = false;
	
	Transform spawnedParticleTrans = null;
	ParticleSystem spawnedParticle = null;
	
	void OnDestroy()
	{
		if(spawnedParticle != null)
		{
			OnDespawned();
		}
	}
		
    public void OnSpawned()
	{
		// Cleared first so that a skipped spawn leaves nothing for OnDespawned to return.
		spawnedParticleTrans = null;
		spawnedParticle = null;
		
		if(skipInPerfSaverMode && GameStateManager.Singleton.PerfSaverMode)
		{
			return;
		}
		
		// Random.value lies in [0,1], so a spawnChance of 0.25 spawns when the roll is 0.25 or
		// lower, and 1 or more always spawns.
		float randNum = Random.value;
		if(randNum > spawnChance)
		{
			return;
		}
		
		SpawnPool localPool;
		PoolManager.Pools.TryGetValue(spawnPool, out localPool);
		
		if(localPool != null)
		{
			Transform examplePrefab = localPool.prefabs[particleType];
			if(examplePrefab != null)
			{
				spawnedParticleTrans = localPool.Spawn(examplePrefab, transform.position, transform.rotation);
				if(spawnedParticleTrans != null)
				{
					if(spawnAsChild)
					{
						spawnedParticleTrans.parent = gameObject.transform;
					}
				
					spawnedParticle = spawnedParticleTrans.gameObject.GetComponent<ParticleSystem>();
					if(spawnedParticle != null)
					{
						spawnedParticle.Play();
					}
				}
			}
		}
    }
 
    public void OnDespawned()
	{
		SpawnPool localPool;
		PoolManager.Pools.TryGetValue(spawnPool, out localPool);
		
		if(localPool != null 
		&& spawnedParticleTrans != null)
		{	
			if(spawnAsChild)
			{
				// Reparented to the pool so the despawned effect stops following this object.
				spawnedParticleTrans.parent = localPool.transform;
			}
			
			if(spawnedParticle != null)
			{
				spawnedParticle.Stop();
			}
			
			localPool.Despawn(spawnedParticleTrans, despawnDelay);
			spawnedParticleTrans = null;
			spawnedParticle = null;
		}
    }
}
