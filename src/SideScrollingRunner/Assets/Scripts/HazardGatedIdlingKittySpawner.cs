/*
 * Spawns an idling kitty at this object's pose through KittyManager when OnSpawned is called. The
 * spawn only happens if the hazard level is high enough and a random roll passes. The kitty is
 * despawned in OnDespawned or when this object is destroyed. The Kitty* methods forward the
 * same-named messages to the spawned kitty and do nothing if there is none.
 */
using UnityEngine;

public class HazardGatedIdlingKittySpawner : MonoBehaviour
{
	static Color gizmoSpawnerColor = new Color( 1.0f, 1.0f, 1.0f, 0.3f );
	static Vector3 gizmoSize = new Vector3(0.2f,1.6f,0.2f);
	
	public float chanceToSpawn = 1.0f;
	
	public int minHazardLevel = 1;
	
	public bool spawnGoldenKitty = false;
	GameObject spawnedObject = null;
	public GameObject SpawnedObject
	{
		get
		{
			return spawnedObject;
		}
	}
	
	void OnDestroy()
	{
		OnDespawned();
	}
	
	public void OnSpawned()
	{
		if ( HazardManager.Singleton.CurHazardLevel < minHazardLevel )
		{
			return;
		}
		
		// Random.value lies in [0,1], so chanceToSpawn 1 always passes and 0.3 passes about 30% of
		// the time.
		if ( Random.value > chanceToSpawn )
		{
			return;
		}
		
		// A second OnSpawned before OnDespawned overwrites this reference, and this spawner then
		// no longer despawns the earlier kitty.
		if (spawnGoldenKitty)
		{
			spawnedObject = KittyManager.Singleton.SpawnGoldenIdlingKitty(gameObject.transform.position,gameObject.transform.rotation);
		}
		else
		{
			spawnedObject = KittyManager.Singleton.SpawnRandomIdlingKitty(gameObject.transform.position,gameObject.transform.rotation);
		}
	}
	
	public void OnDespawned()
	{
		if ( spawnedObject == null )
		{
			return;
		}
		
		KittyManager.Singleton.DespawnKitty(spawnedObject);
		spawnedObject = null;
	}
	public void KittyExpectant()
	{
		if ( spawnedObject != null )
		{
			spawnedObject.SendMessage("KittyExpectant");
		}
	}
	public void KittyCelebration()
	{
		if ( spawnedObject != null )
		{
			spawnedObject.SendMessage("KittyCelebration");
		}
	}	
	public void KittySad()
	{
		if ( spawnedObject != null )
		{
			spawnedObject.SendMessage("KittySad");
		}
	}	
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = gizmoSpawnerColor;
		Gizmos.matrix = gameObject.transform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero,gizmoSize);
	}
}
