using UnityEngine;

/// <summary>
/// UI component that loads a specified scene either on button click or (optionally) when an Android physical button is pressed
/// </summary>
public class UIButtonLoadScene : MonoBehaviour {
	public string LevelToLoad;
	public bool TriggeredByPhysicalButton = false;
	
	/// <summary>
	/// Invoked by message from the button's click event, not by Unity itself.
	/// </summary>
	private void OnClick() {
		RunTimeData.LoadLevel( LevelToLoad );
	}
	
	private void Update() {
		// Unity maps the Android back key to KeyCode.Escape; GetKeyDown fires once per press, so
		// holding it loads once.
		if( TriggeredByPhysicalButton && Input.GetKeyDown(KeyCode.Escape) ) {
			RunTimeData.LoadLevel( LevelToLoad );
		}
	}
}
