/*
 * Opens CardsEvolution only when the button label is longer than one character; LeftPanel empties
 * it for type 4 cards. NextScene lets CardsSelector restore the page on return.
 */
using UnityEngine;

public class EvolutionButton : Button
{
    protected override void ActivateButton()
    {
        if (GameObject.Find("EvolutionButton").transform.FindChild("Text").GetComponent<tk2dTextMesh>().text.Length > 1)
        {
            RunTimeData.NextScene = "CardsMenu";
            RunTimeData.LoadLevel("CardsEvolution");
        }
    }
}
