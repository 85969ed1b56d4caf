/*
 * Connects the purchase contract to the Amazon store. Identifiers gain a fixed store prefix on the
 * way out and lose it on the way back, so callers only see plain names. Payments are enabled only
 * after an item data request succeeds. Restored receipts switch on the matching non-consumable
 * flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidProductsHelperAmazon : AProductsHelper
{
	String[] _identifiers;
	bool _canMakePayments;
	
	public override void Init()
	{
		AmazonIAPManager.itemDataRequestFailedEvent += 
			AmazonIAPManager_itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent += 
			AmazonIAPManager_itemDataRequestFinishedEvent;
		AmazonIAPManager.purchaseFailedEvent += 
			AmazonIAPManager_purchaseFailedEvent;
		AmazonIAPManager.purchaseSuccessfulEvent += 
			AmazonIAPManager_purchaseSuccessfulEvent;
		
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += 
			AmazonIAPManager_purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += 
			AmazonIAPManager_purchaseUpdatesRequestSuccessfulEvent;
	}
	
	public override bool canMakePayments()
	{
		return _canMakePayments;
	}
	
	public override void getProductsData(string[] identifiers)
	{
		// The caller's array is changed in place; for example, an array holding "brain_teaser"
		// holds the prefixed SKU after the call.
		for(int i=0;i<identifiers.Length;i++)
		{
			identifiers[i] = "com.telritia.shogimonsters." + identifiers[i];
		}
		
		_identifiers = identifiers;
		AmazonIAP.initiateItemDataRequest(_identifiers);
	}
	
	public override void requestBuy(string productName)
	{
		productName = "com.telritia.shogimonsters." + productName;
		// A call made before item data has arrived is dropped without raising any event.
		if(!_canMakePayments)
			return;
		AmazonIAP.initiatePurchaseRequest(productName);
	}

	private void AmazonIAPManager_itemDataRequestFinishedEvent(List<string> arg1, List<AmazonItem> arg2)
	{
		_canMakePayments = true;
		List<ProductsManager.Product> products = new List<ProductsManager.Product>(arg2.Count);
		foreach(AmazonItem item in arg2)
		{
			ProductsManager.Product p = new ProductsManager.Product();
			// Only the item list is used; the first list passed to the callback is ignored.
			p.title = item.sku.Replace("com.telritia.shogimonsters.", string.Empty);
			p.price = item.price;
			products.Add(p);
		}
		RaiseProductListReceivedEvent(products);
	}
	
	private void AmazonIAPManager_itemDataRequestFailedEvent()
	{
		// A failed request turns payments off and reports an empty error string.
		_canMakePayments = false;
		RaiseProductListFailEvent(string.Empty);
	}
	
	private void AmazonIAPManager_purchaseFailedEvent(string obj)
	{
		RaisePurchaseFailEvent(obj);
	}
	
	private void AmazonIAPManager_purchaseSuccessfulEvent(AmazonReceipt obj)
	{
		// Success is raised straight from the receipt, with no consume step as on Google Play.
		RaisePurchaseSuccessfulEvent(obj.sku.Replace("com.telritia.shogimonsters.", string.Empty));
	}
	
	private void AmazonIAPManager_purchaseUpdatesRequestSuccessfulEvent(List<string> arg1, List<AmazonReceipt> arg2)
	{
		foreach(AmazonReceipt receipt in arg2)
		{
			GhettoDebug.Log(receipt.sku, 25f);
			if(receipt.sku ==  "com.telritia.shogimonsters.alchemist_potion")
				RunTimeData.ProductsManager.Alchemistpotion = true;
			else if(receipt.sku ==  "com.telritia.shogimonsters.brain_teaser")
				RunTimeData.ProductsManager.Brainteaser = true;
			else if(receipt.sku ==  "com.telritia.shogimonsters.demonessence")
				RunTimeData.ProductsManager.Demonessence = true;
			else if(receipt.sku ==  "com.telritia.shogimonsters.visual_filter")
				RunTimeData.ProductsManager.Visuallifter = true;
			
			// Saving runs once for every receipt, including SKUs that match none of the four.
			SaveManager.SaveNonConsumables();
		}
	}
	
	private void AmazonIAPManager_purchaseUpdatesRequestFailedEvent()
	{
	}
}
