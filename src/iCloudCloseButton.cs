/*
 * Hides the assigned root without destroying it, so it can be shown again.
 */
using UnityEngine;

public class iCloudCloseButton : Button {

	public GameObject Root;
	
	protected override void ActivateButton ()
	{
		Root.SetActive(false);
	}
}
