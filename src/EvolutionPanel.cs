/*
 * Drives the evolution or fusion screen for the card in RunTimeData.PlayerCard. Start fills the
 * base, result and optional fusion partner cards, works out the coin cost and sets up the launch
 * button. It then briefly swaps PlayerCard for a fresh copy of the result card, which Update puts
 * back two frames later. launchAnim starts the bubble animation; when that ends, animWait shows
 * the new card in a popup and loads the cards menu after three seconds.
 */
using UnityEngine;

public class EvolutionPanel : Entity {
	
	public GameObject _finishParticle;
	
	private int _cost = 0;
	
	private bool _fusion;
	private Transform _bulle1;
	private Transform _bulle2;
	
	/// <summary>
	/// Bubble x-scale speed; its sign flips every half second, so the bubble grows and then
	/// shrinks.
	/// </summary>
	private int _factorScale = 5;
	
	private bool _anim;
	private bool _wait;
	private float _elapsed;
	
	/// <summary>
	/// Update frames left before PlayerCard is restored to _cardToRecup.
	/// </summary>
	private int _recoverPlayerCard = 2;
	
	private float _timeToLoad;
	private bool _specialWon;
	
	private sPlayerCard _cardToRecup;
	
	private bool _popupOK = false;
	
	private static EvolutionPanel _instance;
	
	public static EvolutionPanel Instance
	{
		get{return _instance; }
		set{_instance = value; }
	}

	/// <summary>
	/// In fusion the two bubbles are pushed apart vertically, and the second bar takes the first
	/// bar's sprite. Both bubbles start shifted left and travel right in Update.
	/// </summary>
	public void launchAnim(bool specialWon)
	{
		_anim = true;
		_bulle1.renderer.enabled = true;
		_specialWon = specialWon;
		if (_fusion)
		{
			_bulle1.position -= adaptPosition(0,125,0);
			_bulle2.renderer.enabled = true;
			_bulle2.position += adaptPosition(0,125,0);
			transform.FindChild("EvolutionBar2").GetComponent<tk2dSprite>().spriteId = transform.FindChild("EvolutionBar").GetComponent<tk2dSprite>().spriteId;
			_bulle2.position -= adaptPosition(200,0,0);
		}
		_bulle1.position -= adaptPosition(200,0,0);
	}

	// Use this for initialization
    protected override void Start () {
		_bulle1 = transform.FindChild("EvolutionBar").FindChild("BulleEvolution");
		_bulle1.renderer.enabled = false;
		_bulle2 = transform.FindChild("EvolutionBar2").FindChild("BulleEvolution");
		_bulle2.renderer.enabled = false;
		_instance = this;
		// _fusion must be set before setMoneyCost, which picks its per-level rate from it.
		if (RunTimeData.PlayerCard.Card.id_mergeable != 0)
			_fusion = true;
		setCardData(transform.FindChild("CardFinal"), RunTimeData.CardData[RunTimeData.PlayerCard.Card.id_result]);	
		setCardData(transform.FindChild("CardBase"), RunTimeData.PlayerCard.Card);
		// setMoneyCost must run before displayFusion and initButton, which use _cost.
		setMoneyCost(RunTimeData.PlayerCard, RunTimeData.CardData[RunTimeData.PlayerCard.Card.id_result]);
		if (RunTimeData.PlayerCard.Card.id_mergeable > 0)
			displayFusion(RunTimeData.PlayerCard.Card);
		else
		{
			GameObject.Find("EvolutionBar2").SetActive(false);
			GameObject.Find("CardFusion").SetActive(false);
			GameObject.Find("EvolutionButton").GetComponent<LaunchEvolutionButton>().initButton(RunTimeData.PlayerCard, false, _cost);
		}
		// PlayerCard temporarily becomes the result card at its minimum level with 0 XP, flagged
		// by NewPlayerCardSelect.
		sPlayerCard nextCard = new sPlayerCard();
		_cardToRecup = RunTimeData.PlayerCard;
		nextCard.Card = RunTimeData.CardData[RunTimeData.PlayerCard.Card.id_result];
		nextCard.XP = 0;
		nextCard.Level = nextCard.Card.level_min;
		RunTimeData.PlayerCard = nextCard;
		RunTimeData.NewPlayerCardSelect = true;
    }

