// Stand-in for NGUI's UISpriteAnimation: no frames, so a run ends at its next Update.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	bool playing = true;

	public bool isPlaying { get { return playing; } }

	public void Reset()
	{
		playing = true;
	}

	void Update()
	{
		playing = false;
	}
}
