/*
 * Calls iCloudShogi.GetSauce, then clears the super-popup flag and destroys the popup root.
 */
using UnityEngine;

public class iCloudDownloadCard : Button {
	public GameObject Root;
    
	protected override void ActivateButton ()
	{
		base.ActivateButton ();
		iCloudShogi.GetSauce();
		RunTimeData.InSuperPopup = false;
		Destroy (Root);
	}
}
