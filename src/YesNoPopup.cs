/*
 * Yes/no popup whose meaning depends on the scene. In Game it asks whether to quit, and YES resets
 * the match flags and loads the "Unload" scene. Elsewhere it offers the encyclopedia website, and
 * YES opens it in the browser. In the Community scene, it lowers the camera's depth while open and
 * sets it back when closed.
 */
using UnityEngine;

public class YesNoPopup : Entity {
	private Camera _cam;
	
	protected override void Start () {

		base.Start();
		RunTimeData.InPopup = true;
		setText ();

		if (Application.loadedLevelName.Equals("Community")) {
			_cam = GameObject.Find("Camera").GetComponent<Camera>();
			// _cam is assigned only in Community; DestroyBox checks the same scene before using
			// it.
			_cam.depth = -5;
		}
	}
	
	protected override void Update () {
		if (transform.FindChild("YES").GetComponent<Button>().Clicked()) {
			// The popup is closed before the scene state is reset, so the popup flag is cleared
			// again below as part of that reset.
			DestroyBox();
			if (Application.loadedLevelName.Equals("Game")) {
				RunTimeData.RoundManagerExist = false;
				RunTimeData.InTuto = false;
				RunTimeData.InMission = false;
				RunTimeData.CurrentBoardResource = -1;
				RunTimeData.InPopup = false;
				RunTimeData.FakeIA = false;
				RunTimeData.LoadLevel("Unload");
			}
			else {
				Application.OpenURL("http://www.encyclopedia.example/wiki");
			}
		}
		else if (transform.FindChild("NO").GetComponent<Button>().Clicked()) {
			DestroyBox();
		}
	}
	
	private void DestroyBox() {
		RunTimeData.InPopup = false;

		if (Application.loadedLevelName.Equals("Community")) {
			_cam.depth = 1;
		}
		Destroy(gameObject);		
	}
	
	private void setText() {
		tk2dTextMesh text = transform.FindChild("Text").GetComponent<tk2dTextMesh>();
		// Any scene other than Game gets the encyclopedia prompt.
		switch (Application.loadedLevelName.ToString()) {
		case "Game" :
			text.text = getIGLocalizedText();
			break;
		default:
			text.text = getShogipediaLocalizedText();
			break;
		}
		text.Commit();
	}







	/* UTILS */

	private string getShogipediaLocalizedText() {
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Visiter la shogipedia ?";
		default:
			return "Go to shogipedia website?";
		}
	}

	private string getIGLocalizedText() {
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Quitter la partie ?";
		default:
			return "Are you sure you want to\nquit the current game?";
		}
	}

}
