/*
 * Spins the object about its z axis at 25 degrees per second.
 */
using UnityEngine;

public class Allaux : MonoBehaviour {

	void Update () {
		transform.Rotate(new Vector3(0,0,25 * Time.deltaTime));
	}
}
