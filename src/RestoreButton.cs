/*
 * Runs the base Start and then destroys its own game object.
 */
using UnityEngine;

public class RestoreButton : Button {
	protected override void Start() {
		base.Start();
        DestroyObject(gameObject);
	}
}
