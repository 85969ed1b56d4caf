/*
 * If the fourth SOCIAL achievement's resolved value is not -2, a press records the review
 * achievement. Either way, the press resets the plugin's review state and shows a prompt at once,
 * with a free-coins text or a change-your-review text.
 */
using UnityEngine;

public class ReviewNowButton : Button {
  protected override void ActivateButton() {
    if (AchievementManager.getThisCategory(sAchievementCategory.eCategory.SOCIAL).achievementList[3].resolved != -2)
    {
      AchievementManager.review();
      EtceteraAndroid.resetAskForReview();
      EtceteraAndroid.askForReviewNow( "Rate and Review ShogiMonsters", "Rate ShogiMonsters and get free coins !", false );
    }
    else
    {
      EtceteraAndroid.resetAskForReview();
      EtceteraAndroid.askForReviewNow( "Rate and Review ShogiMonsters", "Do you want to change your review ?", false );
    }
  }
}
