/*
 * Market button that asks RunTimeData.ProductsManager to buy a product and, when a Price text mesh
 * is assigned, shows that product's price. Both the buy request and the price lookup use
 * ProductNameAndroid; ProductName is not read here.
 */
using UnityEngine;
using System;

public class MarketButton : Button
{
    public string ProductName;
    public string ProductNameAndroid;

    public tk2dTextMesh Price;

    /// <summary>
    /// Static, so it holds the product last requested by any MarketButton and is overwritten on
    /// each activation.
    /// </summary>
    public static string CurrentProduct;

    #region Public or Overriden Methods

    protected override void Start()
    {
        base.Start();

        if (Price != null)
            RefreshPrice();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void ActivateButton()
    {
        base.ActivateButton();

        CurrentProduct = ProductNameAndroid;

        RunTimeData.ProductsManager.RequestBuy(ProductNameAndroid);
    }

    #endregion

    #region Public callback Methods

    /// <summary>
    /// Public so other code can rerun it; a lookup that throws is logged and the label keeps its
    /// previous text.
    /// </summary>
    public void RefreshPrice()
    {
        try
        {
            Price.text = RunTimeData.ProductsManager.GetPrice(ProductNameAndroid);
            Price.Commit();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    #endregion
}
