/*
 * On activation, finds the object named "Slider", sets the category on its tab manager and
 * rebuilds the tabs, then refreshes the slider. The cast requires that manager to be an
 * AchievementOngletManager.
 */
using UnityEngine;

public class AchievementSwitchCategory : Button {

    public sAchievementCategory.eCategory _type;

    protected override void ActivateButton() {
        Slider s = GameObject.Find("Slider").GetComponent<Slider>();
        ((AchievementOngletManager)s.Onglet_Manager).CurrentCategory = _type;
        ((AchievementOngletManager)s.Onglet_Manager).updateOnglet();
        s.majSlider();
    }

}
