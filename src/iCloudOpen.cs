/*
 * Shows the assigned root object again after it was hidden.
 */
using UnityEngine;

public class iCloudOpen : Button {

	public GameObject Root;
    
	protected override void ActivateButton ()
	{
		Root.SetActive(true);
	}
}
