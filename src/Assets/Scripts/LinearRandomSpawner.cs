using System;
using UnityEngine;
using System.Collections;

//-------------------------------------------------------------
/*! a line a little, of some random length
 * not meant to be instantiated directly, other spawners inherit from this
 */
public class LinearRandomSpawner : MonoBehaviour
{
	/** const for how many subdivisions of range we have for spawning (not including a zero bin)
	 * so there are divs 2 through 10 in the idea here, changed to 0-8 in the arrays
	 */
	public const int numDivSpawns = 9;

	/** game units of how long our spawn line is, forwards from our position.
	 * is an actual length, so the line will scale appropriately
	 */
	public float spawnerLength;

	/** array per div of the minimum and maximum count of how many items to spawn,
	 * for each division of line
	 *
	 * must be sized same as numDivSpawns
	 */
	public int[] divSpawnMins = new int[numDivSpawns],
					divSpawnMaxs = new int[numDivSpawns];


	/** array of list of objects per division that this spawner has instatiated.
	 * we use this to help us destroy those objects (if they don't do it themselves)
	 */
	protected ArrayList[] spawnedObjects;

	//---------------------------------------------------------------
	// Mono funcs
	//---------------------------------------------------------------
	void Awake()
	{
		// Every other method indexes these lists, so they must exist before OnSpawned, OnDespawned
		// or ForgetSpawnedObject runs.
		spawnedObjects = new ArrayList[numDivSpawns];
		for (int iDiv = 0; iDiv < numDivSpawns; ++iDiv)
		{
			spawnedObjects[iDiv] = new ArrayList();
		}
	}

	void OnDestroy()
	{
		// Anything still tracked is despawned when this spawner is destroyed.
		OnDespawned();
	}

