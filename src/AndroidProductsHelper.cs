/*
 * Connects the purchase contract to Google Play billing. Init subscribes to the billing callbacks
 * and reloads, with ES2, the list of products that were bought but not yet consumed. Once billing
 * is reported supported, the inventory is queried with the identifiers stored earlier by
 * getProductsData, so that call must come first. A purchase is consumed as soon as it succeeds,
 * and the success event fires only when the consumption completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidProductsHelper : AProductsHelper
{
	String[] _identifiers;
	bool _canMakePayments;
	List<string> _consumables;
	
	public override void Init()
	{
		_consumables = new List<string>(25);
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		
		GoogleIABManager.billingNotSupportedEvent	+=	GoogleIABManager_billingNotSupportedEvent;
		GoogleIABManager.billingSupportedEvent		+=	GoogleIABManager_billingSupportedEvent;
		GoogleIABManager.consumePurchaseFailedEvent	+=	GoogleIABManager_consumePurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent	+=	GoogleIABManager_consumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent		+=	GoogleIABManager_purchaseFailedEvent;
		GoogleIABManager.purchaseSucceededEvent		+=	GoogleIABManager_purchaseSucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent	+=	GoogleIABManager_queryInventoryFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += GoogleIABManager_queryInventorySucceededEvent;
		
		Load();
	}

	private void Load()
	{
		// When no saved list exists, the empty list created in Init stays.
		if(ES2.Exists("SaveAndroidProducts"))
		{
			_consumables = ES2.LoadList<string>("SaveAndroidProducts");
		}
	}

	private void Save()
	{
		// An empty list deletes the saved key instead of writing an empty entry, so Load then
		// keeps the fresh list.
		if(_consumables.Count==0)
		{
			if(ES2.Exists("SaveAndroidProducts"))
				ES2.Delete("SaveAndroidProducts");
		}
		else
		{
			ES2.Save(_consumables,"SaveAndroidProducts");
		}
	}

	public override bool canMakePayments()
	{
		return _canMakePayments;
	}

	public override void getProductsData(string[] identifiers)
	{
		_identifiers = identifiers;
	}

	private void DoRequestProductsData()
	{
		GoogleIAB.queryInventory (_identifiers);
	}

	public override void requestBuy(string productName)
	{
		productName = productName.ToLower ();
		if(!_canMakePayments)
			return;
		// A product still in the pending list was paid for but not consumed, so it is consumed
		// instead of bought again.
		if(_consumables.Contains(productName))
		{
			GoogleIAB.consumeProduct(productName);
		}
		else
		{
			GoogleIAB.purchaseProduct(productName);
		}
	}
	
	private void GoogleIABManager_queryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
	{
		RunTimeData.ProductsManager.count  = arg2.Count;
		
		List<ProductsManager.Product> products = new List<ProductsManager.Product>(arg2.Count);
		
		foreach(GoogleSkuInfo skuInfo in arg2)
		{
			ProductsManager.Product p;
			// The fixed title suffix is removed from the product id before it becomes the title.
			p.title = skuInfo.productId.Replace(" (Shogi Monsters)", string.Empty);
			p.price = skuInfo.price;
			products.Add(p);
		}
		
		// Owned purchases of the four non-consumables set their flags and save them; any other id
		// is ignored.
		foreach(GooglePurchase purchase in arg1)
		{
			switch(purchase.productId.Replace(" (Shogi Monsters)", string.Empty))
			{
			case "alchemist_potion":
				RunTimeData.ProductsManager.Alchemistpotion = true;
				SaveManager.SaveNonConsumables();
				break;
			case "brain_teaser":
				RunTimeData.ProductsManager.Brainteaser = true;
				SaveManager.SaveNonConsumables();
				break;
			case "demonessence":
				RunTimeData.ProductsManager.Demonessence = true;
				SaveManager.SaveNonConsumables();
				break;
			case "visual_filter":
				RunTimeData.ProductsManager.Visuallifter = true;
				SaveManager.SaveNonConsumables();
				break;
			}
		}

		RaiseProductListReceivedEvent(products);
	}
	
	private void GoogleIABManager_queryInventoryFailedEvent(string obj)
	{
		// Only the flag is cleared and no event is raised, so listeners receive neither a list nor
		// a failure.
		_canMakePayments = false;
	}
	
	private void GoogleIABManager_purchaseSucceededEvent(GooglePurchase obj)
	{
		// The id is recorded and saved before consuming, so a later requestBuy for it consumes
		// rather than buys.
		_consumables.Add(obj.productId);
		Save();
		GoogleIAB.consumeProduct(obj.productId);
	}
	
	private void GoogleIABManager_purchaseFailedEvent(string obj)
	{
		RaisePurchaseFailEvent(obj);
	}
	
	private void GoogleIABManager_consumePurchaseSucceededEvent(GooglePurchase obj)
	{
		_consumables.Remove(obj.productId);
		Save();
		RaisePurchaseSuccessfulEvent(obj.productId.Replace(" (Shogi Monsters)", string.Empty));
	}
	
	private void GoogleIABManager_consumePurchaseFailedEvent(string obj)
	{
		RaisePurchaseFailEvent(obj);
	}
	
	private void GoogleIABManager_billingSupportedEvent()
	{
		_canMakePayments = true;
		DoRequestProductsData();
	}
	
	private void GoogleIABManager_billingNotSupportedEvent(string obj)
	{
	}
}
