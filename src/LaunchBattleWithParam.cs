/*
 * Clicking loads the "Game" level only when neither label reads exactly "Locked".
 */
using UnityEngine;

public class LaunchBattleWithParam : MonoBehaviour {

    public UILabel _label1;
    public UILabel _label2;

    private void OnClick() {
        if(!_label1.text.Equals("Locked") && !_label2.text.Equals("Locked")) {
            RunTimeData.LoadLevel("Game");
        }
    }
}
