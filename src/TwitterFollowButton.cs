/*
 * The first press, tracked by a saved key that is read on Start, records the tweet achievement;
 * every press opens the Twitter page.
 */
using UnityEngine;

public class TwitterFollowButton : Button
{
  public static bool TwitterClicked;

  protected override void Start()
  {
    base.Start();
    TwitterClicked = ES2.Exists("TwitterClickedSave");
  }
  protected override void ActivateButton() {
    if (!TwitterClicked)
    {
      ES2.Save (true, "TwitterClickedSave");
      TwitterClicked = true;
      AchievementManager.tweet();
    }
    Application.OpenURL("https://twitter.com/ExampleStudio");
  }
}
