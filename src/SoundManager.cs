using UnityEngine;

/// <summary>
/// Plays music and sound effects through AudioController, only while RunTimeData.SoundActivate is
/// on. Kept across scenes; made on its own object the first time it is asked for if no scene holds
/// one.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;
	private string _music;

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			return _instance;
		}
	}

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The music is remembered even when sound is off, so restartMusic can play it later.
	/// </summary>
	public void playMusic(string id)
	{
		_music = id;
		if (RunTimeData.SoundActivate)
			AudioController.PlayMusic(id);
	}

	public void stopMusic()
	{
		AudioController.StopMusic();
	}

	public void restartMusic()
	{
		if (RunTimeData.SoundActivate && _music != null)
			AudioController.PlayMusic(_music);
	}

	public void playSFX(string id)
	{
		if (RunTimeData.SoundActivate)
			AudioController.Play(id);
	}

	public void stopSFX(string id)
	{
		AudioController.Stop(id);
	}
}
