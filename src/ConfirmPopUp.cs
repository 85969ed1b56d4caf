/*
 * A yes/no confirmation box that charges _cost and then does the purchase for the scene it is open
 * in. Update checks the loaded scene name every frame and sends the YES/NO clicks to the matching
 * handler. Card evolution, market purchases and mascot unlocks all change the shared RunTimeData
 * collection, deck, money or mascot state and save them through SaveManager. RunTimeData.InPopup
 * is set while the box lives and cleared when it is destroyed or disabled. initBox must be called
 * after instantiation so the price and target id are set before YES is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfirmPopUp : Entity {
	/// <summary>
	/// Price shown in the box and taken from RunTimeData.Money on YES.
	/// </summary>
	uint _cost;
	/// <summary>
	/// Card id in the evolution and market branches, and mascot index in the profile branch.
	/// </summary>
	int _id;
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		// Other components, such as HideWhenpopup, read this flag to hide input while the box is
		// open.
		RunTimeData.InPopup = true;
	}
	
	public void initBox(int money, int id)
	{
		tk2dTextMesh display = transform.Find("Value").GetComponent<tk2dTextMesh>();
		_cost = (uint)money;
		_id = id;
		display.text = _cost.ToString();
		display.Commit();
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		// Scenes not listed here make the box ignore every click.
		if(Application.loadedLevelName.Equals("CardsEvolution"))
			CardsEvolutionScene();		
		else if(Application.loadedLevelName.Equals("Market"))
			MarketScene();
		else if(Application.loadedLevelName.Equals("MarketMenu"))
			MarketMenuScene();
		else if(Application.loadedLevelName.Equals("MyProfile"))
			ProfilScene();
	}
	
	private void CardsEvolutionScene()
	{
		if(transform.FindChild("YES").GetComponent<Button>().Clicked())
		{
			bool needToReplace;
			// Random.Range on ints returns 0 to 100, so a normal card wins on 0 to 25, which is 26
			// of 101 values. A special card always wins. Either way, there is no win when
			// id_result_special is 0.
			bool specialWon = (Random.Range(0,101) < (RunTimeData.PlayerCard.Card.special? 100.01f : 25.01f))
				&& RunTimeData.PlayerCard.Card.id_result_special != 0;
			
			// The price is taken before the card changes, and the evolution button's component is
			// removed so the evolution cannot start twice.
			payThePriceOfYourMadness();
			Destroy(GameObject.Find("EvolutionButton").transform.GetComponent<LaunchEvolutionButton>());
			// The returned flag says whether the evolved card was in the deck, so its result can
			// take that deck slot.
			needToReplace = removeOneCardFromPlayerCollection(_id);
			
			addNewCardToCollection(needToReplace,specialWon);
			
			// Mergeable cards also consume the card in the CardFusion slot, when the panel granted the
			// partner discount (more than five cards in total).
			if(RunTimeData.CardData[_id].id_mergeable > 0 && EvolutionPanel.thereIsMoreThan5CardInCollection())
			{
				applyFusion();	
			}
			
			// Both are saved because the evolution and the fusion can change the collection and
			// the deck.
			SaveManager.SaveCollection();
			SaveManager.SaveDeck();
			
			
			
			DestroyBox();
			
			EvolutionPanel.Instance.launchAnim(specialWon);
		}
		else if(transform.FindChild("NO").GetComponent<Button>().Clicked())
		{
			DestroyBox();
		}
	}
	
	/// <summary>
	/// Expects the card to be owned. Decrements its count, drops the entry when it reaches 0, and
	/// removes one copy from the deck if the id is there, returning true in that case.
	/// </summary>
	public static bool removeOneCardFromPlayerCollection(int id)
	{
		sPlayerCard cardEvolved = findCardInPlayerCollection(id);
		cardEvolved.Nb--;
		if(cardEvolved.Nb == 0)
			RunTimeData.PlayerCollection.Remove(cardEvolved);
		if(checkIfThisCardIsInDeck(cardEvolved.Card.id))
		{
			RunTimeData.PlayerDeck.Remove(cardEvolved.Card);

			return true;
		}

		return false;
	}
	
	public static bool checkIfThisCardIsInDeck(int id)
	{
		foreach(sCardData card in RunTimeData.PlayerDeck)
		{
			if(card.id == id)
				return true;
		}
		return false;
	}
	
	private void addNewCardToCollection(bool needToReplace, bool specialWon)
	{
		// The result follows specialWon, the roll that the animation shows.
		int resultId = specialWon?RunTimeData.CardData[_id].id_result_special:RunTimeData.CardData[_id].id_result;
		// If the result card is already owned, its entry's count goes up. Otherwise a fresh entry
		// at minimum level with 0 XP is added, and then raised to 1 on the next line.
		sPlayerCard newOne = findCardInPlayerCollection(resultId);
		if(newOne == null)
		{
			newOne = new sPlayerCard();
			newOne.Card = RunTimeData.CardData[resultId];
			newOne.XP = 0;
			newOne.Level = newOne.Card.level_min;
			newOne.Nb = 0;
			
			RunTimeData.PlayerCollection.Add(newOne);
		}
		newOne.Nb++;
		if(needToReplace)
			RunTimeData.PlayerDeck.Add(newOne.Card);
	}
	
	
	
	private void applyFusion()
	{
		// The partner card is read from the CardFusion button in the scene.
		replaceCollectionCard(GameObject.Find("CardFusion").GetComponent<CardButton>().Card.id);		
	}
	
	/// <summary>
	/// Consumes one copy of a card, if owned. If the card was in the deck, the slot is refilled
	/// through replaceDeckCard.
	/// </summary>
	public static void replaceCollectionCard(int id)
	{
		sPlayerCard cardToReplace = findCardInPlayerCollection(id);
		if(cardToReplace == null)
			return;
		sCardData cardData = cardToReplace.Card;
		if((--cardToReplace.Nb) == 0)
			RunTimeData.PlayerCollection.Remove(cardToReplace);
		if(checkIfThisCardIsInDeck(cardData.id))
		{
			RunTimeData.PlayerDeck.Remove(cardData);
			replaceDeckCard();
		}
	}
	
	/// <summary>
	/// Adds the first collection card whose owned count exceeds its deck count and saves the deck;
	/// if none fits, the deck is left one card short.
	/// </summary>
	public static void replaceDeckCard()
	{
		Dictionary<int,int> idInDeck = new Dictionary<int, int>();
		foreach(sCardData data in RunTimeData.PlayerDeck)
		{
			if(!idInDeck.ContainsKey(data.id))
				idInDeck[data.id] = 1;
			else
				idInDeck[data.id]++;
		}
		foreach(sPlayerCard card in RunTimeData.PlayerCollection)
		{
			// Example: the deck holds id 7 twice and the collection owns three of id 7, so 2 < 3
			// and a third copy of id 7 is added.
			if(!idInDeck.ContainsKey(card.Card.id) || idInDeck[card.Card.id] < card.Nb)
			{
				RunTimeData.PlayerDeck.Add(card.Card);
				SaveManager.SaveDeck();
				return;
			}
		}
	}
	
	/// <summary>
	/// Linear search; returns null when the id is not owned.
	/// </summary>
	public static sPlayerCard findCardInPlayerCollection(int id)
	{
		foreach(sPlayerCard card in RunTimeData.PlayerCollection)
		{
			if(card.Card.id == id)
				return card;
		}
		return null;
	}
	
	private void DestroyBox()
	{
		// Lets the evolution button be clicked again once the box is gone.
		if(Application.loadedLevelName.Equals("CardsEvolution"))
			GameObject.Find("EvolutionButton").GetComponent<Button>()._clicable = true;
		Destroy(gameObject);
		RunTimeData.InPopup = false;
	}
	
	private void payThePriceOfYourMadness()
	{
		RunTimeData.Money -= _cost;
	}
	
	/// <summary>
	/// Clears the flag even when the box disappears through a scene load, not through DestroyBox.
	/// </summary>
	public void OnDisable()
	{
		RunTimeData.InPopup = false;
	}
	
	private void MarketScene()
	{		
		if(transform.FindChild("YES").GetComponent<Button>().Clicked())
		{
			// The box is not destroyed here, because the scene change removes it.
			payThePriceOfYourMadness();
			RunTimeData.LoadLevel("BoosterOpened");
		}
		else if(transform.FindChild("NO").GetComponent<Button>().Clicked())
		{
			DestroyBox();
		}
	}
	
	private void MarketMenuScene()
	{
		if(transform.FindChild("YES").GetComponent<Button>().Clicked())
		{
			payThePriceOfYourMadness();
			// An owned card only gains a copy. Otherwise the RunTimeData.PlayerCard object itself
			// is added to the collection with a count of 1.
			foreach(sPlayerCard playerCard in RunTimeData.PlayerCollection)
			{
				if(playerCard.Card.id == RunTimeData.PlayerCard.Card.id)
				{
					playerCard.Nb++;
					RunTimeData.InPopup = false;
					SaveManager.SaveCollection();	
					DestroyBox();
                    createWindow();
                    AchievementManager.getNewCard();
					return;
				}
			}
			addCardToPlayerCollection();
			createWindow();
			majMarketDisplayer();
			AchievementManager.getNewCard();
		}
		else if(transform.FindChild("NO").GetComponent<Button>().Clicked())
		{
			DestroyBox();
		}
	}
	private void majMarketDisplayer()
	{
		int idCard = RunTimeData.PlayerCard.Card.id;
		// Checks the nine buyable slots, which map to objects Card1 to Card9, and refreshes the
		// slot that shows the bought card.
		for(int i = 0; i < 9; i++)
		{
			if(idCard == RunTimeData.CardBuyable[i])
			{
				GameObject.Find("Card" + (i+1).ToString()).GetComponent<CardButton>().setData(RunTimeData.PlayerCard);
				break;
			}
		}
	}
	
	private void addCardToPlayerCollection()
	{
		RunTimeData.PlayerCard.Nb = 1;
		RunTimeData.PlayerCollection.Add(RunTimeData.PlayerCard);
		SaveManager.SaveCollection();
		RunTimeData.InPopup = false;
		DestroyBox();
	}

	private void createWindow()
	{
		Transform instance = ((GameObject)Instantiate(Resources.Load("Prefab/Popup/GainPopup"))).transform;
		tk2dTextMesh display = instance.FindChild("Label").GetComponent<tk2dTextMesh>();
		// The label is a localized heading followed by the card name.
		display.text = localizedCreateWindowText() + RunTimeData.PlayerCard.Card.name;
		display.Commit();
	}
	
	private string localizedCreateWindowText()
	{
		switch(Application.systemLanguage)
		{
		case SystemLanguage.French:
			return "Un shogimon a ete ajoute\na ta collection:\n";
		default :
			break;
		}
		return "A shogimon has been added\nto your collection:\n";
	}

	private void ProfilScene()
	{
		if(transform.FindChild("YES").GetComponent<Button>().Clicked())
		{
			payThePriceOfYourMadness();
			// Marks the mascot as owned. SelectMascotte treats a state above 0 as unlocked.
			RunTimeData.MascotteState[_id] = 1;
			SaveManager.saveMascotte();
			DestroyBox();
		}
		else if(transform.FindChild("NO").GetComponent<Button>().Clicked())
		{
			DestroyBox();
		}
	}
}
