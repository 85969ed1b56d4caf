/*
 * Shows one achievement row: the setters write the title and description into their labels and
 * switch the star sprite between "star" and "star_empty".
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour {

    public UILabel Title;
    public UILabel Description;
    public UISprite Star;

    public void Init() {
    }

    public void SetTitle(string title) {
        Title.text = title;      
    }

    public void SetDescription(string description) {
        Description.text = description;      
    }

    public void SetResolved(bool resolved) {
        if (resolved) {
            Star.spriteName = "star";
        } else {
            Star.spriteName = "star_empty";
        }
    }
}
