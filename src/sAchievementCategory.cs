using System.Collections.Generic;

/// <summary>
/// One category of XML/Achievements.
/// </summary>
public class sAchievementCategory
{
	/// <summary>
	/// In the order of the loader's category names.
	/// </summary>
	public enum eCategory { MISSIONS, BATTLES, SHOP, CARDS, SOCIAL }

	public eCategory category;
	public List<sAchievement> achievementList;
}
