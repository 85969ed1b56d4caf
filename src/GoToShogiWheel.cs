using UnityEngine;

public class GoToShogiWheel : Button {

	public string PreviousLevel;

	protected override void ActivateButton()
	{
		base.ActivateButton();

		// With no PreviousLevel set, the back button returns to the scene holding this button.
		// LastScene must be set before the level loads.
		if (PreviousLevel == null || PreviousLevel == string.Empty)
		{
			ShogiWheelBackButton.LastScene = Application.loadedLevelName;
		}
		else
		{
			// PreviousLevel is set in Editor to allow us to chose which scene the
			// back button will go to.
			// Usefull if the player can reach this scene from different scenes and
			// if we want a different return scene for those different origin scenes.
			ShogiWheelBackButton.LastScene = PreviousLevel;
		}

		RunTimeData.LoadLevel("ShogiWheel");
	}
}
