/*
 * Places a single powerup pickup when this spawner is taken from a pool, and returns it when the
 * spawner goes back. OnSpawned asks GameStateManager which powerup type is due, maps it to a
 * prefab name, and spawns that prefab from the named pool at this transform. It then passes the
 * spawner and pool name to the pickup through SendMessage. OnDespawned, which OnDestroy also
 * calls, despawns whatever is still tracked.
 */
using UnityEngine;

/*! PowerupPickupSpawner::
 */
public class PowerupPickupSpawner : MonoBehaviour
{
	/// <summary>
	/// Holds the one pickup placed by this spawner, so OnDespawned can hand it back to the pool.
	/// Stays null when nothing was spawned or the pickup was forgotten.
	/// </summary>
	private GameObject spawnedObject;
	public GameObject SpawnedObject { get { return spawnedObject; } }

	//------------------------------------------------------------
	// Parameters
	//------------------------------------------------------------
	public string spawnPool = string.Empty;

	/// <summary>
	/// These strings are used as keys into the pool's prefabs table, so each has to match a prefab
	/// name there.
	/// </summary>
	public string invulnSpawnType = "Invuln Pickup";
	public string healthSpawnType = "Health Pickup";
	public string kittyMagnetSpawnType = "Kitty Magnet Pickup";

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
		if (GameStateManager.Singleton.ShouldSpawnPowerup == PowerupPickup.PowerupType.Invalid)
		{
			return;
		}

		string objTypeToSpawn;
		// Health and Invuln get their own strings. Any other type that is not Invalid falls
		// through to the kitty magnet string.
		if (GameStateManager.Singleton.ShouldSpawnPowerup == PowerupPickup.PowerupType.Health)
		{
			// health
			objTypeToSpawn = healthSpawnType;
		}
		else if (GameStateManager.Singleton.ShouldSpawnPowerup == PowerupPickup.PowerupType.Invuln)
		{
			// invuln
			objTypeToSpawn = invulnSpawnType;
		}
		else
		{
			// kitty magnet
			objTypeToSpawn = kittyMagnetSpawnType;
		}

		SpawnPool spawnPoolObj;
		PoolManager.Pools.TryGetValue(spawnPool, out spawnPoolObj);
		if (spawnPoolObj != null)
		{
			Transform prefabXForm = spawnPoolObj.prefabs[ objTypeToSpawn ];
			if (prefabXForm != null)
			{
				spawnedObject = spawnPoolObj.Spawn(prefabXForm, this.transform.position, this.transform.rotation).gameObject;

				// The manager hears of a spawn only once a pool and prefab were found, so a failed
				// lookup does not count as a placed powerup.
				GameStateManager.Singleton.PowerupWasSpawned();

				// copy over the spawnParent and spawner pool data
				spawnedObject.SendMessage("SetParentSpawner", this.gameObject, SendMessageOptions.DontRequireReceiver);
				spawnedObject.SendMessage("SetParentSpawnPool", spawnPool, SendMessageOptions.DontRequireReceiver);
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
	static Vector3 gizmoSize = new Vector3(1.0f, 1.0f, 1.0f);

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = gizmoSpawnerColor;
		Gizmos.matrix = gameObject.transform.localToWorldMatrix;

		Gizmos.DrawCube(Vector3.zero, gizmoSize);
	}
}
