/*
 * In the Game scene, asks for confirmation through a YesNoPopup. Elsewhere it resets run-time
 * flags and loads the Unload scene, unless an achievement category reports a change. Escape
 * triggers it when TriggeredByPhysicalButton is set.
 */
using UnityEngine;

public class HomeButton : Button {
	
	public bool TriggeredByPhysicalButton;

	protected override void ActivateButton()
	{
		if(Application.loadedLevelName.Equals("Game"))
		{
			Instantiate(Resources.Load("Prefab/Popup/YesNoPopup"));
		}
		else
		{
			RunTimeData.RoundManagerExist = false;
			RunTimeData.InTuto = false;
			RunTimeData.InMission = false;
			RunTimeData.CurrentBoardResource = -1;
			RunTimeData.InPopup = false;
			RunTimeData.FakeIA = false;
			RunTimeData.NextScene = "Unload";

			// The && chain stops at the first category that reports a change, and then the load is
			// skipped; NextScene is already set to "Unload".
			if(!AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.CARDS)
				&& !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.BATTLES)
				&& !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.MISSIONS)
				&& !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.SHOP)
				&& !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.SOCIAL))
			{
				RunTimeData.LoadLevel("Unload");
			}
		}
	}

	protected override void Update ()
	{
		base.Update ();

		// Escape is ignored while the button is not clickable.
		if(!_clicable) return;

		if(TriggeredByPhysicalButton && Input.GetKeyDown(KeyCode.Escape))
		{
			ActivateButton ();
		}
	}
}
