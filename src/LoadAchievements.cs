/*
 * Fills an NGUI table with achievement rows. Start caches the UITable and shows the MISSIONS
 * category. Load destroys the current rows and finds the list for the requested category. It then
 * adds a prefab row for each visible achievement, fills it through AchievementItem, and
 * repositions the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LoadAchievements : MonoBehaviour {

    public GameObject Table;
    public GameObject AchievementPrefab;
    private UITable CachedTable;


	// Use this for initialization
	void Start () {
        CachedTable = Table.GetComponent<UITable>();
        Load(sAchievementCategory.eCategory.MISSIONS);
	}

    public void Load(sAchievementCategory.eCategory category) {
        foreach (Transform child in Table.transform) {
            Destroy(child.gameObject);
        }
        CachedTable.Reposition();

        // Takes the first category in the list whose enum matches.
        List<sAchievement> achievements = RunTimeData.AchievementList.Find(x => x.category == category).achievementList;
        
        foreach (sAchievement a in achievements) {
            // An achievement is shown if it is not hidden, or if it is hidden and resolved == -2.
            // That value also fills the star below.
            if (!a.hidden || (a.hidden && a.resolved == -2)) {
                GameObject go = NGUITools.AddChild(Table, AchievementPrefab);
                Table.GetComponent<UITable>().children.Add(go.transform);
                AchievementItem itemCompo = go.GetComponent<AchievementItem>();
                // The clone suffix is replaced with the achievement name. For example, a prefab
                // named P becomes "P : " followed by the name.
                go.name = go.name.Replace("(Clone)", " : " + a.name);
                go.transform.localScale = Vector3.one;
                itemCompo.SetTitle(a.name);
                itemCompo.SetDescription(a.descr);
                itemCompo.SetResolved(a.resolved == -2 ? true : false);
                itemCompo.Init();
            }
        }
        // Repositions once now, and sets repositionNow so the table lays out again.
        CachedTable.Reposition();
        CachedTable.repositionNow = true;
    }
}
