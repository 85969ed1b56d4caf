/*
 * Builds an invitation mail body, in French when the system language is French and in English
 * otherwise. When the public name is not blank, it adds a line with that name. It then opens the
 * Android mail composer with an empty recipient and records the e-mail achievement.
 */
using UnityEngine;

public class EmailButton : Button {
  protected override void ActivateButton() {
    string toSend;

    if (Application.systemLanguage ==(SystemLanguage.French))
    {
      // Accented letters are written as HTML entities, and lines are split with break tags rather
      // than newlines.
      toSend =  "Viens me rejoindre dans Monster Cards : Shogimon et collectionne des petites cr&eacute;atures mignonnes !<br/><br/>" +
        "Monster Cards : Shogimon sur iTunes : https://itunes.apple.com/en/app/example-app/id000000000<br/>" +
          "Download Monster Cards : Shogimon sur Google Play : https://play.google.com/store/apps/details?id=com.example.game";

      // A name that is null, empty or only whitespace adds no username line.
      if (RunTimeData.PublicName != null && RunTimeData.PublicName.Trim() != string.Empty)
      {
        toSend +=
          "<br/>Rentre mon pseudo et r&eacute;cup&egrave;re des pi&egrave;ces pour commencer le jeu !<br/><br/>Pseudo : " + RunTimeData.PublicName;
      }
    }
    else
    {
      toSend =  "Come join me in Monster Cards : Shogimon and collect cute creatures !<br/><br/>" +
        "Monster Cards : Shogimon on iTunes : https://itunes.apple.com/en/app/example-app/id000000000<br/>" +
          "Download Monster Cards : Shogimon on Google Play : https://play.google.com/store/apps/details?id=com.example.game";

      if (RunTimeData.PublicName != null && RunTimeData.PublicName.Trim() != string.Empty)
      {
        toSend +=
          "<br/>Enter my username and get free coins to start the game !<br/><br/>Username : " + RunTimeData.PublicName;
      }
    }

    
    if (RunTimeData.PublicName != null && RunTimeData.PublicName.Trim() != string.Empty)
    {
      EtceteraAndroid.showEmailComposer("", "Monster Cards : Shogimon", toSend, true);
    }
    else {
      EtceteraAndroid.showEmailComposer("", "Monster Cards : Shogimon", toSend, true);
    }
    // The achievement is recorded right after the composer call, with no check on whether a mail
    // was sent.
    AchievementManager.emailFriend();
  }
}
