/*
 * Spins the wheel at the cost of one stored token, saving the token count and redrawing the token
 * display. Update greys out the button and disables it when there are no tokens, and restores its
 * colour when tokens come back.
 */
using UnityEngine;

public class SpinButton : Button {
	public WheelSpin	Wheel;
	public TokenLogic	Token;

	/// <summary>
	/// The starting value of 99 differs from any normal token count, so the first Update applies
	/// the colour and clickable state.
	/// </summary>
	private uint		_lastToken = 99;
	
	protected override void Start()
	{
		base.Start();
	}

	protected override void ActivateButton()
	{
		if (WheelSpin.Spinning == false)
		{
			// The float overload gives a duration anywhere from 7 to 12 seconds.
			float spinDuration = UnityEngine.Random.Range(7.0f, 12.0f);
			Wheel.Spin(spinDuration);
			RunTimeData.Token -= 1;
			SaveManager.SaveToken();
			Token.UpdateTokens();
			SoundManager.Instance.playSFX("Wheel");
			AchievementManager.spinTheWheel();
		}
	}

	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
		
		// Colour and clickable state are changed only when the token count changes, not on every
		// frame.
		if (_lastToken != RunTimeData.Token)
		{
			_lastToken = RunTimeData.Token;
			if (_lastToken == 0)
			{
				setColor(Color.gray);
				_clicable = false;
			}
			else
			{
				setColor(new Color(0.9098039f, 0.36862746f, 0.96862745f));
				_clicable = true;
			}
		}
	}
}
