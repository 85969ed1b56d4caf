// Stand-in for NGUI 2's UITweener: runs from -> to over delay + duration game time, then calls callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method;
	public Style style;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float f = duration > 0f ? (elapsed - delay) / duration : 1f;
		if (style == Style.Once && f >= 1f)
		{
			Apply(1f);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (style == Style.Loop) f %= 1f;
		else if (style == Style.PingPong) { f %= 2f; if (f > 1f) f = 2f - f; }
		Apply(f);
	}

	void Apply(float f)
	{
		// These eases are polynomials, whereas NGUI's curves are sine-based, so values between the
		// ends differ slightly.
		if (method == Method.EaseIn) f = f * f;
		else if (method == Method.EaseOut) f = 1f - (1f - f) * (1f - f);
		else if (method == Method.EaseInOut) f = f * f * (3f - 2f * f);
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float factor);
}
