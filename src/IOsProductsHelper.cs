/*
 * Backend whose methods do nothing; payments report false and this class raises no event.
 */
using UnityEngine;

public class IOsProductsHelper : AProductsHelper
{
	public IOsProductsHelper()
	{}
	
	public override void Init ()
	{
	}
	
	public override bool canMakePayments ()
	{
		return false;
	}
	
	public override void getProductsData (string[] identifiers)
	{
	}
	
	public override void requestBuy (string productName)
	{}
}
