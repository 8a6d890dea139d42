using UnityEngine;

//-------------------------------------------------------------
/*! a line of spawned objects of fixed type, of some random length & quantity
 */
public class LinearRandomObjectSpawner : LinearRandomSpawner
{
	/** name of the spawn pool this entity instantiates into
	 */
	public string spawnPoolName;

	/** strings of the types for each subdivision's spawn.  Use for specializing the line.
	 */
	public string[] divSpawnTypes = new string[numDivSpawns];

	//-------------------------------------------------------------
	// override of some functions in the base class,
	// to give the correct specialized spawning and despawning for this
	// linear spawner
	//-------------------------------------------------------------
	protected override GameObject SpawnForDiv(int divIndex, Vector3 spawnPos, Quaternion spawnRot, out string spawnPool)
	{
		string objTypeToSpawn = divSpawnTypes[divIndex];

		SpawnPool spawnPoolObj;
		// The pool is looked up by name on each spawn, so renaming spawnPoolName at runtime
		// changes where later objects go.
		PoolManager.Pools.TryGetValue(spawnPoolName, out spawnPoolObj);
		if (spawnPoolObj != null)
		{
			Transform prefabXForm = spawnPoolObj.prefabs[ objTypeToSpawn ];
			if (prefabXForm != null)
			{
				spawnPool = spawnPoolName;
				return spawnPoolObj.Spawn(prefabXForm, spawnPos, spawnRot).gameObject;
			}
		}
		// On any failed lookup this returns null with an empty pool name, and the base class then
		// leaves the spot untracked.
		spawnPool = string.Empty;
		return null;
	}

	protected override void DespawnForDiv(int divIndex, GameObject gameObj)
	{
		if (gameObj == null)
		{
			return;
		}

		SpawnPool spawnPoolObj;
		// Despawn looks the pool up again by the current spawnPoolName, so that name must match
		// the one used at spawn time.
		PoolManager.Pools.TryGetValue(spawnPoolName, out spawnPoolObj);
		if (spawnPoolObj != null)
		{
			spawnPoolObj.Despawn(gameObj.transform);
		}
	}

	protected override bool HasSpawnForDiv(int divIndex)
	{
		// An empty type string marks a div as unused.
		if (divSpawnTypes[divIndex] != string.Empty)
		{
			return true;
		}

		return false;
	}
}
