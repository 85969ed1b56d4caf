/*
 * Button for a sponsored video token, paired with the wheel and the token display. Start destroys
 * the object as soon as it starts. The two ad handlers react to a video result. A failure, while
 * one is awaited, fetches a new video and shows a try-again popup. A finished video shows a
 * countdown label, clears the video-ready flag, disables the button and redraws the tokens.
 */
using System;
using UnityEngine;

public class SponsoredTurnButton : Button {

	public tk2dTextMesh	Label;
	public WheelSpin	Wheel;
	public TokenLogic	Token;
	
	private bool waitingForRespond;
	private float _trickTimer;

	protected override void Start()
	{
		Destroy (gameObject);
	}

	/// <summary>
	/// Unlike the free-turn label, hours are not padded here: 3725 seconds gives "1:02:05".
	/// </summary>
	private static string SecondsToTokenTimeString()
	{
		TimeSpan t = TimeSpan.FromSeconds( VideoTimer.TimeBeforeVideo );
		
		return string.Format( "{0}:{1:D2}:{2:D2}", 
		                              t.Hours, 
		                              t.Minutes, 
		                              t.Seconds);
	}

	// Hypothese : fail donc refetch et on en parle plus
	private void AAdProvider_FailedVideoAdEvent(string obj)
	{
		// Failure events that arrive when no video is awaited are ignored.
		if (!waitingForRespond)
		{
			return;
		}
		
		// HACK.  It sometimes randomly fails, so we just try again later.  Behind the popup.
		waitingForRespond = false;
		
		AdManager.Instance.FetchVideo();
		
		PoolManager.Pools["Popup"].Spawn(PoolManager.Pools["Popup"].prefabs["BasePopup"]);
		PoolManager.Pools["Popup"].Spawn(PoolManager.Pools["Popup"].prefabs["VideoTryAgainLater"]);

		// Re-enables the button only if the video timer has already run out.
		if (VideoTimer.TimeBeforeVideo <= 0)
		{
			_clicable = true;
		}
	}
	
	private void AAdProvider_FinishedVideoAdEvent(string arg1, int arg2)
	{
		waitingForRespond = false;
		
		// Change the text to "next token in".
		Label.text  = getLocalizedText() + SecondsToTokenTimeString();		
		Label.Commit();
		
		VideoTimer.TimeForVideo = false;
		_clicable = false;
		
		Token.UpdateTokens();
	}

	// Localized Text

	private string getLocalizedText() {
		
		
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Prochain token dans:\n";
		default:
			return "Free Sponsored Token in:\n";
		}
	}

	private string localizedRedeem()
	{
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Gagner un token !";
		default:
			return "Redeem Token !";
		}
	}
}
