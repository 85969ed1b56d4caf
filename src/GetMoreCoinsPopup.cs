/*
 * Runs the coin-purchase popup. On start it asks AdManager to fetch a video and refreshes every
 * child MarketButton's price. Each frame it refreshes the prices again whenever
 * ProductsManager.Active changes, and greys out and locks the video token button until
 * VideoTimer.TimeForVideo is set. RunTimeData.InPopup is true while the popup is enabled.
 */
using UnityEngine;

public class GetMoreCoinsPopup : Entity
{
	private bool PurchaseEnable = false;
	public tk2dSprite _videoTimerBackground;

	public TokenButton _tokenButton;

	protected override void Start ()
	{
		base.Start ();
		AdManager.Instance.FetchVideo ();
		// The public _tokenButton field is overwritten with the TokenButton found on the video
		// timer background.
		_tokenButton = _videoTimerBackground.GetComponent<TokenButton>();

	    PurchaseEnable = RunTimeData.ProductsManager.Active;

		UpdateDisplay ();
	}

	protected override void Update ()
	{
		// PurchaseEnable holds the last seen Active state, so prices are refreshed only when it
		// flips.
		if(!PurchaseEnable && RunTimeData.ProductsManager.Active)
		{
			PurchaseEnable = true;
			UpdateDisplay();
		}
		else if(PurchaseEnable && !RunTimeData.ProductsManager.Active)
		{
			PurchaseEnable = false;
			UpdateDisplay();
		}
		
		if(VideoTimer.TimeForVideo)
		{
			_videoTimerBackground.color = Color.white;
			_tokenButton._clicable = true;
		}
		else
		{
			_videoTimerBackground.color = Color.gray;
			_tokenButton._clicable = false;
		}
	}
	
	void UpdateDisplay()
	{
		MarketButton [] moneyButtons = GetComponentsInChildren<MarketButton>();
		
		foreach(MarketButton b in moneyButtons)
		{
			b.RefreshPrice();
		}
	}

	void OnEnable()
	{
		RunTimeData.InPopup = true;
	}
	
	void OnDisable()
	{
		RunTimeData.InPopup = false;
	}
}
