/*
 * Goes back to the main menu on any left click or touch, or on the Escape key.
 */
using UnityEngine;

public class TouchToMain : MonoBehaviour {
	void Update() {
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape)) {
			RunTimeData.LoadLevel("NewMainMenu");
		}
	}
}
