/*
 * On Awake, replaces the UILabel's text with the french string when the system language is French;
 * other languages keep the existing text.
 */
using UnityEngine;

public class LocalizeNGUI : MonoBehaviour {

	public string french;
	// Use this for initialization

	void Awake () {
	UILabel textDisplay = transform.GetComponent<UILabel>();

		switch (Application.systemLanguage) {
		case SystemLanguage.French:
			textDisplay.text = french;
			break;
		default:
			break;
		}
	}

}
