/*
 * A singleton, registered in Start, that spawns effects by name. For every listed prefab whose
 * name matches, it places the object returned by CFX_SpawnSystem.GetNextObject at the given
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticuleManager : Entity {
	
	private static ParticuleManager	_instance;
	public	List<GameObject>		_listParticules;
	
	protected override void Start() {
		_instance = this;
	}
		
	public static ParticuleManager Instance
	{
		// Instance is null until Start has run.
		get { return _instance; }
	}
	
	public void createEffect(string particuleName, Vector3 position) {
		foreach (GameObject go in _listParticules) {
			if (go.name.Equals (particuleName)) {
				GameObject effect = CFX_SpawnSystem.GetNextObject (go, true);
				effect.transform.position = position;
			}
		}
	}
}
