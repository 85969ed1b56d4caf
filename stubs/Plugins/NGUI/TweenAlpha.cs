// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIWidget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		Color c = w.color;
		c.a = from + (to - from) * f;
		w.color = c;
	}
}
