using UnityEngine;

//-------------------------------------------------------------
/*! a line of Kitty pickups, of some random length & quantity
 * (the kitty pickups themselves thought will be of several types)
 */
public class LinearRandomKittyPickupSpawner : LinearRandomSpawner
{
	/** optional flag to permit random spawned kitties to ignore any sloped ground,
	 * instead giving them a rotation parallel to the ground
	 */
	public bool flattenRotation;


	//-------------------------------------------------------------
	// override of some functions in the base class,
	// to give the correct specialized spawning and despawning for this
	// linear spawner
	//-------------------------------------------------------------
	protected override GameObject SpawnForDiv(int divIndex, Vector3 spawnPos, Quaternion spawnRot, out string spawnPool)
	{
		// Flattening keeps only the heading of the spawner's forward axis: its y is dropped and it
		// is renormalized, so the kitty gets a yaw-only rotation whatever the slope.
		if (flattenRotation == true)
		{
			Vector3 vFlatForward = new Vector3(0.0f, 0.0f, 1.0f);
			vFlatForward = spawnRot * vFlatForward;
			vFlatForward.y = 0.0f;
			vFlatForward.Normalize();
			spawnRot = Quaternion.LookRotation(vFlatForward);
		}

		GameObject spawnedKittyPickup = KittyManager.Singleton.SpawnRandomKittyPickup(spawnPos, spawnRot);
		// This name is only passed on to the kitty through SetParentSpawnPool; despawning goes
		// through KittyManager, not a pool.
		spawnPool = "special case";
		return spawnedKittyPickup;
	}

	protected override void DespawnForDiv(int divIndex, GameObject gameObj)
	{
		if (gameObj == null)
		{
			return;
		}
		KittyManager.Singleton.DespawnKitty(gameObj);
	}

	protected override bool HasSpawnForDiv(int divIndex)
	{
		// A div counts as used only when its maximum count is above zero.
		if (divSpawnMaxs[divIndex] > 0)
		{
			return true;
		}

		return false;
	}
}
