// Stand-in for Audio Toolkit's AudioController: plays no sound, records which audio ids play.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	static readonly HashSet<string> playing = new HashSet<string>();
	static readonly List<string> played = new List<string>();
	static string music;

	static AudioController() { EngineHost.Resetting += () => { playing.Clear(); played.Clear(); music = null; }; }

	// Host view: the ids playing now (a sound plays until stopped), and every id played, in order.
	public static IReadOnlyCollection<string> Playing { get { return playing; } }
	public static IReadOnlyList<string> Played { get { return played; } }

	public static void Play(string audioID)
	{
		playing.Add(audioID);
		played.Add(audioID);
	}

	public static void Stop(string audioID)
	{
		playing.Remove(audioID);
		if (audioID == music) music = null;
	}

	public static bool IsPlaying(string audioID) { return playing.Contains(audioID); }

	public static void PlayMusic(string audioID)
	{
		StopMusic();
		music = audioID;
		Play(audioID);
	}

	public static void StopMusic()
	{
		if (music != null) Stop(music);
	}
}
