/*
 * On start, the component loads a saved flag and survives scene loads. If the flag is not set, it
 * reads a saved timestamp. When at least 168 hours (one week) have passed since that timestamp, it
 * sets the flag and saves it. The two message builders return French text when the system language
 * is French and English otherwise.
 */
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
  bool dieseBack;
  private void CheckDieseBack()
  {
    if (ES2.Exists("SaveDieseBack"))
    {
      _dieseBackTick = ES2.Load<long>("SaveDieseBack");
      _lastDieseBack = new System.DateTime(_dieseBackTick);

      long elapsedHours = convertTickToHour((System.DateTime.Now.Ticks - _lastDieseBack.Ticks));
      // Hours are cut to whole numbers, so 167 h 59 min counts as 167 and leaves the flag false.
      if (elapsedHours >= 168) {
        dieseBack = true;
        ES2.Save (dieseBack, "SaveDieseBackBool");
      }
    }
  }

  void Start()
  {
    DontDestroyOnLoad(this);
    // Once the flag has been saved as true, later starts load it and skip the timestamp check.
    if (ES2.Exists ("SaveDieseBackBool"))
    {
      dieseBack = ES2.Load<bool>("SaveDieseBackBool");
    }
    if(!dieseBack)
    {
      CheckDieseBack();
    }
  }

  long convertTickToHour(long val)
  {
    return (val / System.TimeSpan.TicksPerHour);
  }

  void OnApplicationPause (bool paused) {
  }

  string GetDieseBack()
  {
    if (Application.systemLanguage ==(SystemLanguage.French))
    {
      return "Les shogimon t'ont prepare un cadeau, entre #BACK dans community pour avoir ton cadeau!";
    }
      return "The shogimon have prepared a gift for your return, enter #BACK in community to get your prize!";
  }

  string ShogiToken()
  {
    if (Application.systemLanguage ==(SystemLanguage.French))
    {
      return "La Shogi Wheel t'attend! Tourne la pour gagner des prix!";
    }
      return "The Shogi Wheel awaits you! Spin it and get rewards!";
  }

  private System.DateTime _lastDieseBack;
  private long _dieseBackTick;
}
