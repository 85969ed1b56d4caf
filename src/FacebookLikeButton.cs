/*
 * On press, records the Facebook achievement and opens the Facebook page in a browser.
 */
using UnityEngine;

public class FacebookLikeButton : Button {
  protected override void ActivateButton() {
    AchievementManager.facebook();
    Application.OpenURL("http://www.facebook.com/pages/Example-Page/000000000000000");
  }
}
