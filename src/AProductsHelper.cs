/*
 * Defines the contract every store backend fills: Init, a payment check, a product query and a
 * purchase request. Results come back through five events. Subclasses call the Raise methods from
 * their store callbacks, and each Raise method fires its event only when a listener is attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AProductsHelper
{
	#region EVENTS

	public event Action<List<ProductsManager.Product>> productListReceivedEvent;
	public event Action<String> productListFailEvent;
	public event Action<String> purchaseSuccessfulEvent;
	public event Action<String> purchaseFailEvent;
	public event Action<String> purchaseCancelEvent;

	/// <summary>
	/// Checking for null first lets a backend report a result before anyone has subscribed, without
	/// throwing.
	/// </summary>
	public void RaiseProductListReceivedEvent(List<ProductsManager.Product> products)
	{
		if(productListReceivedEvent != null)
			productListReceivedEvent(products);
	}

	public void RaiseProductListFailEvent(String error)
	{
		if(productListFailEvent != null)
			productListFailEvent(error);
	}

	public void RaisePurchaseSuccessfulEvent(String productName)
	{
		if(purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(productName);
	}

	public void RaisePurchaseFailEvent(String productName)
	{
		if(purchaseFailEvent != null)
			purchaseFailEvent(productName);
	}

	public void RaisePurchaseCancelEvent(String error)
	{
		if(purchaseCancelEvent != null)
			purchaseCancelEvent(error);
	}

	#endregion

	#region main methods

	public abstract void Init();
	public abstract bool canMakePayments();
	public abstract void getProductsData(string[] productsIdentifiers);
	public abstract void requestBuy(string productName);

	#endregion
}