	//------------------------------------------
	// Pool Spawn, Despanwn
	//------------------------------------------
	public void OnSpawned()
	{
		// some checks
		if (divSpawnMins.Length != numDivSpawns ||
			divSpawnMaxs.Length != numDivSpawns)
		{
			// Nothing is spawned when the arrays are mis-sized, since the loop below indexes both
			// arrays by div.
			print("Error: LinearRandomSpawner '" + this.gameObject.name + "' has an inconsistent number of spawn divisions vs spawn counts - the two arrays must match the size of numDivSpawns. Results will be inconsistent.");
			return;
		}

		// base position of our spawner
		Vector3 vSpawnerBasePos = new Vector3(0,0,0);
		// Half the length along forward; the line is centred on our position and runs from
		// position minus this to position plus this.
		vSpawnerBasePos.x = this.transform.forward.x * (spawnerLength / 2.0f);
		vSpawnerBasePos.y = this.transform.forward.y * (spawnerLength / 2.0f);
		vSpawnerBasePos.z = this.transform.forward.z * (spawnerLength / 2.0f);

		// determine the random count for each spawn division
		for (int iDiv = 0; iDiv < numDivSpawns; ++iDiv)
		{
			// The int overload of Random.Range excludes its maximum, hence the +1, so min 1 and
			// max 3 gives 1, 2 or 3.
			int randNum = UnityEngine.Random.Range(divSpawnMins[iDiv], (divSpawnMaxs[iDiv]+1));

			// skip this one if it's empty or 0
			if (HasSpawnForDiv(iDiv) == false || randNum == 0)
			{
				continue;
			}

			// so we spawn the x-eth fraction of the line length...
			float fSpawnerDiv = spawnerLength / (iDiv + 2.0f);

			// our divisions
			int totalSpawnSpots = iDiv + 2 - 1;

			// mean distance per spawn spot along the line
			Vector3 vDeltaToNextSpawnSpot = new Vector3(0,0,0);
			// Div index iDiv cuts the line into iDiv+2 equal parts, leaving iDiv+1 interior spots.
			// For example, length 12 at index 1 gives parts of 4, with spots 4 and 8 from the
			// line's start.
			vDeltaToNextSpawnSpot.x = this.transform.forward.x * fSpawnerDiv; // call it resolution, why not
			vDeltaToNextSpawnSpot.y = this.transform.forward.y * fSpawnerDiv; // call it resolution, why not
			vDeltaToNextSpawnSpot.z = this.transform.forward.z * fSpawnerDiv;

			// start of possible spawn spots for these count spawns
			Vector3 vSpawnSpotStart = this.transform.position - vSpawnerBasePos + vDeltaToNextSpawnSpot;

			// grab our objects
			GameObject[] arrSpawnObjsThisDiv = new GameObject[totalSpawnSpots];

			// error checking
			if (randNum > arrSpawnObjsThisDiv.Length)
			{
				// A div has only iDiv+1 spots, so index 0 can hold just one object.
				print ("Error: LinearRandomSpawner '" + this.gameObject.name + "' was asked to spawn more objects in div index " + iDiv + " than is possible. Clamping.");
				randNum = arrSpawnObjsThisDiv.Length;
			}

			for (int iNumObjs = 0; iNumObjs < randNum; ++iNumObjs)
			{
				// find a free spot
				int spotIndex = UnityEngine.Random.Range(0, arrSpawnObjsThisDiv.Length);
				// Two random retries come first. The while loop then walks forward, wrapping to 0,
				// to the next empty slot. It always ends because randNum was clamped to the slot
				// count, so a null slot remains.
				if (arrSpawnObjsThisDiv[spotIndex] != null)
				{
					spotIndex = UnityEngine.Random.Range(0, arrSpawnObjsThisDiv.Length);
				}
				if (arrSpawnObjsThisDiv[spotIndex] != null)
				{
					spotIndex = UnityEngine.Random.Range(0, arrSpawnObjsThisDiv.Length);
				}
				while (arrSpawnObjsThisDiv[spotIndex] != null)
				{
					++spotIndex;
					if (spotIndex >= arrSpawnObjsThisDiv.Length)
					{
						spotIndex = 0;
					}
				}

				// calc spawn position for this
				Vector3 vSpawnPos = vSpawnSpotStart + ( vDeltaToNextSpawnSpot * spotIndex );
				// Every object starts with the spawner's rotation; subclasses may change it in
				// SpawnForDiv.
				Quaternion spawnRot = this.gameObject.transform.rotation;

				// specialized spawning
				string spawnPoolUsed;
				GameObject spawnedObj = SpawnForDiv(iDiv, vSpawnPos, spawnRot, out spawnPoolUsed);

				// and put it in its spot
				arrSpawnObjsThisDiv[spotIndex] = spawnedObj;

				// track it so we can delete early if need be
				if (spawnedObj != null)
				{
					// Only non-null results are tracked, so a failed spawn leaves its slot null
					// and free for a later object in this div.
					spawnedObjects[iDiv].Add(spawnedObj);

					// copy over the spawnParent and spawner pool data
					spawnedObj.SendMessage("SetParentSpawner", this.gameObject, SendMessageOptions.DontRequireReceiver);
					// DontRequireReceiver lets spawned objects without these handlers go without
					// error.
					spawnedObj.SendMessage("SetParentSpawnPool", spawnPoolUsed, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void OnDespawned()
	{
		// destroy what was spawned
		for (int iDiv = 0; iDiv < numDivSpawns; ++iDiv)
		{
			// Objects that call ForgetSpawnedObject are no longer in these lists, so they are not
			// despawned here.
			for (int iIndex = 0; iIndex < spawnedObjects[iDiv].Count; ++iIndex)
			{
				if (spawnedObjects[iDiv][iIndex] != null)
				{
					// specialized despawning
					DespawnForDiv( iDiv, spawnedObjects[iDiv][iIndex] as GameObject );
				}
			}
			// Clearing makes a second call, such as a pool despawn followed by OnDestroy, do
			// nothing.
			spawnedObjects[iDiv].Clear();
		}
	}

	//------------------------------------------
	// Pool Spawn, Despanwn helper funcs
	//------------------------------------------
	/** virtual function, to be overridden by specialized derived classes doing the work of
	 * spawning the right kind of object for nonstandard situations
	 */
	protected virtual GameObject SpawnForDiv(int divIndex, Vector3 spawnPos, Quaternion spawnRot, out string spawnPool)
	{
		spawnPool = string.Empty;
		return null;
	}

	/** virtual function, to be overridden by specialized derived classes doing the work of
	 * despawning the right kind of object for nonstandard situations
	 */
	protected virtual void DespawnForDiv(int divIndex, GameObject gameObj)
	{
	}

	/** virtual function, to be overridden by specialized derived classes telling
	 * whether a division has anything to spawn
	 */
	protected virtual bool HasSpawnForDiv(int divIndex)
	{
		// The base class reports no div as used, so it spawns nothing and draws no div gizmos.
		return false;
	}

	public void ForgetSpawnedObject(GameObject gameObj)
	{
		for (int iDiv = 0; iDiv < numDivSpawns; ++iDiv)
		{
			// Only the first match in each div is removed.
			int arrIndexToKill = -1;

			for (int iIndex = 0; iIndex < spawnedObjects[iDiv].Count; ++iIndex)
			{
				if (spawnedObjects[iDiv][iIndex] == gameObj)
				{
					// found it
					arrIndexToKill = iIndex;
					break;
				}
			}

			if (arrIndexToKill >= 0)
			{
				spawnedObjects[iDiv].RemoveAt(arrIndexToKill);
			}
		}
	}

	//------------------------------------------
	// Debugging Funcs
	//------------------------------------------
	/** draws a rectangle and grids showing the spawn line and its divisions
	 */
	static Color gizmoLinearSpawnerColor = new Color(0.98f, 0.7f, 0.1f, 1.0f);
	static float gizmoVisualHeight = 1.0f;
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = gizmoLinearSpawnerColor;

		// base position of our spawner
		Vector3 vSpawnerBasePos = new Vector3(0,0,0);
		vSpawnerBasePos.x = this.transform.forward.x * (spawnerLength / 2.0f);
		vSpawnerBasePos.y = this.transform.forward.y * (spawnerLength / 2.0f);
		vSpawnerBasePos.z = this.transform.forward.z * (spawnerLength / 2.0f);

		// height amount in world space
		Vector3 vWorldHeight = new Vector3(0,0,0);
		vWorldHeight.x = this.transform.up.x * gizmoVisualHeight;
		vWorldHeight.y = this.transform.up.y * gizmoVisualHeight;
		vWorldHeight.z = this.transform.up.z * gizmoVisualHeight;

		// bump us up a tad as they'd otherwise be flat w/ground
		Vector3 vSpawnerIncPos = this.transform.position;
		// Lifted by 0.01 so the gizmo lines are not flat with the ground.
		vSpawnerIncPos.y += 0.01f;

		// main line is not subdiv, just the full length
		Gizmos.DrawLine(vSpawnerIncPos - vSpawnerBasePos, vSpawnerIncPos + vSpawnerBasePos);
		Gizmos.DrawLine(vSpawnerIncPos - vSpawnerBasePos + vWorldHeight, vSpawnerIncPos + vSpawnerBasePos + vWorldHeight);
		Gizmos.DrawLine(vSpawnerIncPos - vSpawnerBasePos, vSpawnerIncPos - vSpawnerBasePos + vWorldHeight);
		Gizmos.DrawLine(vSpawnerIncPos + vSpawnerBasePos, vSpawnerIncPos + vSpawnerBasePos + vWorldHeight);

		// and now our subdivisions - first by count
		for (int iDiv = 0; iDiv < numDivSpawns; ++iDiv)
		{
			// The tick marks use the same spot spacing as OnSpawned, so they show where objects
			// can appear.
			if (HasSpawnForDiv(iDiv) == false)
			{
				continue;
			}

			// so we spawn the x-eth fraction of the line length...
			float fSpawnerDiv = spawnerLength / (iDiv + 2.0f);

			// our divisions
			int iNumDrawDivs = iDiv + 2 - 1;

			// mean distance per spawn spot along the line
			Vector3 vDeltaToNextSpawnSpot = new Vector3(0,0,0);
			vDeltaToNextSpawnSpot.x = this.transform.forward.x * fSpawnerDiv; // call it resolution, why not
			vDeltaToNextSpawnSpot.y = this.transform.forward.y * fSpawnerDiv; // call it resolution, why not
			vDeltaToNextSpawnSpot.z = this.transform.forward.z * fSpawnerDiv;

			// start our line count
			Vector3 vStartDivLineAlongSpawner = vSpawnerIncPos - vSpawnerBasePos + vDeltaToNextSpawnSpot;
			for (int iNumDrawDiv = 0; iNumDrawDiv < iNumDrawDivs; ++iNumDrawDiv)
			{
				Gizmos.DrawLine( vStartDivLineAlongSpawner, vStartDivLineAlongSpawner + vWorldHeight );
				vStartDivLineAlongSpawner += vDeltaToNextSpawnSpot;
			}
		}
	}
}
