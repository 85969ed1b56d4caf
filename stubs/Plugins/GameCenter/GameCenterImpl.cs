// Stand-in for the game's Game Center bridge: logs the achievements it is asked to report.
using UnityEngine;

public static class GameCenterImpl
{
    public static void ReportAchievement(string achievementId) { Debug.Log("GameCenter: report achievement " + achievementId); }
}
