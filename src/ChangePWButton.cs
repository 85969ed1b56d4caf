/*
 * Opens the password popup prefab and passes the new instance to its PwPopup.
 */
using UnityEngine;

public class ChangePWButton : Button {

	protected override void ActivateButton()
	{
		GameObject popup = (GameObject)Instantiate(Resources.Load("Prefab/Popup/PwPopupPrefab"));
		popup.transform.Find("PwPopup").GetComponent<PwPopup>().init(popup);
	}
}
