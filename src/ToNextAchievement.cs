using UnityEngine;

public class ToNextAchievement : Button {

	/// <summary>
	/// The &amp;&amp; stops at the first category that reports a change, so categories after it are
	/// not checked on this press.
	/// </summary>
	protected override void ActivateButton()
	{
		// We want to pass the little animation If and only if every category is 
		// finished.
		if (!AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.BATTLES)
		    && !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.CARDS)
		    && !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.MISSIONS)
		    && !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.SHOP)
		    && !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.SOCIAL))
		 {
			RunTimeData.LoadLevel(RunTimeData.NextScene);
		}
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();

		// Escape leaves for NextScene without checking any category.
		if (Input.GetKeyDown(KeyCode.Escape))
			RunTimeData.LoadLevel(RunTimeData.NextScene);
	}
}
