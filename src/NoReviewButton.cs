/*
 * Decline button on the review panel: runs the base button action and hides the panel.
 */
using UnityEngine;

public class NoReviewButton : Button {
    public GameObject ReviewPanel;
    // Use this for initialization
    protected override void ActivateButton()
    {
        base.ActivateButton();
        ReviewPanel.SetActive(false);
    }
}
