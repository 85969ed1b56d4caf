/*
 * Spawns the iCloud save popup from Resources.
 */
using UnityEngine;

public class iCloudSave : Button {

    protected override void ActivateButton()
    {
		base.ActivateButton ();
		Instantiate (Resources.Load("Prefab/Popup/iCloud/icSave"));
    }
}
