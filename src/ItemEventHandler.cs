/*
 * Shows which of four shop items are bought by swapping a pair of GameObjects per item: a handler
 * turns the item's On object on and its Off object off. Start subscribes the four handlers to the
 * RunTimeData.ProductsManager purchase events, then calls each handler directly for items whose
 * ProductsManager flag is already set. Items bought in an earlier session and items bought while
 * this object is alive therefore end up in the same state. OnDestroy removes the same four
 * handlers.
 */
using System;
using UnityEngine;

public class ItemEventHandler : MonoBehaviour 
{
    /// <summary>
    /// One On/Off pair per item, set in the inspector; each handler touches only its own pair, so
    /// all eight must be assigned for every handler to run.
    /// </summary>
    public GameObject On1;
    public GameObject Off1;
    public GameObject On2;
    public GameObject Off2;
    public GameObject On3;
    public GameObject Off3;
    public GameObject On4;
    public GameObject Off4;

    void Start() 
    {
        RunTimeData.ProductsManager.Item1Bought += ProductsManager_Item1Bought;
        RunTimeData.ProductsManager.Item2Bought += ProductsManager_Item2Bought;
        RunTimeData.ProductsManager.Item3Bought += ProductsManager_Item3Bought;
        RunTimeData.ProductsManager.Item4Bought += ProductsManager_Item4Bought;

        // Item 1 is Alchemistpotion, 2 Brainteaser, 3 Demonessence and 4 Luckycharm. The handlers
        // ignore sender and args, so null and EventArgs.Empty are enough.
        if (RunTimeData.ProductsManager.Alchemistpotion)
        {
            ProductsManager_Item1Bought(null, EventArgs.Empty);
        }
        if (RunTimeData.ProductsManager.Brainteaser)
        {
            ProductsManager_Item2Bought(null, EventArgs.Empty);
        }
        if (RunTimeData.ProductsManager.Demonessence)
        {
            ProductsManager_Item3Bought(null, EventArgs.Empty);
        }
        if (RunTimeData.ProductsManager.Luckycharm)
        {
            ProductsManager_Item4Bought(null, EventArgs.Empty);
        }
    }

    private void ProductsManager_Item4Bought(object sender, EventArgs e)
    {
        On4.SetActive(true);
        Off4.SetActive(false);
    }

    private void ProductsManager_Item3Bought(object sender, EventArgs e)
    {
        On3.SetActive(true);
        Off3.SetActive(false);
    }

    void ProductsManager_Item2Bought(object sender, EventArgs e)
    {
        On2.SetActive(true);
        Off2.SetActive(false);
    }

    void ProductsManager_Item1Bought(object sender, EventArgs e)
    {
        On1.SetActive(true);
        Off1.SetActive(false);
    }

    /// <summary>
    /// RunTimeData.ProductsManager outlives this object, so the handlers are removed here to stop
    /// them touching destroyed GameObjects after the scene unloads. Start adds them only once, so
    /// they stay while the object is merely disabled.
    /// </summary>
    public void OnDestroy()
    {
        RunTimeData.ProductsManager.Item1Bought -= ProductsManager_Item1Bought;
        RunTimeData.ProductsManager.Item2Bought -= ProductsManager_Item2Bought;
        RunTimeData.ProductsManager.Item3Bought -= ProductsManager_Item3Bought;
        RunTimeData.ProductsManager.Item4Bought -= ProductsManager_Item4Bought;
    }
}
