/*
 * Confirm button on the review panel: it records the review achievement, hides the panel and opens
 * the store page.
 */
using UnityEngine;

public class DoReviewButton : Button {
	public GameObject ReviewPanel;
	// Use this for initialization
	protected override void ActivateButton () {
		base.ActivateButton();
        AchievementManager.review();
        ReviewPanel.SetActive(false);
		Application.OpenURL("market://details?id=com.telritia.shogimonsters");
	}
}
