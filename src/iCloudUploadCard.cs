/*
 * Button that uploads progress when activated, then clears the popup flag and destroys Root.
 */
using UnityEngine;

public class iCloudUploadCard : Button {

	public GameObject Root;

	protected override  void ActivateButton ()
	{
		base.ActivateButton ();
		
		iCloudShogi.SendSauce();

		RunTimeData.InSuperPopup = false;
		GameObject.Destroy(Root);
		
	}
}
