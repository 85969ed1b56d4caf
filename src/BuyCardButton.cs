/*
 * Buys the card in RunTimeData.PlayerCard at its val price, opening the confirmation popup when
 * money is at least that price and the not-enough-coins popup otherwise.
 */
using UnityEngine;

public class BuyCardButton : Button 
{
	protected override void ActivateButton()
	{
        if (RunTimeData.Money >= RunTimeData.PlayerCard.Card.val)
		{
			GameObject go = ((GameObject) Instantiate(Resources.Load("Prefab/Popup/ConfirmPopUp")));

			go.GetComponent<ConfirmPopUp>().initBox(RunTimeData.PlayerCard.Card.val, 0);
		}
		else
		{
			Instantiate(Resources.Load("Prefab/Popup/NeedMoreCoinsPopup"));
		}
	}
}
