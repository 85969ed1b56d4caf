// Stand-in for Prime31's Amazon In-App Purchasing plugin: the store answers unpaid, a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonItem { public string sku, price; }

public class AmazonReceipt { public string sku; }

public static class AmazonIAP
{
    public static void MarkPaid(string sku) { AmazonIAPManager.Paid.Add(sku); }
    public static void initiateItemDataRequest(string[] items) { AmazonIAPManager.ItemData(items); }
    public static void initiatePurchaseRequest(string sku) { AmazonIAPManager.Purchase(sku); }
}

public static class AmazonIAPManager
{
    public static event Action itemDataRequestFailedEvent, purchaseUpdatesRequestFailedEvent;
    public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
    public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
    internal static readonly HashSet<string> Paid = new HashSet<string>();

    static AmazonIAPManager()
    {
        EngineHost.Resetting += () =>
        {
            Paid.Clear();
            itemDataRequestFailedEvent = null; purchaseUpdatesRequestFailedEvent = null; itemDataRequestFinishedEvent = null;
            purchaseFailedEvent = null; purchaseSuccessfulEvent = null; purchaseUpdatesRequestSuccessfulEvent = null;
        };
    }

    internal static void ItemData(string[] skus)
    {
        List<AmazonItem> items = new List<AmazonItem>();
        // Every requested sku comes back available at the fixed price "1.00" with an empty
        // unavailable list, whereas the Amazon store prices items from its catalogue and lists the
        // skus it does not know.
        foreach (string sku in skus ?? new string[0]) items.Add(new AmazonItem { sku = sku, price = "1.00" });
        EngineHost.Post(() => itemDataRequestFinishedEvent?.Invoke(new List<string>(), items));
    }

    internal static void Purchase(string sku)
    {
        Debug.Log("AmazonIAP: purchase " + sku);
        EngineHost.Post(() =>
        {
            if (Paid.Contains(sku)) purchaseSuccessfulEvent?.Invoke(new AmazonReceipt { sku = sku });
            else purchaseFailedEvent?.Invoke("Purchase not paid: " + sku);
        });
    }
}