    // Update is called once per frame
    protected override void Update()
    {
		// Counts 2, then 1, and restores the original card on the second Update.
		if (_recoverPlayerCard > 0)
		{
			_recoverPlayerCard--;
			if (_recoverPlayerCard == 0)
				RunTimeData.PlayerCard = _cardToRecup;
		}
		if (!_anim)
			return;
		if (_wait)
		{
			animWait();
		}
		if (_fusion)
			animFusion();
		else
			animEvolution();
    }
	
	private void animFusion()
	{
		animEvolution();
		_bulle2.position += adaptPosition(Time.deltaTime * 500, 0,0);
		_bulle2.localScale += adaptPosition(Time.deltaTime * _factorScale,0,0);
	}
	
	private void animEvolution()
	{
		_elapsed += Time.deltaTime;
		_bulle1.position += adaptPosition(Time.deltaTime * 500, 0,0);
		_bulle1.localScale += adaptPosition(Time.deltaTime * _factorScale,0,0);
		// The scale direction flips every 0.5 s. After one grow and one shrink, about 1 s, the
		// bubbles are hidden and _wait runs animWait on the following frames.
		if (_elapsed > 0.5f)
		{
		if (_factorScale < 0)
		{
			_bulle1.renderer.enabled = false;
			_bulle2.renderer.enabled = false;
			_wait = true;
			
		}
        _factorScale *= -1;
		_elapsed = 0;
		}
	}
	
	private void animFinal()
	{
		
	}
	
	private void animWait()
	{
		// Runs on the first waiting frame only. It spawns particles in front of the final card,
		// and on a special win swaps that card for the base card's id_result_special, since
		// PlayerCard has been restored by then.
		if (_timeToLoad == 0)
		{
			GameObject go = GameObject.Find("CardFinal");
			sPlayerCard evolutedCard = new sPlayerCard();
			Vector3 v = go.transform.position;
			Instantiate(_finishParticle, new Vector3(v.x, v.y, v.z - 1), Quaternion.identity);
			if (_specialWon)
			{
				evolutedCard.Card = RunTimeData.CardData[RunTimeData.PlayerCard.Card.id_result_special];
				go.GetComponent<CardButton>().setData(evolutedCard);
			}
		}
		// After 0.5 s PlayerCard becomes the shown final card at level 0 and a single gain popup
		// appears; at 3 s the cards menu loads.
		if (!_popupOK && _timeToLoad > 0.5f)
		{
			GameObject go = GameObject.Find("CardFinal");
			sPlayerCard playerCard = new sPlayerCard();
			playerCard.Card = go.GetComponent<CardButton>().Card;
			playerCard.Level = 0;
            RunTimeData.PlayerCard = playerCard;
			GameObject popup = Instantiate(Resources.Load("Prefab/Popup/GainPopup")) as GameObject;
			tk2dTextMesh tk = popup.transform.FindChild("Label").GetComponent<tk2dTextMesh>();
			tk.text = "A shogimon has been added\nto your collection:\n" + go.GetComponent<CardButton>().Card.name;
			tk.Commit();
			_popupOK = true;
			AchievementManager.getNewCard();
		}
		_timeToLoad += Time.deltaTime;
		if (_timeToLoad > 3)
			RunTimeData.LoadLevel("CardsMenu");
	}
	
	/// <summary>
	/// Fills a card display's image, attack, defense, element and upper-case name from data, and
	/// hands data to its CardButton.
	/// </summary>
	private void setCardData(Transform card, sCardData data)
	{
		card.FindChild("MonsterImg").GetComponent<tk2dSprite>().spriteId = card.FindChild("MonsterImg").GetComponent<tk2dSprite>().GetSpriteIdByName(data.name);
		card.FindChild("AttackValue").GetComponent<tk2dTextMesh>().text = data.attack.ToString();
		card.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().text = data.defense.ToString();
		card.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().text = data.elem.ToString();
		card.FindChild("AttackValue").GetComponent<tk2dTextMesh>().Commit();
		card.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().Commit();
		card.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().Commit();
		card.FindChild("MonsterImg").GetComponent<DirectionDisplay>().selectDisplay(data);
		card.FindChild("Name").GetComponent<tk2dTextMesh>().text = data.name.ToUpper();
		card.FindChild("Name").GetComponent<tk2dTextMesh>().Commit();
		card.GetComponent<CardButton>().setData(data);
	}
	
