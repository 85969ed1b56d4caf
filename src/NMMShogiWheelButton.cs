/*
 * Main menu button for the ShogiWheel scene. When RunTimeData.Token is above 0, Start adds a
 * ping-pong scale tween from 1 to 1.25 and a colour tween from grey to white, both eased and
 * lasting 1.25 s, so the button pulses. A click records NewMainMenu in
 * ShogiWheelBackButton.LastScene before loading ShogiWheel.
 */
using UnityEngine;

public class NMMShogiWheelButton : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	    if (RunTimeData.Token > 0)
        {
            TweenScale tb = gameObject.AddComponent<TweenScale>();
            tb.style = UITweener.Style.PingPong;
            tb.method = UITweener.Method.EaseInOut;
            tb.from = Vector3.one;
            tb.to = new Vector3(1.25f, 1.25f);
            tb.duration = 1.25f;
            
            TweenColor tc = gameObject.AddComponent<TweenColor>();
            tc.style = UITweener.Style.PingPong;
            tc.method = UITweener.Method.EaseInOut;
            tc.from = new Color(0.5f, 0.5f, 0.5f);
            tc.to = Color.white;
            tc.duration = 1.25f;
        }
	}
	
	void OnClick()
	{
		ShogiWheelBackButton.LastScene = "NewMainMenu";
		RunTimeData.LoadLevel("ShogiWheel");
	}
}
