/*
 * Destroys its own game object on Awake, removing it from any scene.
 */
using UnityEngine;

public class iCloudDeactivate : MonoBehaviour {

	void Awake () {
		Destroy(gameObject);
	}
}
