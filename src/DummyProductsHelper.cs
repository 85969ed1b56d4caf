/*
 * Backend with no store: payments are off, product queries answer at once with an empty list, and
 * every purchase fails with the text dummy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DummyProductsHelper : AProductsHelper
{
	public DummyProductsHelper()
	{
	}
	
	public override void Init ()
	{}
	
	public override bool canMakePayments ()
	{
		return false;
	}
	
	public override void getProductsData (string[] identifiers)
	{
		RaiseProductListReceivedEvent(new List<ProductsManager.Product>());
	}
	
	public override void requestBuy (string productName)
	{
		RaisePurchaseFailEvent("dummy");
	}
}
