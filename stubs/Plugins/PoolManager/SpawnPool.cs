// Stand-in for PoolManager's SpawnPool: clones prefabs under the pool's object and reuses despawned clones.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
	public string poolName;
	readonly PrefabsDict mPrefabs = new PrefabsDict();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly List<Transform> despawned = new List<Transform>();

	public PrefabsDict prefabs { get { return mPrefabs; } }

	public Transform Spawn(Transform prefab)
	{
		despawned.RemoveAll(t => t == null);
		Transform inst = despawned.Find(t => prefabOf[t] == prefab);
		if (inst != null)
			despawned.Remove(inst);
		else
		{
			// An unknown prefab is cloned without being added to prefabs, whereas PoolManager
			// creates and registers a prefab pool for it.
			inst = ((GameObject)Instantiate(prefab.gameObject)).transform;
			inst.parent = transform;
			prefabOf[inst] = prefab;
		}
		inst.gameObject.SetActive(true);
		return inst;
	}

	public void Despawn(Transform instance)
	{
		if (!prefabOf.ContainsKey(instance))
		{
			Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
			return;
		}
		instance.gameObject.SetActive(false);
		if (!despawned.Contains(instance)) despawned.Add(instance);
	}

	void OnDestroy()
	{
		SpawnPool p;
		if (poolName != null && PoolManager.Pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.Remove(poolName);
	}
}
