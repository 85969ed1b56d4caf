/*
 * Starts a mission phase on click. It records the mission and phase in RunTimeData, destroys the
 * Music1 object, and loads MissionDial, or loads Game directly for the daily quest (MissionIndex
 * -5, stored as NumMission -1).
 */
using UnityEngine;

public class CustomMissionButton : UIButton
{
    // SET THIS
    public int MissionIndex = -1;

    public int PhaseIndex = -1;
    private void OnClick()
    {
        // Both stay -1 on locked buttons.
        if (MissionIndex == -1 || PhaseIndex == -1)
        {
            return;
        }
        // The first two phases of mission 0 run as the tutorial.
        if (MissionIndex == 0 && PhaseIndex < 2)
        {
            RunTimeData.InTuto = true;
        }
        RunTimeData.InMission = true;
        RunTimeData.NumPhase = PhaseIndex;
        RunTimeData.NumMission = MissionIndex;
        if(MissionIndex == -5)
        {
            RunTimeData.NumMission = -1;
        }
        RunTimeData.StartMission = true;
        Destroy(GameObject.Find("Music1"));
        if (MissionIndex == -5)
        {
            RunTimeData.LoadLevel("Game");
        }
        else
        {
            RunTimeData.LoadLevel("MissionDial");
        }
    }
}
