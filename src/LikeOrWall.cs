/*
 * Sets the label text only when the system language is French: FrenchWall when entry 2 of the
 * social achievement category has resolved equal to -2, and FrenchLike otherwise. For other
 * languages the label keeps its existing text, which is then committed.
 */
using UnityEngine;

public class LikeOrWall : MonoBehaviour 
{
	public tk2dTextMesh Label;
	public string EnglishLike;
	public string FrenchLike;
    public string FrenchWall;
	
	void Start () 
    {
        sAchievementCategory category = AchievementManager.getThisCategory(sAchievementCategory.eCategory.SOCIAL);
        if (category.achievementList[2].resolved == -2)
        {
            if (Application.systemLanguage == SystemLanguage.French)
            {
                Label.text = this.FrenchWall;
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.French)
            {
                Label.text = this.FrenchLike;
            }
        }
        Label.Commit();
	}  
}
