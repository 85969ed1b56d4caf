// Stand-in for Prime31's Google In-App Billing plugin: the store answers unpaid, a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase { public string productId; }

public class GoogleSkuInfo { public string productId, price; }

public static class GoogleIAB
{
    public static void MarkPaid(string sku) { GoogleIABManager.Paid.Add(sku); }
    /// <summary>
    /// The public key is ignored; Prime31's plugin uses it to verify purchase signatures.
    /// </summary>
    public static void init(string publicKey) { GoogleIABManager.Init(); }
    public static void queryInventory(string[] skus) { GoogleIABManager.Query(skus); }
    public static void purchaseProduct(string sku) { GoogleIABManager.Purchase(sku); }
    public static void consumeProduct(string sku) { GoogleIABManager.Consume(sku); }
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
    internal static readonly HashSet<string> Paid = new HashSet<string>();
    static readonly HashSet<string> owned = new HashSet<string>();

    static GoogleIABManager()
    {
        EngineHost.Resetting += () =>
        {
            Paid.Clear(); owned.Clear();
            billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventoryFailedEvent = null; purchaseFailedEvent = null;
            consumePurchaseFailedEvent = null; queryInventorySucceededEvent = null; purchaseSucceededEvent = null; consumePurchaseSucceededEvent = null;
        };
    }

    internal static void Init() { EngineHost.Post(() => billingSupportedEvent?.Invoke()); }

    internal static void Query(string[] skus)
    {
        EngineHost.Post(() =>
        {
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
            foreach (string sku in skus ?? new string[0])
            {
                // Every sku gets the fixed price 1.00; Google Play reports each product's own
                // price.
                infos.Add(new GoogleSkuInfo { productId = sku, price = "1.00" });
                if (owned.Contains(sku)) purchases.Add(new GooglePurchase { productId = sku });
            }
            queryInventorySucceededEvent?.Invoke(purchases, infos);
        });
    }

    internal static void Purchase(string sku)
    {
        Debug.Log("GoogleIAB: purchase " + sku);
        EngineHost.Post(() =>
        {
            // Only skus marked with MarkPaid succeed, and no checkout is shown; on a device Google
            // Play's own dialog decides.
            if (Paid.Contains(sku) && owned.Add(sku)) purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
            else purchaseFailedEvent?.Invoke(owned.Contains(sku) ? "Item already owned: " + sku : "Purchase not paid: " + sku);
        });
    }

    internal static void Consume(string sku)
    {
        EngineHost.Post(() =>
        {
            if (owned.Remove(sku)) consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
            else consumePurchaseFailedEvent?.Invoke("Item not owned: " + sku);
        });
    }
}
