/*
 * Spawns kitty objects from a PoolManager pool named by kittiesPool and puts each one into one of
 * three states. A pickup has KittyPickup enabled, its halo shown and the "Pickup" clip playing. A
 * running kitty has the component disabled, the halo hidden and the "Running" clip playing. An
 * idling kitty has the component disabled, the halo hidden and IdlingKittyAnimation enabled.
 * Random types are drawn from kittyTypes, with per-type counters pulling the choice toward types
 * that have fallen behind. Awake must run before any random spawn, because it sizes those
 * counters.
 */
using UnityEngine;

public class KittyManager : MonoBehaviour
{
	//	When a kitty is randomly generated, we keep track of which kitty type it is
	//	using numKittyTypesSpawned, so that the spawned types stay spread out
	private const int numKittyTypesSpawnedRubberband = 3;

	//	Kitty Type Array
	public string[] kittyTypes;
	/// <summary>
	/// One counter per kittyTypes entry, matched by index; only GetRandomKittyType increments it,
	/// so golden or explicitly named spawns are not counted.
	/// </summary>
	private int[] numKittyTypesSpawned;

	//	Golden Kitty Type String
	public string goldenKittyType = "Golden Kitty";

	//	Kitty Pool
	public string kittiesPool = "Kitties";

	// ---------------- Kitty Manager Singleton --------------
	private static KittyManager singleton = null;
	public static KittyManager Singleton
	{
		get { return KittyManager.singleton; }
	}

	// -------------- Awake --------------
	public void Awake()
	{
		KittyManager.singleton = this;
		
		// Sized from kittyTypes here, so kittyTypes must already be assigned when Awake runs.
		numKittyTypesSpawned = new int[kittyTypes.Length];
		
		for (int i = 0; i < numKittyTypesSpawned.Length; i++)
		{
			numKittyTypesSpawned[i] = 0;
		}
	}
	
	// ---------------- SpawnRandomKittyPickup --------------
	public GameObject SpawnRandomKittyPickup(Vector3 pos, Quaternion rot)
	{
		// GameStateManager is told about the golden kitty before the spawn, and only on this path;
		// SpawnGoldenKittyPickup and the other golden spawners do not notify it.
		if (GameStateManager.Singleton.ShouldSpawnGoldenKitty)
		{
			GameStateManager.Singleton.GoldenKittyWasSpawned();
			return SpawnKittyPickup(goldenKittyType, pos, rot);
		}
		else
		{
			return SpawnKittyPickup(GetRandomKittyType(), pos, rot);
		}
	}

	// ---------------- SpawnRandomKitty --------------
	public GameObject SpawnRandomKitty(Vector3 pos, Quaternion rot)
	{
		return SpawnKitty(GetRandomKittyType(), pos, rot);
	}
	// ---------------- SpawnRandomIdlingKitty --------------
	public GameObject SpawnRandomIdlingKitty(Vector3 pos, Quaternion rot)
	{
		return SpawnIdlingKitty(GetRandomKittyType(), pos, rot);
	}

	// ---------------- SpawnGoldenKittyPickup --------------
	public GameObject SpawnGoldenKittyPickup(Vector3 pos, Quaternion rot)
	{
		return SpawnKittyPickup(goldenKittyType, pos, rot);
	}

	// ---------------- SpawnGoldenKitty --------------
	public GameObject SpawnGoldenKitty(Vector3 pos, Quaternion rot)
	{
		return SpawnKitty(goldenKittyType, pos, rot);
	}

	// ---------------- SpawnGoldenIdlingKitty --------------
	public GameObject SpawnGoldenIdlingKitty(Vector3 pos, Quaternion rot)
	{
		return SpawnIdlingKitty(goldenKittyType, pos, rot);
	}

	// ---------------- SpawnKittyPickup --------------
	public GameObject SpawnKittyPickup(string kittyType, Vector3 pos, Quaternion rot)
	{
		// Each spawn writes the requested type name onto the object's KittyPickup before
		// converting it, so the component carries the type whichever state it ends up in.
		GameObject kittyObj = GetKittyInstance(kittyType, pos, rot);

		KittyPickup newKittyPickupComp = kittyObj.GetComponent<KittyPickup>();
		newKittyPickupComp.kittyType = kittyType;
		ConvertToKittyPickup(newKittyPickupComp);
		
		return kittyObj;
	}

	// ---------------- SpawnKitty --------------
	public GameObject SpawnKitty(string kittyType, Vector3 pos, Quaternion rot)
	{
		GameObject kittyObj = GetKittyInstance(kittyType, pos, rot);

		KittyPickup newKittyPickupComp = kittyObj.GetComponent<KittyPickup>();
		newKittyPickupComp.kittyType = kittyType;
		ConvertToKitty(newKittyPickupComp);
		
		return kittyObj;
	}
	
