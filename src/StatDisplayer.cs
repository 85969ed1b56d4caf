using UnityEngine;

/// <summary>
/// Appends mission, collection and achievement counts to labels whose prefab text acts as a prefix.
/// </summary>
public class StatDisplayer : MonoBehaviour {

	 tk2dTextMesh _mission;
	 tk2dTextMesh _collection;
	 tk2dTextMesh _achievement;
	// Use this for initialization
	void Start () 
	{
		_mission =  transform.FindChild("missions").GetComponent<tk2dTextMesh>();
		_collection =  transform.FindChild("collection").GetComponent<tk2dTextMesh>();
		_achievement = transform.FindChild("achievement").GetComponent<tk2dTextMesh>();
		displayCollection();
        displayAchievement();
		displayMission();
	}

	private void displayMission()
	{
		int totalNbMission = RunTimeData.MissionIndex.Count;

		_mission.text += RunTimeData.CurrentMissionIndex.ToString() + "/" + totalNbMission.ToString();
		_mission.Commit();
	}
	private void displayCollection()
	{

		// Counts distinct owned entries, not copies.
		_collection.text += RunTimeData.PlayerCollection.Count.ToString();
		_collection.Commit();
	}

	private void displayAchievement()
	{
		int nbAchievementCompleted = 0;
		int nbAchievementAvailable = 0;
		foreach(sAchievementCategory category in RunTimeData.AchievementList)
		{
			foreach(sAchievement ach in category.achievementList)
			{
				// Non-hidden achievements set the total, while every achievement with resolved
				// equal to -2 counts as completed, including hidden ones.
				if(!ach.hidden)
					nbAchievementAvailable++;
				if(ach.resolved == -2)
					nbAchievementCompleted++;
			}
		}
		_achievement.text += nbAchievementCompleted.ToString() + "/" + nbAchievementAvailable.ToString();
		_achievement.Commit();
	}
}
