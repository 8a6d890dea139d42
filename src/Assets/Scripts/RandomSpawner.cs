/*
 * Spawns at most one object from a named pool at this spawner's transform when the spawner is
 * itself spawned. A chance roll decides whether anything spawns, then a random entry of
 * objectTypes picks the prefab. The new object is told its parent spawner and pool through
 * SendMessage. OnDespawned, which also runs from OnDestroy, returns the tracked object to the same
 * pool. ForgetSpawnedObject drops the reference so that object is not returned.
 */
using System;
using UnityEngine;

/*! RandomSpawner::
 */
public class RandomSpawner : MonoBehaviour
{
	private GameObject spawnedObject;
	public GameObject SpawnedObject { get { return spawnedObject; } }

	//------------------------------------------------------------
	// Parameters
	//------------------------------------------------------------
	public string[] objectTypes;
	public string spawnPool = string.Empty;

	/// <summary>
	/// This is compared against Random.value, which lies in 0..1 inclusive. At 1 the spawner spawns
	/// on every roll; at 0.25 it spawns on about a quarter of rolls.
	/// </summary>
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
		// should we spawn?
		if (UnityEngine.Random.value > chanceToSpawn)
		{
			// nope
			return;
		}

		// pick one
		string objTypeToSpawn = objectTypes[ UnityEngine.Random.Range(0, objectTypes.Length) ];
		// An empty entry acts as a spawn-nothing choice. With two entries, one of them empty,
		// about half of the successful rolls place nothing.
		if (objTypeToSpawn != string.Empty)
		{
			SpawnPool spawnPoolObj;
			PoolManager.Pools.TryGetValue(spawnPool, out spawnPoolObj);
			if (spawnPoolObj != null)
			{
				Transform prefabXForm = spawnPoolObj.prefabs[ objTypeToSpawn ];
				if (prefabXForm != null)
				{
					spawnedObject = spawnPoolObj.Spawn(prefabXForm, this.transform.position, this.transform.rotation).gameObject;
				
					// copy over the spawnParent and spawner pool data
					spawnedObject.SendMessage("SetParentSpawner", this.gameObject, SendMessageOptions.DontRequireReceiver);
					spawnedObject.SendMessage("SetParentSpawnPool", spawnPool, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void OnDespawned()
	{
		if (spawnedObject != null)
		{
			SpawnPool spawnPoolObj;
			PoolManager.Pools.TryGetValue(spawnPool, out spawnPoolObj);
			if (spawnPoolObj != null)
			{
				spawnPoolObj.Despawn(spawnedObject.transform);
			}
		}
		spawnedObject = null;
	}

	/// <summary>
	/// The reference is cleared only on a match, so a later OnDespawned skips that object.
	/// </summary>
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

		Gizmos.DrawCube(Vector3.zero, gizmoSize);
	}
}
