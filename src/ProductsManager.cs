/*
 * Manages in-app purchases through an AndroidProductsHelper whose events the constructor
 * subscribes to. LoadData sends every product id to the helper. When the product list arrives, it
 * is stored and DataReceived and Active are set. RequestBuy shows popups and forwards the purchase
 * only once data has arrived and payments are possible. A successful purchase adds coins for a
 * pack or sets an item flag, saves, and raises item events. Every outcome closes the "SuperPopup"
 * objects and shows a result popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductsManager : ILoader {

    /// <summary>
    /// A title and price pair as delivered by the helper. The price is a display string.
    /// </summary>
    public struct Product {
        public string title;
        public string price;
    }

    /// <summary>
    /// Raised when an item purchase succeeds. Both LuckyStr and VisualStr raise Item4Bought.
    /// </summary>
    public event EventHandler Item1Bought;
    public event EventHandler Item2Bought;
    public event EventHandler Item3Bought;
    public event EventHandler Item4Bought;

    /// <summary>
    /// Product ids compared with the strings in purchase callbacks and in IsItemEnabled.
    /// </summary>
    public const string AlchemistStr = "alchemist_potion";
    public const string BrainStr = "brain_teaser";
    public const string DemonStr = "demonessence";
    public const string VisualStr = "visual_filter";
    public const string LuckyStr = "lucky_charm";
    
    public const string Pack1Str = "pack_1";
    public const string Pack2Str = "pack_2";
    public const string Pack3Str = "pack_3";
    public const string Pack4Str = "pack_4";
    public const string Pack5Str = "pack_5";
    public const string Pack6Str = "pack_6";

    private AProductsHelper _productsHelper;
    private bool canMakePayments;

    private List<ProductsManager.Product> _products;
    private List<string> _consumables;
    private List<string> _nonConsumables;
    
    /// <summary>
    /// Ownership flags for the non-consumable items, set on a successful purchase.
    /// </summary>
    public bool Alchemistpotion;
    public bool Brainteaser;
    public bool Demonessence;
    public bool Visuallifter;
    public bool Luckycharm;
    public int count = -1;

    /// <summary>
    /// Becomes true only when the product list arrives. RequestBuy refuses purchases until then.
    /// </summary>
    private bool _dataReceived;
    public bool DataReceived {
        get { return _dataReceived; }
        set { _dataReceived = value; }
    }

    /// <summary>
    /// Set true when the list arrives, or in InitLoader if Products was already set. Set false on a
    /// purchase failure.
    /// </summary>
    private bool _active;
    public bool Active {
        get { return _active; }
        set { _active = value; }
    }

    public ProductsManager() {
        _consumables = new List<string>();
        _nonConsumables = new List<string>();

        _productsHelper = new AndroidProductsHelper();

        _productsHelper.productListReceivedEvent += _productsHelper_productListReceivedEvent;
        _productsHelper.productListFailEvent += _productsHelper_productListFailEvent;
        _productsHelper.purchaseSuccessfulEvent += _productsHelper_purchaseSuccessfulEvent;
        _productsHelper.purchaseFailEvent += _productsHelper_purchaseFailEvent;
        _productsHelper.purchaseCancelEvent += _productsHelper_purchaseCancelEvent;
    }

    public List<string> Consumables {
        get { return _consumables; }
        set { _consumables = value; }
    }

    public List<string> NonConsumables {
        get { return _nonConsumables; }
        set { _nonConsumables = value; }
    }

    public List<ProductsManager.Product> Products {
        get { return _products; }
        set { _products = value; }
    }

    /// <summary>
    /// Searches Products linearly by title. It returns the "--.--" placeholder when there is no
    /// list or no match.
    /// </summary>
    public string GetPrice(string productName) {
        if (Products != null) {
            foreach (ProductsManager.Product t in Products) {
                if (t.title == productName) {
                    return t.price;
                }
            }
        }

        return "--.--";
    }

    /// <summary>
    /// Unknown names, including the pack ids, return false.
    /// </summary>
    public bool IsItemEnabled(string productName) {
        switch (productName) {
            case AlchemistStr:
                return Alchemistpotion;
            case BrainStr:
                return Brainteaser;
            case DemonStr:
                return Demonessence;
            case VisualStr:
                return Visuallifter;
            case LuckyStr:
                return Luckycharm;
        }

        return false;
    }

    void _productsHelper_purchaseSuccessfulEvent(string obj) {
        // Every successful purchase sets Visuallifter, saves the non-consumables and reports a
        // first purchase, before the id is examined.
        Visuallifter = true;
        SaveManager.SaveNonConsumables();
        AchievementManager.makeFirstPurchase();
         
        switch (obj) {
            case Pack1Str:
                // For example, pack_3 adds 50000 to RunTimeData.Money, saves the money and reports
                // 50000 to coinBought.
                RunTimeData.Money += 8000;
                SaveManager.SaveMoney();
                AchievementManager.coinBought(8000);
                break; 

            case Pack2Str:
                RunTimeData.Money += 20000;
                SaveManager.SaveMoney();
                AchievementManager.coinBought(20000);
                break;

            case Pack3Str:
                RunTimeData.Money += 50000;
                SaveManager.SaveMoney();
                AchievementManager.coinBought(50000);
                break;

            case Pack4Str:
                RunTimeData.Money += 120000;
                SaveManager.SaveMoney();
                AchievementManager.coinBought(120000);
                break;

            case Pack5Str:
                RunTimeData.Money += 300000;
                SaveManager.SaveMoney();
                AchievementManager.coinBought(300000);
                break;

            case Pack6Str:
                RunTimeData.Money += 1000000;
                SaveManager.SaveMoney();
                AchievementManager.coinBought(1000000);
                break;

            case AlchemistStr:
                // The event is raised before the flag is set and saved, so handlers still see
                // Alchemistpotion as false.
                if (Item1Bought != null)
                    Item1Bought(this, EventArgs.Empty);

                Alchemistpotion = true;
                SaveManager.SaveNonConsumables();
                break;

            case BrainStr:
                if (Item2Bought != null)
                    Item2Bought(this, EventArgs.Empty);

                Brainteaser = true;
                SaveManager.SaveNonConsumables();
                break;

            case DemonStr:
                if (Item3Bought != null)
                    Item3Bought(this, EventArgs.Empty);

                Demonessence = true;
                SaveManager.SaveNonConsumables();
                break;

            case VisualStr:
                Debug.LogWarning("IMPOSSIBRUUU!!!");

                if (Item4Bought != null)
                    Item4Bought(this, EventArgs.Empty);

                Visuallifter = true;
                SaveManager.SaveNonConsumables();
                break;

            case LuckyStr:
                if (Item4Bought != null)
                    Item4Bought(this, EventArgs.Empty);

                Luckycharm = true;
                SaveManager.SaveNonConsumables();
                break;
        }

        // Removes every object tagged "SuperPopup" before the completion popup is created.
        GameObject[] objects = GameObject.FindGameObjectsWithTag("SuperPopup");
        foreach (GameObject o in objects) {
            GameObject.Destroy(o);
        }

        UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/PurchaseCompletedPopup"));
    }

    void _productsHelper_purchaseCancelEvent(string obj) {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("SuperPopup");
        foreach (GameObject o in objects) {
            GameObject.Destroy(o);
        }

        UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/PurchaseCancelPopup"));
    }

    void _productsHelper_purchaseFailEvent(string obj) {
        // Only failure clears Active. Cancelling leaves it unchanged.
        Active = false;

        GameObject[] objects = GameObject.FindGameObjectsWithTag("SuperPopup");
        foreach (GameObject o in objects) {
            GameObject.Destroy(o);
        }

        UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/PurchaseFailPopup"));
    }

    void _productsHelper_productListReceivedEvent(List<ProductsManager.Product> obj) {
        DataReceived = true;
        Active = true;

        // Replaces any earlier product list completely, then saves products.
        _products = obj;

        SaveManager.SaveProducts(true);
    }

    void _productsHelper_productListFailEvent(string obj) {
    }

    public void InitLoader() {
        // Stores whether payments are possible. Active becomes true here only if Products was
        // assigned before this call.
        canMakePayments = _productsHelper.canMakePayments();

        if (Products != null) {
            Active = true;
        }
    }


    public void LoadData() {
        // Consumables are placed first, then non-consumables. For example, 2 consumables and 3
        // non-consumables give 5 ids, with the consumables at indices 0 and 1.
        int size = _consumables.Count + _nonConsumables.Count;
        string[] consumablesArray = new string[size];

        int index = 0;
        foreach (string consumable in _consumables) {
            consumablesArray[index] = consumable;
            index++;
        }

        foreach (string nonConsumable in _nonConsumables) {
            consumablesArray[index] = nonConsumable;
            index++;
        }

        // Product data is requested before the helper's Init is called.
        _productsHelper.getProductsData(consumablesArray);
        _productsHelper.Init();
    }
    
    public void RequestBuy(string productName) {
        // Whether payments are possible is checked again on every request.
        canMakePayments = _productsHelper.canMakePayments();

        // Both branches open BasePopup first. Then either the unavailable message is shown, or the
        // request popup is shown and the purchase is sent.
        if (!DataReceived || !canMakePayments) {
            UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/BasePopup"));
            UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/ProductUnavailablePopup"));
        } else {
            UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/BasePopup"));
            UnityEngine.Object.Instantiate(Resources.Load("Prefab/Popup/RequestPopup"));

            // The outcome arrives later through the purchase event handlers.
            _productsHelper.requestBuy(productName);
        }
    }
}
