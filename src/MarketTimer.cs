/*
 * Shows the time until the next card reset as MM:SS each frame and reloads the current scene once
 * the date manager reports that a reset is due.
 */
using UnityEngine;
using System;

public class MarketTimer : MonoBehaviour
{
	public tk2dTextMesh TimerLabel;

	void Update()
	{
        if(RunTimeData.dateManager.isCardResetNeeded())
        {
            RunTimeData.LoadLevel(Application.loadedLevelName);
        }

        TimeSpan time = TimeSpan.FromSeconds(RunTimeData.dateManager.timeUntilNextCardReset());

		TimerLabel.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
		TimerLabel.Commit();
	}
}
