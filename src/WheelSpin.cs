/*
 * Spins the reward wheel and pays out the sector under the pointer. Spin starts a timed spin if
 * none is running and disables and greys the home button. Update turns the wheel at a speed that
 * falls to zero over the duration. When time is up, it stops the sound, re-enables the home button
 * and grants the reward named by the static LastBonusTriggered, which WheelArrow sets. Rewards are
 * coins or a random card, each followed by a gain popup and a save or a collection update.
 */
using UnityEngine;

public class WheelSpin : MonoBehaviour {

	public tk2dTextMesh		CoinNb;
	public Button			HomeButton;
	public tk2dSprite		HomeSymbol;
	
	/// <summary>
	/// Static, so the arrow's trigger and this component share it; it holds the name of the last
	/// sector the pointer entered.
	/// </summary>
	public static string	LastBonusTriggered = null;
	
	private float			_timer;
	private float			_force;
	private float			_duration;
	
	/// <summary>
	/// Static flag that the spin buttons check before spinning.
	/// </summary>
	public static bool 		Spinning;
	
	void Start()
	{
		Spinning = false;
		AdManager.Instance.FetchVideo();
	}
	
	private Vector3 _scale;

	void Update()
	{
		if (_timer < _duration)
		{
			_timer += Time.deltaTime;
			
			// The speed is (duration − elapsed) × 100 degrees per second, clockwise, so it falls
			// off in a straight line. For a 10 s spin, it is 600°/s at 4 s, and the total turn is
			// about 50 × 10² = 5000°.
			transform.Rotate(0, 0, -Time.deltaTime * (( _duration - _timer) * 100));
			
			// Checked right after the timer moves forward, so the end-of-spin work runs on exactly
			// one frame.
			if (_timer >= _duration)
			{
				SoundManager.Instance.stopSFX("Wheel");
				Spinning = false;
				
				HomeButton._clicable = true;
				HomeButton.setColor(new Color(0.7764706f, 0.20784314f, 0.9843137f));
				HomeSymbol.color = new Color(0.7764706f, 0.20784314f, 0.9843137f);
				
				GetReward();
			}
		}
	}
	
	public void Spin(float duration)
	{
		if (Spinning)
			return;
		
		_timer = 0;
		_duration = duration;
		Spinning = true;
		
		HomeButton._clicable = false;
		HomeButton.setColor(Color.gray);
		HomeSymbol.color = Color.gray;
	}

	private void GetReward()
	{
		// A name that matches no case, or null, grants nothing.
		switch (LastBonusTriggered)
		{
		case "250": GetCoins(250); break;
		case "500": GetCoins(500); break;
		case "750": GetCoins(750); break;
		case "1000": GetCoins(1000); break;
		case "jackpot": GetCoins(88642); break;
		case "common": GetCommonCard(); break;
		case "uncommon": GetUncommonCard(); break;
		}
	}

	private void GetCoins(uint coins)
	{
		RunTimeData.Money += coins;
		
		CoinNb.text = RunTimeData.Money.ToString();
		CoinNb.Commit();
		
		Transform trans = ((GameObject)Instantiate(Resources.Load("Prefab/Popup/GainPopup"))).transform;
		trans.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.NO;
		
		// Display the number of coins earned.
		tk2dTextMesh label = trans.FindChild("Label").GetComponent<tk2dTextMesh>();
		// "coin" becomes plural when more than one coin is won.
		label.text = "Congratulations!\n You earned " + coins + " coin" + ((coins > 1) ? "s!" : "!");
		label.Commit();
	}

	private void GetCommonCard()
	{
		// Asks the card manager for a random card of common rarity; the uncommon version below
		// differs only in the rarity.
		GetCard(CardManager.Instance.getRandomCard((int)sCardData.CardRarity.Common, false, (int)sCardData.CardRarity.Common, true));
	}

	private void GetUncommonCard()
	{
		GetCard(CardManager.Instance.getRandomCard((int)sCardData.CardRarity.UnCommon, false, (int)sCardData.CardRarity.UnCommon, true));
	}

	private void GetCard(int id)
	{
		sCardData card = RunTimeData.CardData[id];
		// A card already in the collection gets its copy count raised; otherwise a new entry is
		// added with one copy at the card's minimum level. In both cases it becomes
		// RunTimeData.PlayerCard, which the popup text reads.
		sPlayerCard existing_player_card = ConfirmPopUp.findCardInPlayerCollection(card.id);
		if (existing_player_card != null)
		{
			existing_player_card.Nb++;

			// Set the card into the temp variable.
			RunTimeData.PlayerCard = existing_player_card;
		}
		else
		{
			sPlayerCard new_player_card = new sPlayerCard();
			new_player_card.Card = card;
			// The card has only one copy.
			new_player_card.Nb = 1;
			// The card starts at minimum level.
			new_player_card.Level = card.level_min;

			// Add the new card to the player deck.
			RunTimeData.PlayerCollection.Add(new_player_card);

			// Set the card into the temp variable.
			RunTimeData.PlayerCard = new_player_card;
		}
		Transform trans = ((GameObject)Instantiate(Resources.Load("Prefab/Popup/GainPopup"))).transform;
		trans.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.YES;
		
		// Display the card earned.
		tk2dTextMesh label = trans.FindChild("Label").GetComponent<tk2dTextMesh>();
		label.text = "A shogimon has been added\nto your collection:\n" + RunTimeData.PlayerCard.Card.name;
		label.Commit();
		
		// Write it to save file.
		SaveManager.SaveCollection();

		AchievementManager.getNewCard();
	}
}
