using UnityEngine;

/// <summary>
/// Opens the YesNoPopup prefab when the button is activated.
/// </summary>
public class Shogipedia : Button {

	protected override void ActivateButton()
	{
		Instantiate(Resources.Load("Prefab/Popup/YesNoPopup"));
	}
}
