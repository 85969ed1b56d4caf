/*
 * Writes the reward count and reward type of mission MissionIndex, joined by a space, into this
 * object's UILabel when init is called.
 */
using UnityEngine;

public class ApplyReward : MonoBehaviour
{
    // SET THIS
    public int MissionIndex;

    public void init()
    {
        UILabel textLabel = GetComponent<UILabel>();
        textLabel.text = RunTimeData.MissionIndex[MissionIndex].nbReward + " " + RunTimeData.MissionIndex[MissionIndex].typeReward;
    }
}
