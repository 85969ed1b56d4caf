/*
 * Confirmation popup for selling the selected card, RunTimeData.PlayerCard, for a quarter of its
 * value. It is set up only in the CardsMenu scene, where it marks a popup as open and fills in its
 * text. YES applies the sale, pays out, rebuilds the card selector, hides the sell button and
 * closes; NO only closes.
 */
using UnityEngine;

public class SellPopUp : Entity {
	private int _willEarn;

	protected override void Start () {
		// Outside CardsMenu, base setup, the popup flag and the text are all skipped.
		if (Application.loadedLevelName.Equals("CardsMenu")) {
			base.Start();
			RunTimeData.InPopup = true;
			// Integer division rounds down: a card valued 150 earns 37.
			_willEarn = RunTimeData.PlayerCard.Card.val / 4;
			setText();
		}
	}
	
	protected override void Update () {
		// The card is removed before the coins are added and the collection saved; the deck is
		// saved by replaceDeckCard. The selector is then rebuilt from the updated collection.
		if (transform.FindChild("YES").GetComponent<Button>().Clicked()) {
			applySell();
			getAllTheMoney();
			CardsSelector.Instance.initSelector(true);
			GameObject.Find("SellButton").SetActive(false);
			DestroyBox();
		}
		else if (transform.FindChild("NO").GetComponent<Button>().Clicked()) {
			DestroyBox();
		}
	}

	private void DestroyBox() {
		// The popup flag is cleared before the object is destroyed, so other input handling can
		// resume.
		RunTimeData.InPopup = false;
		Destroy(gameObject);		
	}

	private void getAllTheMoney() {
		// The cast assumes the payout is not negative; the same amount is passed on to the
		// achievement tracker.
		RunTimeData.Money += (uint)_willEarn;
		AchievementManager.sellCard(_willEarn);
		SaveManager.SaveCollection();
	}

	private void setText() {
		tk2dTextMesh text = transform.FindChild("Text").GetComponent<tk2dTextMesh>();
		tk2dTextMesh value = transform.FindChild("Value").GetComponent<tk2dTextMesh>();
		
		// The message reads: the localized prompt, the card name in lower case, then " for"/"
		// pour"; the Value label holds the price.
		text.text = getLocalizedText() + RunTimeData.PlayerCard.Card.name.ToLower() + getLocalizedIntersect();
		text.Commit();

		value.text = (RunTimeData.PlayerCard.Card.val / 4).ToString();
		value.Commit();
	}

	private void applySell() {
		ConfirmPopUp.replaceCollectionCard(RunTimeData.PlayerCard.Card.id);
	}







	/* UTILS */

	private string getLocalizedText() {
		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return "Voulez vous vendre\n";
		default:
			return "are you sure you want to sell\n";
		}
	}

	private string getLocalizedIntersect() {


		switch (Application.systemLanguage) {
		case SystemLanguage.French :
			return " pour";
		default:
			return " for";
		}
	}

}
