// Stand-in for Amazon GameCircle's AGSAchievementsClient: logs.
using UnityEngine;

public static class AGSAchievementsClient
{
    public static void Initialize() { Debug.Log("GameCircle: achievements client initialized"); }
}
