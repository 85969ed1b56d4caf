using UnityEngine;

/// <summary>
/// Hides the Input child every frame while either popup flag is set.
/// </summary>
public class HideWhenpopup : MonoBehaviour {

	GameObject input;
	void Start () {
		input = transform.FindChild("Input").gameObject;
	}
	
	void Update () {
		if(RunTimeData.InSuperPopup || RunTimeData.InPopup)
			input.SetActive(false);
		else
			input.SetActive(true);
	}
}
