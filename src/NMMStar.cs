using UnityEngine;

public class NMMStar : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Each star gets its own random duration and alpha range so the stars twinkle out of step,
		// always passing through 0.5 alpha.
		float duration = Random.Range(0.8f, 2.3f);
		float from = Random.Range(0f, 0.5f);
		float to = Random.Range(0.5f, 1f);
		TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
		ta.from = from;
		ta.to = to;
		ta.duration = duration;
		ta.method = UITweener.Method.EaseInOut;
		ta.style = UITweener.Style.PingPong;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
