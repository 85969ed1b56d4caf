/*
 * Spawns the iCloud load popup from Resources.
 */
using UnityEngine;

public class iCloudLoad : Button {

    protected override void ActivateButton()
    {
        base.ActivateButton();
		Instantiate(Resources.Load("Prefab/Popup/iCloud/icLoad"));
    }
}
