/*
 * Loads Scene on click, and also on Escape when TriggeredByPhysicalButton is set; unlike
 * HomeButton, the Escape path does not check _clicable.
 */
using UnityEngine;

public class LoadSceneButton : Button {

	public string Scene;
	public bool TriggeredByPhysicalButton;
	protected override void ActivateButton()
	{
		RunTimeData.LoadLevel(Scene);
	}

	protected override void Update ()
	{
		
		base.Update ();
		
		if(TriggeredByPhysicalButton && Input.GetKeyDown(KeyCode.Escape))
		{
            RunTimeData.LoadLevel(Scene);
		}
	}
}
