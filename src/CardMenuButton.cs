/*
 * When activated, this button loads the "MyDeck" scene through RunTimeData.LoadLevel.
 */
using UnityEngine;

public class CardMenuButton : Button
{
    protected override void ActivateButton()
    {
        RunTimeData.LoadLevel("MyDeck");
    }
}
