/// <summary>
/// The cool-down between two rewarded videos, kept by RunTimeData.dateManager.
/// </summary>
public static class VideoTimer
{
	/// <summary>
	/// Setting it to false starts the cool-down from now; true ends it.
	/// </summary>
	public static bool TimeForVideo
	{
		get { return RunTimeData.dateManager.isVideoAvailable(); }
		set
		{
			if (value)
				RunTimeData.dateManager.LastVideo = 0;
			else
				RunTimeData.dateManager.majVideo();
		}
	}

	/// <summary>
	/// Seconds until the next video, 0 once it is available.
	/// </summary>
	public static long TimeBeforeVideo
	{
		get { return TimeForVideo ? 0 : RunTimeData.dateManager.timeUntilNextVideo(); }
	}
}
