/*
 * Clicking this object asks Loader to rebuild its achievement list for Category.
 */
using UnityEngine;

public class AchievementCategoryButton : MonoBehaviour {

    public LoadAchievements Loader;
    public sAchievementCategory.eCategory Category;

    void OnClick() {
        Loader.Load(Category);
    }
}
