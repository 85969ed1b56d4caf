/*
 * Labels and drives the wheel's free-turn button from the date manager's token timer. Start and
 * Update show either a free-turn prompt or a countdown to the next token, and mark the button
 * clickable once that countdown reaches zero. Activating it while the wheel is still spins the
 * wheel with a random duration, records the token use, and switches the label back to the
 * countdown.
 */
using System;
using UnityEngine;

public class FreeTurnButton : Button {

	public tk2dTextMesh	Label;
	public WheelSpin	Wheel;

	/// <summary>
	/// Formats a second count as zero-padded hours, minutes and seconds from the TimeSpan parts,
	/// e.g. 3725 gives "01:02:05".
	/// </summary>
	private string SecondsToTokenTimeString(int seconds)
	{
		TimeSpan t = TimeSpan.FromSeconds( seconds );
		
		return string.Format( "{0:D2}:{1:D2}:{2:D2}", 
					                  t.Hours, 
					                  t.Minutes, 
					                  t.Seconds);
	}

	protected override void Start()
	{
		base.Start();

		if (RunTimeData.dateManager.isTokenAvailable())
		{
			Label.text  = localizedFreeTurn();
			Label.Commit();
			_clicable = true;
		}
		else
		{
			Label.text  = localizedFreeTurnIn() + SecondsToTokenTimeString( RunTimeData.dateManager.timeUntilNextToken());		
			Label.Commit();
			_clicable = false;
		}
	}

	protected override void Update()
	{
		base.Update();
		
		// Runs every frame, so the countdown text stays current. This branch only refreshes the
		// text; the button is made unclickable in Start and ActivateButton.
		if (RunTimeData.dateManager.timeUntilNextToken( ) <= 0)
		{
			Label.text  = localizedFreeTurn();
			Label.Commit();
			_clicable = true;
		}
		else
		{
			Label.text  = localizedFreeTurnIn() + SecondsToTokenTimeString( RunTimeData.dateManager.timeUntilNextToken());	
			Label.Commit();
		}
	}
	
	protected override void ActivateButton()
	{
		// Ignores presses while any wheel is spinning, since Spinning is a static flag shared by
		// all wheels.
		if (WheelSpin.Spinning)
			return;
		
		// The token is consumed before the label is rebuilt, so timeUntilNextToken below already
		// returns the new countdown.
		RunTimeData.dateManager.majToken();
		
		// The integer overload of Random.Range excludes its upper bound, so the duration is a
		// whole number of seconds from 7 to 11.
		int spinDuration = UnityEngine.Random.Range(7, 12);
		Wheel.Spin(spinDuration);
		SoundManager.Instance.playSFX("Wheel");
		AchievementManager.spinTheWheel();
		
		Label.text  = localizedFreeTurnIn() + SecondsToTokenTimeString( RunTimeData.dateManager.timeUntilNextToken());	
		Label.Commit();
		_clicable = false;
	}

	private string localizedFreeTurn()
	{
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Tour gratuit !";
		default:
			return "Free Turn !";
		}
	}

	private string localizedFreeTurnIn()
	{
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Tour gratuit dans:\n";
		default:
			return "Free Turn in:\n";
		}
	}
}
