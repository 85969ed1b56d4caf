/*
 * Adds up card copies in the player's collection and then deactivates the button's object at
 * start; pressing the button spawns the sell popup.
 */
using UnityEngine;

public class SellButton : Button {
	protected override void Start () {
		int nbTotal = 0;
		base.Start ();
		foreach(sPlayerCard card in RunTimeData.PlayerCollection) {
			nbTotal += card.Nb;
			// The count stops once it passes five, since only whether it reaches six matters.
			if (nbTotal > 5)
				break;
		}

		if (nbTotal < 6) {
			gameObject.SetActive(false);
		}

		gameObject.SetActive(false);
	}

	protected override void ActivateButton() {
		Object.Instantiate(Resources.Load("Prefab/Popup/SellPopUpPrefab"));
	}
}
