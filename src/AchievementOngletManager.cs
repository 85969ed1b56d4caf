/*
 * Builds one tab object per achievement of the selected category, taken from
 * RunTimeData.AchievementList. Each tab is instantiated from the AchievementOnglet prefab. Its
 * "Name" and "Detail" children get the achievement text, and every child is shifted down by the
 * tab's index. Set CurrentCategory before calling updateOnglet, which destroys the current tabs
 * and builds them again. Several IOngletManager members here do nothing or return constant values.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementOngletManager : IOngletManager {

    private GameObject[] _onglet;
    private int _nbActiveOnglet;
    private sAchievementCategory.eCategory _currentCategory;
    public sAchievementCategory.eCategory CurrentCategory {
        set { _currentCategory = value; }
    }
    /// <summary>
    /// Vertical offset per tab index. For example, the tab at i = 2 has every child moved by (0,
    /// -800).
    /// </summary>
    int _yIndex = -400;

    public AchievementOngletManager(GameObject bigOnglet) {
        // The category setter cannot run before the constructor, so the first build uses the
        // default value of the enum.
        majOnglet();
    }

    public int ActiveOnglet() {
        return _nbActiveOnglet;
    }

    public GameObject[] Onglets() {
        return _onglet;
    }

    public void hideOnglet(bool val) {
        Slider.Instance.lockSlider(false);
    }

    public void hideBigOnglet(bool val) {
    }

    public void setBigOngletData(int i) {
    }

    public bool bigOngletClicked() {
        return false;
    }

    public void updateOnglet() {
        for(int i = 0; i < _nbActiveOnglet; i++) {
            MonoBehaviour.Destroy(_onglet[i]);
        }
        majOnglet();
    }

    void majOnglet() {
        // Only the first category whose enum matches is used. If none matches, nothing is
        // generated and _onglet and _nbActiveOnglet keep their earlier values.
        foreach (sAchievementCategory category in RunTimeData.AchievementList) {
            if (category.category == _currentCategory) {
                generateOnglet(category.achievementList);
                break;
            }
        }
    }

    private void generateOnglet(List<sAchievement> achievements) {
        _nbActiveOnglet = achievements.Count;

        _onglet = new GameObject[_nbActiveOnglet];

        for (int i = 0; i < achievements.Count; i++) {
            _onglet[i] = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefab/AchievementOnglet"));
            _onglet[i].name = "Onglet" + i;

            foreach (Transform child in _onglet[i].transform) {
                if (child.name.Equals("Name")) {
                    child.GetComponent<tk2dTextMesh>().text = achievements[i].name;
                    child.GetComponent<tk2dTextMesh>().Commit();
                } else if (child.name.Equals("Detail")) {
                    child.GetComponent<tk2dTextMesh>().text = achievements[i].descr;
                    child.GetComponent<tk2dTextMesh>().Commit();
                }
                // The offset goes to every child, not only Name and Detail. Each child's Entity
                // _pos is changed before initPosition is called on it.
                child.GetComponent<Entity>()._pos += new Vector2(0, _yIndex * i);
                child.GetComponent<Entity>().initPosition();
            }
        }
    }
}
