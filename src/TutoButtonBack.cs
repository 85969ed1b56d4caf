/*
 * Leaves the tutorial. On first launch it clears the first-launch flag, saves it with ES2, and
 * loads FirstLevelLaunched, or NewMainMenu when that is null; on later launches it always loads
 * NewMainMenu.
 */
using UnityEngine;

public class TutoButtonBack : MonoBehaviour
{
    private void OnClick()
    {
        if (RunTimeData.FirstLaunch == true) 
        {
            RunTimeData.FirstLaunch = false;
            ES2.Save(true, "SaveFirstLaunch");
            if (RunTimeData.FirstLevelLaunched == null)
            {
                RunTimeData.LoadLevel("NewMainMenu");
            }
            else
            {
                RunTimeData.LoadLevel(RunTimeData.FirstLevelLaunched);
            }
        }
        else
        {
            RunTimeData.LoadLevel("NewMainMenu");
        }
    }
}
