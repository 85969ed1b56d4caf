/*
 * Closes the iCloud popup by clearing the super-popup flag and destroying the assigned root.
 */
using UnityEngine;

public class iCloudCancel : Button {

	public GameObject root;
	
	protected override void ActivateButton ()
	{
		base.ActivateButton ();
		RunTimeData.InSuperPopup = false;
		Destroy (root);
	}

}
