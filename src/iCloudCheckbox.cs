/*
 * Toggles its tick and copies the state into the static DisclaimerAgreed. Start resets that flag
 * to false, so agreement never carries over from an earlier popup.
 */
using UnityEngine;

public class iCloudCheckbox : Button {
	
	public GameObject Tick;

	bool isChecked = false;
	
	public static bool DisclaimerAgreed = false;
		
	protected override void Start ()
	{			
		base.Start ();
		DisclaimerAgreed = false;
	}

	protected override void ActivateButton ()
	{
		isChecked = isChecked == true ? false : true;
		DisclaimerAgreed = isChecked;
		if (isChecked) {
			Tick.SetActive(true);
		}
		else {
			Tick.SetActive(false);
		}
	}
}
