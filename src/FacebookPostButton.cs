/*
 * If the third SOCIAL achievement's resolved value is not -2, a press records the Facebook
 * achievement and opens the page. If it is -2, the first press of this instance adds 250 money,
 * and every press posts the stored message plus a link through the Facebook plugin. The plugin's
 * completion callback then shows a GainPopup without a card, saying whether the post worked.
 * MsgToPost can only be written from outside, so it must be set before the press.
 */
using UnityEngine;
using System;


public class FacebookPostButton : Button
{
  private string _msgToPost;

  public string MsgToPost {
    set { _msgToPost = value; }
  }

  protected override void Start() {
    base.Start();
  }

  private void OnDisable ()
  {
  }

  protected override void ActivateButton() {
    sAchievementCategory socialListAchievement =
      AchievementManager.getThisCategory(sAchievementCategory.eCategory.SOCIAL);
    // Index 2 is read directly, so the SOCIAL list must hold at least three entries.
    if (socialListAchievement.achievementList[2].resolved != -2)
    {
      AchievementManager.facebook();
      Application.OpenURL("http://www.facebook.com/pages/Example-Page/000000000000000");
    }
    else
    {
      // _clicked lives on the instance, so a newly created button can grant the 250 money again.
      if(!_clicked)
      {
        _clicked = true;
        RunTimeData.Money += 250;
      }

      Facebook.instance.postMessage( _msgToPost + ".\nhttp://www.game.example/", SocialFacebook_PostMessageCompletedEvent );
    }
  }

  void SocialFacebook_PostMessageCompletedEvent( string error, object obj )
  {
    // error is null when the post succeeds
    if (error != null)
    {
      Bad(error);
    }
    else
    {
      Good(error);
    }
  }

  void Good(string error)
  {
    GameObject popup = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Popup/GainPopup"));
    popup.transform.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.NO;
    tk2dTextMesh label = popup.transform.FindChild("Label").GetComponent<tk2dTextMesh>();
    label.text = "Message posted!";
    label.Commit();
  }

  private bool _clicked;

  void Bad(string obj)
  {
    GameObject popup = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Popup/GainPopup"));
    popup.transform.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.NO;
    tk2dTextMesh label = popup.transform.FindChild("Label").GetComponent<tk2dTextMesh>();
    label.text = "Failed to post message";
    label.Commit();
  }
}
