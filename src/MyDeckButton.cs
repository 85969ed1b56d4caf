/*
 * Loads the CardsMenu scene on activation; the base ActivateButton is not called.
 */
using UnityEngine;

public class MyDeckButton : Button
{
    #region Public methods
    protected override void ActivateButton()
    {
        RunTimeData.LoadLevel("CardsMenu");
    }
    #endregion
}
