/*
 * Loads the MarketMenu scene on activation.
 */
using UnityEngine;

public class ToMarketMenuButton : Button
{
    #region Public methods
    protected override void ActivateButton()
    {
        RunTimeData.LoadLevel("MarketMenu");
    }
    #endregion
}
