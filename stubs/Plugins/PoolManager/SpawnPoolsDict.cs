// Stand-in for PoolManager's SpawnPoolsDict: pools by name.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoolsDict : Dictionary<string, SpawnPool>
{
	// Host API: a new pool object in the loaded scene, registered under poolName.
	public SpawnPool Create(string poolName)
	{
		SpawnPool pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
		pool.poolName = poolName;
		this[poolName] = pool;
		return pool;
	}
}
