/*
 * On press, when ProductsManager does not report the item as enabled, enables the Buy button with
 * this item's Android name and moves the overlay onto this item. Otherwise it disables Buy and
 * moves the overlay to z -50.
 */
using UnityEngine;

public class ItemButton : Button
{
	public string ItemName;
	public string ItemNameAndroid;

	public GameObject Overlay;
    public BuyItemButton Buy;
	
	protected override void mouseDown()
	{
		base.mouseDown();
		DrawOverlay();
	}
	
	private void DrawOverlay()
	{
				
		if(!RunTimeData.ProductsManager.IsItemEnabled(ItemNameAndroid))
		{
		    Buy.Enable();
			BuyItemButton.CurrentItem = ItemNameAndroid;
			
			// The overlay takes this button's x and y, with z fixed at 1.0.
			Vector3 NewPosition = new Vector3(transform.position.x, transform.position.y, 1.0f);
			
			Overlay.transform.position = NewPosition;
		}
		else
		{
		    Buy.Disable();
			Overlay.transform.position = new Vector3(0.0f, 0.0f, -50.0f);
		}
	}
}
