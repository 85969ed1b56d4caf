/*
 * Sends in-app purchase requests. CurrentItem is static, set by ItemButton when an item is
 * pressed, and passed to ProductsManager.RequestBuy on activation. Enable and Disable swap which
 * circle object is active, and do nothing when already in that state.
 */
using UnityEngine;

public class BuyItemButton : Button
{
	public GameObject CircleButtonOff;
	public GameObject CircleOn;

	public static string CurrentItem;
	
	private bool _enabled = false;

    protected override void ActivateButton()
	{
		base.ActivateButton();

		RunTimeData.ProductsManager.RequestBuy(CurrentItem);
	}

	public void Enable()
	{
		if(!_enabled)
		{
			CircleOn.SetActive(true);
			CircleButtonOff.SetActive(false);

			_enabled = true;
		}
	}

	public void Disable()
	{
		if(_enabled)
		{
			CircleOn.SetActive(false);
			CircleButtonOff.SetActive(true);

			_enabled = false;
		}
	}
}