	// ---------------- SpawnIdlingKitty --------------
	public GameObject SpawnIdlingKitty(string kittyType, Vector3 pos, Quaternion rot)
	{
		GameObject kittyObj = GetKittyInstance(kittyType, pos, rot);
		
		KittyPickup newKittyPickupComp = kittyObj.GetComponent<KittyPickup>();
		newKittyPickupComp.kittyType = kittyType;
		ConvertToIdlingKitty(newKittyPickupComp);
		
		return kittyObj;
	}

	// ---------------- DespawnKitty --------------
	public void DespawnKitty(GameObject kittyObj)
	{
		SpawnPool pool = null;
		// TryGetValue leaves pool null when no pool has that name, and the despawn is then skipped
		// without notice.
		PoolManager.Pools.TryGetValue(kittiesPool, out pool);

		if (pool != null)
		{
			pool.Despawn(kittyObj.transform);	
		}
	}

	// ---------------- ConvertToKitty --------------
	public void ConvertToKitty(KittyPickup kittyPickupComp)
	{
		// A null component is ignored; IdlingKittyAnimation and Animation are optional and skipped
		// when absent.
		if (kittyPickupComp != null)
		{
			kittyPickupComp.enabled = false;
			
			kittyPickupComp.HideHaloEffect();

			IdlingKittyAnimation kittyAnimComp = kittyPickupComp.gameObject.GetComponent<IdlingKittyAnimation>();
			if (kittyAnimComp != null)
				kittyAnimComp.enabled = false;

			Animation kittyAnimation = kittyPickupComp.gameObject.GetComponent<Animation>();
			if (kittyAnimation != null)
			{
				kittyAnimation.Play("Running");
			}
		}
	}

	// ---------------- ConvertToKittyPickup --------------
	public void ConvertToKittyPickup(KittyPickup kittyPickupComp)
	{
		if (kittyPickupComp != null)
		{
			// The only conversion that enables KittyPickup, so only pickups run that component's
			// behaviour.
			kittyPickupComp.enabled = true;
			
			kittyPickupComp.ShowHaloEffect();

			IdlingKittyAnimation kittyAnimComp = kittyPickupComp.gameObject.GetComponent<IdlingKittyAnimation>();
			if (kittyAnimComp != null)
				kittyAnimComp.enabled = false;

			Animation kittyAnimation = kittyPickupComp.gameObject.GetComponent<Animation>();
			if (kittyAnimation != null)
			{
				kittyAnimation.Play("Pickup");
			}
		}
	}
	
	// ---------------- ConvertToIdlingKitty --------------
	public void ConvertToIdlingKitty(KittyPickup kittyPickupComp)
	{
		// No clip is played here; the Animation component is left as it was and idling motion
		// comes from IdlingKittyAnimation.
		if (kittyPickupComp != null)
		{
			kittyPickupComp.enabled = false;
			
			kittyPickupComp.HideHaloEffect();

			IdlingKittyAnimation kittyAnimComp = kittyPickupComp.gameObject.GetComponent<IdlingKittyAnimation>();
			if (kittyAnimComp != null)
				kittyAnimComp.enabled = true;
		}
	}

	// ---------------- GetKittyInstance --------------
	private GameObject GetKittyInstance(string kittyType, Vector3 pos, Quaternion rot)
	{
		SpawnPool pool = null;
		PoolManager.Pools.TryGetValue(kittiesPool, out pool);
		
		if (pool != null)
		{
			// The prefab is looked up by the type name string, so kittyTypes entries and
			// goldenKittyType have to match the pool's prefab names.
			Transform prefabTransform = pool.prefabs[kittyType];
			
			if (prefabTransform != null)
			{
				GameObject newKittyObj = pool.Spawn(prefabTransform, pos, rot).gameObject;

				return newKittyObj;
			}
		}
		
		// Reached when the pool is missing or the prefab lookup yields null; callers receive null
		// in that case.
		return null;
	}

	// ------------ GetRandomKittyType ------------
	private string GetRandomKittyType()
	{
		// A null array yields an empty type name and leaves the counters untouched.
		if (kittyTypes == null)
			return string.Empty;

		int chosenKitty = Random.Range(0, kittyTypes.Length);
		
		//	Randomize, but make it converge to spread types out
		for (int i = 0; i < kittyTypes.Length; i++)
		{
			// The threshold is recomputed from whichever type is chosen at that moment. Example
			// with counts [5,1,3] and a random pick of 0: the threshold is max(5-3,0)=2, and 1<2,
			// so index 1 is taken. The threshold then becomes max(1-3,0)=0, and 3<0 fails, so
			// index 1 is returned and its count rises to 2. A pick is only overridden when it is
			// more than 3 ahead of another type.
			if (numKittyTypesSpawned[i] < Mathf.Max(numKittyTypesSpawned[chosenKitty] - numKittyTypesSpawnedRubberband, 0))
			{
				chosenKitty = i;
			}
		}
		
		numKittyTypesSpawned[chosenKitty]++;
		
		return kittyTypes[chosenKitty];
	}
}
