// Stand-in for PoolManager's registry of spawn pools by name, and a pool's prefabs by name.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	// filled by each SpawnPool under its poolName while it exists
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class PrefabsDict
{
	readonly Dictionary<string, Transform> byName = new Dictionary<string, Transform>();

	public Transform this[string name]
	{
		// An unknown name gives null in this stub, unlike PoolManager's PrefabsDict, which throws
		// KeyNotFoundException.
		get { Transform t; return byName.TryGetValue(name, out t) ? t : null; }
	}
	public bool TryGetValue(string name, out Transform prefab) { return byName.TryGetValue(name, out prefab); }
	internal void Add(Transform prefab) { byName[prefab.name] = prefab; }
}
