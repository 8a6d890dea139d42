using System;
using UnityEngine;

/*! RandomHazardSpawner::
 */
public class RandomHazardSpawner : MonoBehaviour
{
	private GameObject spawnedObject;
	private string spawnedObjectPool;

	//------------------------------------------------------------
	// Parameters
	//------------------------------------------------------------
	/** types of hazards we can spawn in the easy map spawn group (
	 * each instance randomly picks one of these)
	 */
	public string[] easyHazardTypes;

	/** types of hazards we can spawn in the medium map spawn group (
	 * each instance randomly picks one of these)
	 */
	public string[] mediumHazardTypes;

	/** types of hazards we can spawn in the hard map spawn group (
	 * each instance randomly picks one of these)
	 */
	public string[] hardHazardTypes;

	public string spawnPool = "Hazards";


	public string[] unspawnedFillerTypes;
	public string fillerSpawnPool = "Fillers";
 
	public float chanceToSpawn = 1.0f;

	void OnDestroy()
	{
		OnDespawned();
	}

	//------------------------------------------
	// Pool Spawn, Despanwn
	//------------------------------------------
	public void OnSpawned()
	{
		// choose filler or hazard to spawn, first
		string[] refHazardTypes = null;
		// The hazard chance is chanceToSpawn times the manager's scalar. For example, 0.5 × 0.8 =
		// 0.4, so a roll above 0.4 picks a filler instead.
		string hazardSpawnPool = spawnPool;

		// should we spawn?
		// Probability of spawning and whether to spawn a filler or not
		// is handled by HazardManager
		// Check your spawn probabablties in HazardManager!
		if (UnityEngine.Random.value > chanceToSpawn *
									   HazardManager.Singleton.CurSpawnChanceScalar)
		{
			// Did not spawn a hazard obstacle,
			// so we spawn a filler.
			refHazardTypes = unspawnedFillerTypes;
			hazardSpawnPool = fillerSpawnPool;
		}
		else
		{
			// nope - what tier of hazard?
			if (HazardManager.Singleton.CurSpawnTier == 1)
			{
				// Only tiers 1 to 3 choose a list; any other tier leaves it null, and nothing
				// spawns.
				refHazardTypes = easyHazardTypes;
			}
			else if (HazardManager.Singleton.CurSpawnTier == 2)
			{
				refHazardTypes = mediumHazardTypes;
			}
			else if (HazardManager.Singleton.CurSpawnTier == 3)
			{
				refHazardTypes = hardHazardTypes;
			}
		}

		// A null or empty list spawns nothing, including for fillers.
		if (refHazardTypes == null || refHazardTypes.Length < 1)
		{
			// nothing to pick from
			return;
		}

		// pick one
		string hazardTypeToSpawn = refHazardTypes[ UnityEngine.Random.Range(0, refHazardTypes.Length) ];
		// An empty entry is a valid pick meaning spawn nothing this time.
		if (hazardTypeToSpawn != string.Empty)
		{
			SpawnPool spawnPoolObj;
			PoolManager.Pools.TryGetValue(hazardSpawnPool, out spawnPoolObj);
			if (spawnPoolObj != null)
			{
				Transform prefabXForm = spawnPoolObj.prefabs[ hazardTypeToSpawn ];
				if (prefabXForm != null)
				{
					spawnedObject = spawnPoolObj.Spawn(prefabXForm, this.transform.position, this.transform.rotation).gameObject;
					// The pool differs between hazards and fillers, so it is stored for
					// OnDespawned to use.
					spawnedObjectPool = hazardSpawnPool;

					// copy over the spawnParent and spawner pool data
					spawnedObject.SendMessage("SetParentSpawner", this.gameObject, SendMessageOptions.DontRequireReceiver);
					spawnedObject.SendMessage("SetParentSpawnPool", spawnedObjectPool, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void OnDespawned()
	{
		if (spawnedObject != null)
		{
			SpawnPool spawnPoolObj;
			PoolManager.Pools.TryGetValue(spawnedObjectPool, out spawnPoolObj);
			if (spawnPoolObj != null)
			{
				spawnPoolObj.Despawn(spawnedObject.transform);
			}
		}
		spawnedObject = null;
		// Both fields are reset so a repeated OnDespawned does nothing.
		spawnedObjectPool = string.Empty;
	}

	public void ForgetSpawnedObject(GameObject gameObj)
	{
		if (spawnedObject == gameObj)
		{
			spawnedObject = null;
		}
	}

	//------------------------------------------
	// Debugging Funcs
	//------------------------------------------
	/** draws a cube showing the spawn position
	 */
	static Color gizmoSpawnerColor = new Color(0.98f, 0.18f, 0.1f, 0.3f);
	static Vector3 gizmoSize = new Vector3(2.0f, 2.0f, 2.0f);

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = gizmoSpawnerColor;
		Gizmos.matrix = gameObject.transform.localToWorldMatrix;

		// The cube is raised by half its height so its base sits at the spawner's origin.
		Gizmos.DrawCube(new Vector3(0, gizmoSize.y/2, 0), gizmoSize);
	}
}
