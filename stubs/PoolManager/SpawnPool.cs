// Stand-in for PoolManager's SpawnPool: spawns copies of its prefabs under itself and keeps despawned ones for reuse.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
	public string poolName = "";
	readonly PrefabsDict prefabDict = new PrefabsDict();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly List<Transform> spawned = new List<Transform>();
	readonly List<Transform> despawned = new List<Transform>();
	readonly List<KeyValuePair<Transform, float>> delayed = new List<KeyValuePair<Transform, float>>();
	readonly List<ParticleSystem> particles = new List<ParticleSystem>();

	public PrefabsDict prefabs { get { return prefabDict; } }

	// the scene's prefabs of this pool, by name (host-built objects marked with PlayerLoop.MakePrefab)
	public void AddPrefab(Transform prefab) { prefabDict.Add(prefab); }

	void Awake()
	{
		// The object's name is used as it is. PoolManager's SpawnPool also removes "Pool" and
		// "(Clone)" from it.
		if (poolName == "") poolName = name;
		PoolManager.Pools[poolName] = this;
	}

	void OnDestroy()
	{
		SpawnPool registered;
		if (PoolManager.Pools.TryGetValue(poolName, out registered) && ReferenceEquals(registered, this)) PoolManager.Pools.Remove(poolName);
	}

	public Transform Spawn(Transform prefab) { return Spawn(prefab, Vector3.zero, Quaternion.identity); }
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		Purge();
		Transform inst = despawned.Find(t => prefabOf[t] == prefab);
		if (inst != null) despawned.Remove(inst);
		else
		{
			inst = (Transform)Instantiate(prefab);
			prefabOf[inst] = prefab;
		}
		spawned.Add(inst);
		inst.parent = transform;
		inst.position = pos;
		inst.rotation = rot;
		inst.gameObject.SetActive(true);
		inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	// a spawned particle system plays, and goes back to the pool once it stops playing
	public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
	{
		ParticleSystem ps = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
		ps.Play();
		particles.Add(ps);
		return ps;
	}

	public void Despawn(Transform instance)
	{
		if (!spawned.Remove(instance))
		{
			Debug.Log("SpawnPool " + poolName + ": " + instance + " was not spawned by this pool");
			return;
		}
		despawned.Add(instance);
		instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
	}

	public void Despawn(Transform instance, float seconds)
	{
		if (seconds <= 0f) Despawn(instance);
		else delayed.Add(new KeyValuePair<Transform, float>(instance, Time.time + seconds));
	}

	// forgets copies destroyed with the objects they were parented to
	void Purge()
	{
		foreach (Transform t in new List<Transform>(prefabOf.Keys))
		{
			if (t != null) continue;
			prefabOf.Remove(t);
			spawned.Remove(t);
			despawned.Remove(t);
		}
	}

	void Update()
	{
		Purge();
		foreach (KeyValuePair<Transform, float> d in delayed.ToArray())
		{
			if (Time.time < d.Value) continue;
			delayed.Remove(d);
			Despawn(d.Key);
		}
		foreach (ParticleSystem ps in particles.ToArray())
		{
			if (ps.isPlaying && spawned.Contains(ps.transform)) continue;
			particles.Remove(ps);
			if (spawned.Contains(ps.transform)) Despawn(ps.transform);
		}
	}
}
