using UnityEngine;

public class ShogiWheelBackButton : Button {

	public static string		LastScene;

	protected override void ActivateButton()
	{
		RunTimeData.NextScene = LastScene;
		// NextScene is set first, so the achievement screen shown for a CARDS change can continue
		// on to LastScene.
		if (!AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.CARDS))
			RunTimeData.LoadLevel(LastScene);
	}

	// Update is called once per frame
	protected override void Update () 
	{
		// Duplication without factorisation of TouchToMain.cs
		base.Update();

		// Escape skips the achievement check and goes straight back.
		if (Input.GetKeyDown(KeyCode.Escape))
			RunTimeData.LoadLevel(LastScene);
	}
}
