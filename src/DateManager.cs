/*
 * Keeps four timestamps (token, card reset, daily, video) and reports whether each cooldown has
 * passed. Each setter turns the ticks into a DateTime and calls SaveManager.SaveTimers, so each
 * maj method both updates and persists its timer. The checks subtract the stored ticks from
 * DateTime.Now and compare whole hours or seconds with fixed thresholds. The daily check uses the
 * calendar date instead.
 */
using System;

public class DateManager
{
	private DateTime	_lastToken;
	private DateTime	_lastCardReset;
  private DateTime  _lastDaily;
	private DateTime	_lastVideo = DateTime.MinValue;
		
	/// <summary>
	/// Cooldowns are 8 hours for the token, 1 hour for the card reset and 600 seconds (10 minutes)
	/// for the video.
	/// </summary>
	private long _nbHourToToken = 8;
	private long _nbHourToCardReset = 1;
	private long _nbSecondsToVideo = 600;

  public long LastDaily
  {
    get { return _lastDaily.Ticks; }
    set { 
      _lastDaily = new DateTime(value);
      SaveManager.SaveTimers();
    }
  }
	
	public long	LastToken{
		get{return _lastToken.Ticks;}
		set{
      _lastToken = new DateTime(value);
      SaveManager.SaveTimers();
    }
	}
	
	public long	LastCardReset{
		get{return _lastCardReset.Ticks;}
		set{
      _lastCardReset = new DateTime(value);
      SaveManager.SaveTimers();
    }
	}
	
	public long	LastVideo{
		get{return _lastVideo.Ticks;}
		set{
      _lastVideo = new DateTime(value);
      SaveManager.SaveTimers();
    }
	}
	
	//Check if time between last token grabbed and now is >= _nbHourToToken
	public bool isTokenAvailable()
	{
		// Elapsed time is cut to whole hours, so 7 h 59 min gives 7 and the token is still
		// unavailable.
		return convertTickToHour(DateTime.Now.Ticks - _lastToken.Ticks) >= _nbHourToToken;
	}
	
	public int	timeUntilNextToken()
	{
		int elapsedSeconds;
		elapsedSeconds = (int)convertTickToSecond(DateTime.Now.Ticks - _lastToken.Ticks);
		// Example: 3 hours after the token, elapsed is 10800 s and the result is 28800 - 10800 =
		// 18000 s; once the cooldown has passed the result is negative.
		return (int)(_nbHourToToken * 60 * 60) - elapsedSeconds;
	}
	
	public bool isCardResetNeeded()
	{
		return convertTickToHour(DateTime.Now.Ticks - _lastCardReset.Ticks) >= _nbHourToCardReset;
	}
	
	public int	timeUntilNextCardReset()
	{
		int elapsedSeconds;
		elapsedSeconds = (int)convertTickToSecond(DateTime.Now.Ticks - _lastCardReset.Ticks);
		return (int)(_nbHourToCardReset * 60 * 60) - elapsedSeconds;
	}
	
	public bool	isVideoAvailable()
	{
		return convertTickToSecond(DateTime.Now.Ticks - _lastVideo.Ticks) >= _nbSecondsToVideo;
	}
	
	public long timeUntilNextVideo()
	{
		int elapsedSeconds;
		elapsedSeconds = (int)convertTickToSecond(DateTime.Now.Ticks - _lastVideo.Ticks);
		return (int)(_nbSecondsToVideo - elapsedSeconds);
	}
	
	public void majToken()
	{
		LastToken = DateTime.Now.Ticks;
	}
	
	public void majCard()
	{
		LastCardReset = DateTime.Now.Ticks;
	}
	
	public void majVideo()
	{
		LastVideo = DateTime.Now.Ticks;
	}

  /// <summary>
  /// Compares day, month and year in local time, so going from 23:59 to 00:01 already counts as a
  /// new day.
  /// </summary>
  public bool dailyResetNeeded() {
    if (_lastDaily.Day != DateTime.Now.Day ||
        _lastDaily.Month != DateTime.Now.Month ||
        _lastDaily.Year != DateTime.Now.Year) {
      return true;
    }
    return false;
  }

  public static long convertTickToHour(long val)
  {
    return (val / TimeSpan.TicksPerHour);
  }

  public static long convertTickToSecond(long val)
  {
    return (val / TimeSpan.TicksPerSecond);
  }

  private static long convertTickToMinute(long val)
  {
    return (long)TimeSpan.FromTicks(val).TotalMinutes;
  }
}
