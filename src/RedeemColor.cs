using UnityEngine;

/// <summary>
/// Pulses the sprite toward red while the Button on the same object is clickable. When it is not,
/// the target is the base colour, so the pulse flattens.
/// </summary>
public class RedeemColor : MonoBehaviour {

	private TweenColor	tc;
	private Color		_base;
	private Color		_to;
	private Button		_button;

	// Use this for initialization
	void Start () {
		tc = gameObject.AddComponent<TweenColor>();
		tc.from = gameObject.GetComponent<tk2dSprite>().color;
		// Color with 100% alpha
		_to =  new Color(0.8f,0.1255f,0.137f);
		// Get base color
		_base = transform.GetComponent<tk2dSprite>().color;
		tc.duration = 2.0f;
		tc.method = UITweener.Method.EaseInOut;
		tc.style = UITweener.Style.PingPong;
		
		_button = transform.GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
		tc.to = _button._clicable ? _to : _base;
	}
}
