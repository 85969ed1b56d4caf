// Stand-in for Cartoon FX's CFX_SpawnSystem: clones an effect object, reusing its inactive clones.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
	static readonly Dictionary<GameObject, List<GameObject>> clones = new Dictionary<GameObject, List<GameObject>>();

	static CFX_SpawnSystem() { EngineHost.Resetting += clones.Clear; }

	public static GameObject GetNextObject(GameObject sourceObj, bool activateObject)
	{
		List<GameObject> list;
		// An effect not seen before simply gets its own list here, whereas Cartoon FX logs an
		// error and returns null for an object that was not preloaded.
		if (!clones.TryGetValue(sourceObj, out list)) clones[sourceObj] = list = new List<GameObject>();
		list.RemoveAll(o => o == null);
		GameObject go = list.Find(o => !o.activeSelf);
		if (go == null)
		{
			go = (GameObject)Instantiate(sourceObj);
			list.Add(go);
		}
		go.SetActive(activateObject);
		return go;
	}
}