	private void displayFusion(sCardData card)
	{
		Transform evoBar = transform.FindChild("EvolutionBar");
		Transform evoBar2 = transform.FindChild("EvolutionBar2");
		Entity valueCase = transform.FindChild("ValueFond").GetComponent<Entity>();
		Entity cardBase = transform.FindChild("CardBase").GetComponent<Entity>();
		int partnerCardId = RunTimeData.PlayerCard.Card.id_mergeable;
		int specialPartnerCardId = RunTimeData.PlayerCard.Card.id_mergeable_special;
		bool noDiscount = true;
		valueCase._pos = new Vector2(725, 768);
		valueCase.initPosition();
		setCardData(transform.FindChild("CardFusion"), RunTimeData.CardData[partnerCardId]);
		evoBar.GetComponent<tk2dSprite>().spriteId = evoBar.GetComponent<tk2dSprite>().GetSpriteIdByName("barre_fusion_ok");
		evoBar.GetComponent<Entity>()._pos += new Vector2(75,208);
		evoBar.GetComponent<Entity>().initPosition();
		cardBase._pos += new Vector2(0,300);
		cardBase.initPosition();
		// The discount needs at least 6 cards in total and a copy of the partner or special
		// partner card. It takes a quarter of the result card's val off, e.g. val 1000 and cost
		// 970 give 720. Finding the special partner ends the scan.
		if (thereIsMoreThan5CardInCollection())
		{
			foreach (sPlayerCard playercard in RunTimeData.PlayerCollection)
			{
				if (playercard.Card.id == partnerCardId || (specialPartnerCardId != 0 && playercard.Card.id == specialPartnerCardId))
				{
					evoBar2.GetComponent<tk2dSprite>().spriteId = evoBar2.GetComponent<tk2dSprite>().GetSpriteIdByName("barre_fusion_ok");
					noDiscount = false;
					GameObject.Find("EvolutionButton").GetComponent<LaunchEvolutionButton>().initButton(RunTimeData.PlayerCard, true, _cost - (int)(RunTimeData.CardData[RunTimeData.PlayerCard.Card.id_result].val * 1f/4f));
					tk2dTextMesh tk = transform.FindChild("ValueFond").FindChild("Value").GetComponent<tk2dTextMesh>();
					tk.text = (_cost - (int)(RunTimeData.CardData[RunTimeData.PlayerCard.Card.id_result].val * 1f/4f)).ToString();
					tk.Commit();
					if (playercard.Card.id == specialPartnerCardId)
						break;
				}
			}
			
		}
		if (noDiscount)
			GameObject.Find("EvolutionButton").GetComponent<LaunchEvolutionButton>().initButton(RunTimeData.PlayerCard, true, _cost);
	}
	
	/// <summary>
	/// Sums each entry's Nb and returns true as soon as the total passes 5, that is at 6 or more
	/// cards counting duplicates.
	/// </summary>
	public static bool thereIsMoreThan5CardInCollection()
	{
		int totalNb = 0;
		foreach(sPlayerCard playerCard in RunTimeData.PlayerCollection)
		{
			totalNb += playerCard.Nb;
			if (totalNb > 5)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Starts from the result card's val and subtracts a truncated malus per level above level_min:
	/// 2.5% of val for fusion, 3% otherwise. For example, val 1000 with three extra levels in an
	/// evolution gives a malus of 30 and a cost of 910, or 455 when halved by Demonessence.
	/// </summary>
	private void setMoneyCost(sPlayerCard baseCard, sCardData finalCard)
	{
		int tmpCost = finalCard.val;
		int level = baseCard.Level - baseCard.Card.level_min;
		int malus = (int)(tmpCost * ((_fusion) ? 2.5f/100 : 3f/100));
		tk2dTextMesh tk = transform.FindChild("ValueFond").FindChild("Value").GetComponent<tk2dTextMesh>();
		while (level-- > 0)
		{
			tmpCost -= malus;
		}
		if (RunTimeData.ProductsManager.Demonessence)
			tmpCost /= 2;
		_cost = tmpCost;
		tk.text = tmpCost.ToString();
		tk.Commit();
	}
}
