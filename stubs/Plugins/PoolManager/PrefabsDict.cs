// Stand-in for PoolManager's PrefabsDict: a pool's prefabs by name (the host adds them).
using System.Collections.Generic;
using UnityEngine;

public class PrefabsDict : Dictionary<string, Transform>
{
}
