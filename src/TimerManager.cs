/*
 * Counts down named timers held in one static dictionary. Each frame, Update rebuilds the
 * dictionary with every value reduced by the frame time and clamped at 0. TimerEnded is false for
 * unknown names and true once a value is 0.0001 or less.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerManager : MonoBehaviour
{
	static Dictionary<string, float> _timers = new Dictionary<string, float>();

	void Update ()
	{
		Dictionary<string, float> updatedTimers = new Dictionary<string, float>();
		foreach (KeyValuePair<string, float> entry in _timers)
		{
			updatedTimers.Add(entry.Key, Mathf.Clamp(entry.Value - Time.deltaTime, 0, 1e+14f));
		}
		_timers = null;
		System.GC.Collect();
		_timers = updatedTimers;
	}

	public static void RegisterTimer(string timer, float duration)
	{
		_timers.Add(timer, duration);
	}

	public static bool TimerEnded(string timer)
	{
		if (_timers.ContainsKey(timer) == false)
			return false;
		if (_timers[timer] <= 0.0001f)
			return true;
		return false;
	}
}
