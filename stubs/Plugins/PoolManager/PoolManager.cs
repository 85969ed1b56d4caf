// Stand-in for PoolManager's PoolManager: the pools by name; the host creates them with Pools.Create.
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

	static PoolManager() { EngineHost.Resetting += Pools.Clear; }
}
