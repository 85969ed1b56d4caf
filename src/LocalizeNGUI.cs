using UnityEngine;

public class LocalizeNGUI : MonoBehaviour {

	public string french;
	// Use this for initialization

	void Awake () {
	UILabel textDisplay = transform.GetComponent<UILabel>();
	SystemLanguage application = Application.systemLanguage;

		// Only French overrides the label; every other system language keeps the text set in the
		// editor.
		switch (application) {
		case SystemLanguage.French:
			textDisplay.text = french;
			break;
		default:
			break;
		}
	}

}
