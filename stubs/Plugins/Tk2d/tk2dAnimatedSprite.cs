// Stand-in for 2D Toolkit 1's tk2dAnimatedSprite: no art, so a clip ends at the next frame and then calls animationCompleteDelegate.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public AnimationCompleteDelegate animationCompleteDelegate;
	public int clipId;
	int plays;

	public void Play()
	{
		int play = ++plays, clip = clipId;
		EngineHost.Post(() =>
		{
			if (this != null && play == plays && animationCompleteDelegate != null)
				animationCompleteDelegate(this, clip);
		});
	}

	public void Play(string name)
	{
		clipId = NameId(name);
		Play();
	}
}
