using UnityEngine;

/// <summary>
/// Tracks who owns this object (a spawner object, a named pool or neither) so that being smashed
/// hands it back to that owner instead of always destroying it.
/// </summary>
public class DespawnWhenSmashed : MonoBehaviour 
{
	private GameObject parentSpawner;
	private string parentSpawnPool = string.Empty;

	private void OnDestroy()
	{
		OnDespawned ();
	}

	public void OnDespawned()
	{
		// forget any parenting controls
		parentSpawner = null;
		parentSpawnPool = string.Empty;
	}
	
	/// <summary>
	/// A named pool takes precedence. With only a spawner set, the object is told to be forgotten
	/// and then left alive for that spawner to handle.
	/// </summary>
	public void Smashed()
	{
		if (parentSpawner != null)
			parentSpawner.SendMessage("ForgetSpawnedObject", gameObject);

		// super important that we forget ourselves before attempting to despawn ... otherwise we could get into a recursive despawning nightmare!
		if (parentSpawnPool != string.Empty)
		{
			// despawn into PoolManager user supplied id
			SpawnPool poolComp = null;
			PoolManager.Pools.TryGetValue(parentSpawnPool, out poolComp);
			// An unknown pool name leaves the object in place.
			if (poolComp != null)
				poolComp.Despawn (gameObject.transform);
		}
		else if (parentSpawner == null)
		{
			// if there is no parent controlling us, then just destroy us
			Destroy(gameObject);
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
