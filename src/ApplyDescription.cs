/*
 * Writes the description of mission MissionIndex into this object's UILabel when init is called.
 */
using UnityEngine;

public class ApplyDescription : MonoBehaviour
{
    // SET THIS
    public int MissionIndex;

	public void init()
    {
        UILabel textLabel = GetComponent<UILabel>();
        textLabel.text = RunTimeData.MissionIndex[MissionIndex].description;
    }
}
