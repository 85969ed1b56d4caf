/*
 * Builds the booster-opening screen. Start places five card prefabs side by side and hides
 * everything except each face-down Card and its Reveal. It then draws cards for the tier in
 * RunTimeData.BoosterType, adds them to the player's collection, saves it and notifies
 * AchievementManager. After its flip animation, each BoosterCard calls unsetReveal through
 * Instance to fill in the text and sprites of its own slot.
 */
using UnityEngine;

public class BoosterCreation : MonoBehaviour {

	private GameObject[]       _cards;
	/// <summary>
	/// Assigned only at the end of Start, so Instance is null until then.
	/// </summary>
	private static             BoosterCreation _instance;

	public static BoosterCreation Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Finds the slot whose "Card" child is the given object, hides Reveal, and writes the card's
	/// fields into the slot's tk2dTextMesh labels; each label needs Commit after its text changes
	/// before the new text is displayed.
	/// </summary>
	public void unsetReveal(GameObject go)
	{
		foreach(GameObject card in _cards)
		{
			BoosterCard boosterCard;
			if(go == card.transform.FindChild("Card").gameObject)
			{
                boosterCard = go.GetComponent<BoosterCard>();
                card.transform.FindChild("Reveal").renderer.enabled = false;
                // AttVal2, ElemVal2 and DefVal2 receive the same values as AttVal, ElemVal and
                // DefVal.
                card.transform.FindChild("CardName").GetComponent<tk2dTextMesh>().text = boosterCard.Card.name;
                card.transform.FindChild("CardName").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("LvlVal").GetComponent<tk2dTextMesh>().text = boosterCard.Card.level_min.ToString();
                card.transform.FindChild("LvlVal").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("AttVal").GetComponent<tk2dTextMesh>().text = boosterCard.Card.attack.ToString();
                card.transform.FindChild("AttVal").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("AttVal2").GetComponent<tk2dTextMesh>().text = boosterCard.Card.attack.ToString();
                card.transform.FindChild("AttVal2").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("ElemVal").GetComponent<tk2dTextMesh>().text = boosterCard.Card.elem.ToString();
                card.transform.FindChild("ElemVal").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("DefVal").GetComponent<tk2dTextMesh>().text = boosterCard.Card.defense.ToString();
                card.transform.FindChild("DefVal").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("ElemVal2").GetComponent<tk2dTextMesh>().text = boosterCard.Card.elem.ToString();
                card.transform.FindChild("ElemVal2").GetComponent<tk2dTextMesh>().Commit();
                card.transform.FindChild("DefVal2").GetComponent<tk2dTextMesh>().text = boosterCard.Card.defense.ToString();
                card.transform.FindChild("DefVal2").GetComponent<tk2dTextMesh>().Commit();
                this.setTypeStat(boosterCard.Card.type, card.transform);
                this.setRarenessStat(boosterCard.Card.rareness, card.transform);
                card.transform.FindChild("Value").GetComponent<tk2dTextMesh>().text = boosterCard.Card.val.ToString();
                card.transform.FindChild("Value").GetComponent<tk2dTextMesh>().Commit();
                // The element symbol sprite is picked by the name that LeftPanel.getSpriteIdOfElem
                // returns for the card.
                card.transform.FindChild("ElemSymbol").GetComponent<tk2dSprite>().spriteId =
                    card.transform.FindChild("ElemSymbol").GetComponent<tk2dSprite>().GetSpriteIdByName(LeftPanel.getSpriteIdOfElem(boosterCard.Card));

				// Turns back on every child that initBoosterDisplay hid, leaving Card and Reveal
				// as they are.
				for(int y = 0; y < card.transform.childCount; y++)
				{
					Transform child = card.transform.GetChild(y);
				
					if(!child.name.Equals("Card") && !child.name.Equals("Reveal"))
						child.renderer.enabled = true;
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		// The order matters: cards must exist before display setup, which caches MonsterImg; data
		// must be assigned before it is added to the collection.
		_cards = new GameObject[5];
		createBooster();
		initBoosterDisplay();
		setBoosterData();
		addBoosterToCollection();
		AchievementManager.getNewCard();
		AchievementManager.buyBooster();
		_instance = this;
	}

	void addBoosterToCollection()
	{
		// A card already owned gets its Nb raised, and a new one gets an entry. Two copies of a
		// new card in one booster give Nb 1 for the first and then 2 after the second finds that
		// entry.
		foreach(GameObject go in _cards)
		{
			BoosterCard card = go.transform.FindChild("Card").GetComponent<BoosterCard>();
			int index;
			if((index = isCardInCollection(card.Card)) > -1)
			{
				RunTimeData.PlayerCollection[index].Nb++;
			}
			else
			{
				createNewCollectionCard(card.Card);
			}
		}

		// The collection is saved once, after all five cards are added.
		SaveManager.SaveCollection();
	}

	/// <summary>
	/// Linear search by card id that returns the first matching index, or -1: searching id 3 in a
	/// collection holding ids 7 and 3 returns 1.
	/// </summary>
	public static int isCardInCollection(sCardData cardData)
	{
		int i = 0;
		
		foreach(sPlayerCard pc in RunTimeData.PlayerCollection)
		{
			
			if(pc.Card.id == cardData.id)
		    {
				return i;
			}
			i++;
		}
		return -1;
	}

	void createNewCollectionCard(sCardData cardData)
	{
		sPlayerCard pc = new sPlayerCard();

		pc.Card = cardData;
		// New entries start at the card's minimum level, with a count of 1 and 0 XP.
		pc.Level = cardData.level_min;
		pc.Nb = 1;
		pc.XP = 0;

		RunTimeData.PlayerCollection.Add(pc);
	}

	void createBooster()
	{
		// x offsets start at -770 and step by 385, giving -770, -385, 0, 385 and 770 for the five
		// slots.
		float posX = 385.0f;
		float delta = posX * 2 * -1;

		for(int i = 0; i < 5; i++)
		{
			_cards[i] = (GameObject) Instantiate(Resources.Load("Prefab/BoosterCardPrefab"));

			_cards[i].transform.position += new Vector3(delta, 0, 0);
			// Each slot is named by its index, "0" to "4".
			_cards[i].name = "" + i;

			_cards[i].transform.FindChild("Card").GetComponent<BoosterCard>().returnAnim = _cards[i].transform.FindChild("ReturnAnim").gameObject;

			// Children that carry an Entity get the same x offset added to _pos and are placed
			// again with initPosition.
			for(int y = 0; y < _cards[i].transform.childCount; y++)
			{
				Entity ent = _cards[i].transform.GetChild(y).GetComponent<Entity>();

				if(ent == null)
					continue;
		
				ent._pos += new Vector2(delta, 0);
				ent.initPosition();
			}
			delta += posX;
		}
	}

	void setBoosterData()
	{
		// Any BoosterType not listed assigns no card data.
		switch(RunTimeData.BoosterType)
		{
		case BoosterButton.eType.BRONZE:
			setBronze();
			break;
		case BoosterButton.eType.SILVER:
			setSilver();
			break;
		case BoosterButton.eType.GOLD:
			setGold();
			break;
		case BoosterButton.eType.PLATINE:
			setPlatine();
			break;
		case BoosterButton.eType.AZADAR:
			setAzadar();
			break;
		default:
			break;
		}
	}

	void initBoosterDisplay()
	{
		for(int i = 0; i < 5; i++)
		{
			for(int y = 0; y < _cards[i].transform.childCount; y++)
			{
				Transform child = _cards[i].transform.GetChild(y);
				
				// The Card child hides its own renderers and MonsterImg through setData(false),
				// while Reveal stays visible.
				if(!child.name.Equals("Card") && !child.name.Equals("Reveal"))
					child.renderer.enabled = false;
				else if (child.name.Equals("Card"))
					child.GetComponent<BoosterCard>().setData(false);
			}
		}
	}

	/// <summary>
	/// Each tier fills slots 0 to 3 from two rarity pools and slot 4 from the Ex draw of its top
	/// pool. Bronze gives two common, two uncommon and one CommonEx; the CardManager results are
	/// used as indexes into RunTimeData.CardData.
	/// </summary>
	void setBronze()
	{
		_cards[0].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomCommon());
		_cards[1].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomCommon());
		_cards[2].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());
		_cards[3].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());
		_cards[4].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomCommonEx());
	}

	void setSilver()
	{
		_cards[0].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomCommon());
		_cards[1].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());
		_cards[2].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());
		_cards[3].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());
		_cards[4].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommonEx());
	}

	void setGold()
	{
		_cards[0].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());
		_cards[1].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomUncommon());

		_cards[2].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomRare());
		_cards[3].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomRare());

		_cards[4].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomRareEx());
	}

	void setPlatine()
	{
		_cards[0].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomRare());

		_cards[1].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomRareEx());
	
		_cards[2].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomLegend());
		_cards[3].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomLegend());

		_cards[4].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomLegendEx());
	}

	void setAzadar()
	{
		_cards[0].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomLegend());

		_cards[1].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomLegendEx());

		_cards[2].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomAzadar());
		_cards[3].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomAzadar());

		_cards[4].transform.FindChild("Card").GetComponent<BoosterCard>().setCardData(CardManager.Instance.getRandomAzadarEx());
	}

	/// <summary>
	/// Type codes 0 to 4 map to labels; any other code leaves the previous text, but Commit still
	/// runs.
	/// </summary>
	void setTypeStat(int type, Transform obj)
	{
		switch(type)
		{
		case 0:
			obj.FindChild("TypeText").GetComponent<tk2dTextMesh>().text = "fusion";
			break;
		case 1:
			obj.FindChild("TypeText").GetComponent<tk2dTextMesh>().text = "evolution";
			break;
		case 2:
			obj.FindChild("TypeText").GetComponent<tk2dTextMesh>().text = "hero";
			break;
		case 3:
			obj.FindChild("TypeText").GetComponent<tk2dTextMesh>().text = "spirit";
			break;
		case 4:
			obj.FindChild("TypeText").GetComponent<tk2dTextMesh>().text = "ultimate";
			break;
		default:
			break;
		}
        obj.FindChild("TypeText").GetComponent<tk2dTextMesh>().Commit();
	}

	/// <summary>
	/// The rarity code is compared with the CardRarity values cast to int; unmatched codes keep the
	/// old text.
	/// </summary>
	void setRarenessStat(int rareness, Transform obj)
	{
		switch(rareness)
		{
		case (int)sCardData.CardRarity.Common:
			obj.FindChild("RareText").GetComponent<tk2dTextMesh>().text = "common";
			break;
		case (int)sCardData.CardRarity.UnCommon:
			obj.FindChild("RareText").GetComponent<tk2dTextMesh>().text = "uncommon";
			break;
		case (int)sCardData.CardRarity.Rare:
			obj.FindChild("RareText").GetComponent<tk2dTextMesh>().text = "rare";
			break;
		case (int)sCardData.CardRarity.Legendary:
			obj.FindChild("RareText").GetComponent<tk2dTextMesh>().text = "legendary";
			break;
		case (int)sCardData.CardRarity.Azadar:
			obj.FindChild("RareText").GetComponent<tk2dTextMesh>().text = "azadar";
			break;
		default:
			break;
		}
		obj.FindChild("RareText").GetComponent<tk2dTextMesh>().Commit();
	}
}
