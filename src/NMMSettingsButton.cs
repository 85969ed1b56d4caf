/*
 * Opens and closes a fan of three menu buttons on click. The buttons are Music, Credits and Help.
 */
using UnityEngine;

public class NMMSettingsButton : MonoBehaviour
{
	/// <summary>
	/// True while the buttons are open; each click flips it after starting that click's tweens.
	/// </summary>
	private bool _activated = false;
	public GameObject MusicButton;
	public GameObject CreditsButton;
	public GameObject HelpButton;
	
	/// <summary>
	/// The tweens added by the last click. tp1 belongs to Music, tp2 to Help and tp3 to Credits.
	/// </summary>
	private TweenPosition tp1;
	private TweenPosition tp2;
    private TweenPosition tp3;
	
	void OnClick()
	{
		// Old tween components are destroyed before new ones are added, so that only one
		// TweenPosition per button drives it.
		if (tp1!=null)
		{
			Object.Destroy(tp1);
		}
		if (tp2!=null)
		{
			Object.Destroy(tp2);
		}
		if (tp3!=null)
		{
			Object.Destroy(tp3);
		}
		if (!_activated)
		{
            // On opening, the buttons are activated and stacked at y 390, 620 and 850. The delays
            // and durations are 0.4+0.4, 0.2+0.6 and 0+0.8, so all three arrive together at 0.8 s.
            MusicButton.gameObject.SetActive(true);
            tp1 = MusicButton.AddComponent<TweenPosition>();
            tp1.method = UITweener.Method.EaseIn;
            tp1.from = MusicButton.transform.localPosition;
            tp1.to = new Vector3(150, 390, 1);
            tp1.delay = 0.4f;
            tp1.duration = 0.4f;
            
            CreditsButton.gameObject.SetActive(true);
            tp3 = CreditsButton.AddComponent<TweenPosition>();
            tp3.method = UITweener.Method.EaseIn;
            tp3.from = CreditsButton.transform.localPosition;
            tp3.to = new Vector3(150, 620, 1);
            tp3.delay = 0.2f;
            tp3.duration = 0.6f;
            
            HelpButton.gameObject.SetActive(true);
            tp2 = HelpButton.AddComponent<TweenPosition>();
            tp2.method = UITweener.Method.EaseIn;
            tp2.from = HelpButton.transform.localPosition;
            tp2.to = new Vector3(150, 850, 1);
            tp2.duration = 0.8f;
		}
		else
		{
            // On closing, all three slide to (150, 150, 1) over 0.8 s.
            tp1 = MusicButton.AddComponent<TweenPosition>();
            tp1.method = UITweener.Method.EaseIn;
            tp1.from = MusicButton.transform.localPosition;
            tp1.to = new Vector3(150, 150, 1);
            tp1.duration = 0.8f;
            
            tp3 = CreditsButton.AddComponent<TweenPosition>();
            tp3.method = UITweener.Method.EaseIn;
            tp3.from = CreditsButton.transform.localPosition;
            tp3.to = new Vector3(150, 150, 1);
            tp3.duration = 0.8f;
            
            tp2 = HelpButton.AddComponent<TweenPosition>();
            tp2.method = UITweener.Method.EaseIn;
            tp2.from = HelpButton.transform.localPosition;
            tp2.to = new Vector3(150, 150, 1);
            tp2.duration = 0.8f;
            
			// Only Help's tween reports back. Since all three closing tweens last equally long,
			// EndTween hides every button once Help's tween is done.
			tp2.eventReceiver = gameObject;
			tp2.callWhenFinished = "EndTween";
		}
		_activated = !_activated;
	}
	
	void EndTween()
	{
		MusicButton.gameObject.SetActive(false);
		CreditsButton.gameObject.SetActive(false);
		HelpButton.gameObject.SetActive(false);
	}
}
