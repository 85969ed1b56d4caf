/*
 * Pages the player's collection nine cards at a time into children Card1 to Card9, either as
 * CardDragableBoard cards or as CardButtons. In drag mode it also manages the shared
 * "CardSelection" object. In the market scene it fills the nine slots with buyable cards instead,
 * regenerating and saving them when none exist or the date manager asks for a reset. Start exposes
 * the selector through the static Instance so PageMove arrows can turn pages. In CardsMenu and
 * MarketMenu the first card is selected on the first Update so the detail panel fills in.
 */
using System;
using UnityEngine;
using System.Linq;


/// <summary>
/// used for cardSelection
/// </summary>

public class CardsSelector : Entity
{
    private GameObject[] _cardList;
    private GameObject[] _fleches;
    private GameObject _numPage;
    /// <summary>
    /// When true the list has ten entries and slots are CardDragableBoard; otherwise it has nine
    /// CardButtons.
    /// </summary>
    public  bool _dragableType;
    private int _nbPages;
    private int _currentPage;
    /// <summary>
    /// Cleared in Start for any scene other than CardsMenu and MarketMenu, so the automatic first
    /// selection happens only there.
    /// </summary>
    private bool _needInit = true;
    private static CardsSelector _instance;

    public static CardsSelector Instance
    {
        get { return (_instance); }
    }

    /// <summary>
    /// Launch move with an direction type
    /// </summary>
    /// <param name="direction"></param>
    public void nextPage(PageMove.eType direction)
    {
        // Steps one page and wraps: left from page 1 reaches 0 and jumps to the last page, right
        // past the last returns to 1. Example: with 3 pages, right from page 3 gives page 1.
        if ((_currentPage += direction == PageMove.eType.RIGHT ? 1 : -1) == 0)
        {
            _currentPage = _nbPages;
        }
        if (_currentPage > _nbPages)
        {
            _currentPage = 1;
        }
        loadCardPage();
    }

    /// <summary>
    /// Initialize the Cards
    /// </summary>
    protected override void Start()
    {
        _cardList = new GameObject[_dragableType == true ? 10 : 9];
        _cardList[0] = transform.FindChild("Card1").gameObject;
        _cardList[1] = transform.FindChild("Card2").gameObject;
        _cardList[2] = transform.FindChild("Card3").gameObject;
        _cardList[3] = transform.FindChild("Card4").gameObject;
        _cardList[4] = transform.FindChild("Card5").gameObject;
        _cardList[5] = transform.FindChild("Card6").gameObject;
        _cardList[6] = transform.FindChild("Card7").gameObject;
        _cardList[7] = transform.FindChild("Card8").gameObject;
        _cardList[8] = transform.FindChild("Card9").gameObject;
        if (_dragableType == true)
        {
            _cardList[9] = GameObject.Find("CardSelection");
            // The drag copy starts parked off screen until a board card loads it.
            _cardList[9].transform.position = new Vector3(-1000f,-1000f,_cardList[9].transform.position.z);
        }
        // The arrows and page label are looked up only outside the market, which shows one fixed
        // set of nine cards without paging.
        if (!Application.loadedLevelName.Equals("MarketMenu"))
        {
            _fleches = new GameObject[2];
            _fleches[0] = GameObject.Find("ToRight");
            _fleches[1] = GameObject.Find("ToLeft");
            _numPage = GameObject.Find("NumPage");
            initSelector();
        }
        else
        {
            initMarketMenu();
        }
        // Instance returns this selector only once Start reaches this point.
        _instance = this;
        if (Application.loadedLevelName.Equals("CardsMenu") || Application.loadedLevelName.Equals("MarketMenu"))
        {
            GameObject.Find("SlotOverlay").GetComponent<tk2dSprite>().color = Color.yellow;
            GameObject.Find("SlotOverlay").renderer.enabled = false;
        }
        else
            _needInit = false;
    }

    protected override void Update()
    {
        if (_needInit)
        {
            _needInit = false;
            // Runs CardButton.ActivateButton on the first slot, which places the overlay and
            // raises NewPlayerCardSelect for LeftPanel.
            _cardList[0].GetComponent<CardButton>().activateButtonFromOutside();
        }
    }

    //<summary>
    //<para>
    //Initialize the Market Menu !
    //</para>
    //</summary>
    private void initMarketMenu()
    {
        if (RunTimeData.CardBuyable == null || RunTimeData.dateManager.isCardResetNeeded())
        {
            generateCard();
        }
        for (int i = 0; i < 9; ++i)
        {
            loadCardForMarket(i, RunTimeData.CardBuyable[i]);
        }
    }

    private void loadCardForMarket(int i, int idCard)
    {
        // Market cards are new player cards at their minimum level with zero XP, so no level bonus
        // applies.
        sPlayerCard newCard = new sPlayerCard();
        newCard.Card = RunTimeData.CardData[idCard];
        newCard.Level = newCard.Card.level_min;
        newCard.XP = 0;
        _cardList[i].GetComponent<CardButton>().setData(newCard);
    }

    private void generateCard()
    {
        // Slots 0 and 1 are common, 2 to 4 uncommon, 5 and 6 rare, 7 legendary and 8 Azadar; the
        // list is saved once filled.
        RunTimeData.CardBuyable = new int[9];
		RunTimeData.dateManager.majCard ();
        for (int i = 0; i < 9; ++i)
        {
            if (i < 2)
                RunTimeData.CardBuyable[i] = CardManager.Instance.getRandomCommon();
            else if (i < 5)
                RunTimeData.CardBuyable[i] = CardManager.Instance.getRandomUncommon();
            else if (i < 7)
                RunTimeData.CardBuyable[i] = CardManager.Instance.getRandomRare();
            else if (i == 7)
                RunTimeData.CardBuyable[i] = CardManager.Instance.getRandomLegend();
            else
                RunTimeData.CardBuyable[i] = CardManager.Instance.getRandomAzadar();
        }
        SaveManager.SaveCardBuyable();
    }

    /// <summary>
    /// Initialize the selector
    /// </summary>
    /// <param name="current"> if we want to initialize with the old page or not</param>
    public void initSelector(bool current = false)
    {
        int count = RunTimeData.PlayerCollection.Count;

        if (!current)
        {
            // When CardsMenu was set as the next scene, as EvolutionButton does, the stored page
            // is restored and NextScene is cleared so this happens once.
            if (RunTimeData.NextScene != null && RunTimeData.NextScene.Equals("CardsMenu"))
            {
                _currentPage = RunTimeData.PageCard;
                RunTimeData.NextScene = null;
            }
            else
                _currentPage = 1;
        }

        // update nbPages
        _nbPages = count/9;
        // Rounds up: 19 cards give 2, then 3 pages. An empty collection gives 0 pages, and the
        // clamp below also sets the current page to 0.
        if (_nbPages * 9 != count)
        {
            _nbPages++;
        }
        // Keeps the current page in range if the collection shrank since the page was stored.
        if (_nbPages < _currentPage)
        {
            _currentPage = _nbPages;
        }
        // With fewer than two pages both arrows are hidden.
        if (_nbPages < 2)
        {
            _fleches[0].SetActive(false);
            _fleches[1].SetActive(false);
        }
        loadCardPage();
    }

    /// <summary>
    /// load default card
    /// </summary>
    public void loadCardPage()
    {
        // First collection index of the page: page 2 starts at 9. Slots past the end of the
        // collection are deactivated.
        int min = (_currentPage - 1)*9; 
        RunTimeData.PageCard = _currentPage;
        for (int i = 0; i < 9; ++i)
        {
            if ((min) + i < RunTimeData.PlayerCollection.Count)
                loadCard(i, min);
            else
                _cardList[i].SetActive(false);
        }
        _numPage.GetComponent<tk2dTextMesh>().text = _currentPage.ToString() + "/" + _nbPages.ToString();
        _numPage.GetComponent<tk2dTextMesh>().Commit();
        // The selection overlay is hidden whenever a page loads.
        if (Application.loadedLevelName.Equals("CardsMenu") || Application.loadedLevelName.Equals("MarketMenu"))
            GameObject.Find("SlotOverlay").renderer.enabled = false;
    }

    /// <summary>
    /// Load information on the card
    /// </summary>
    /// <param name="i"> index of the card</param>
    /// <param name="index"> index of the step (if we are on first page it will be 0, if we are on second page, it will be 9 ...)</param>
    public void loadCard(int i, int index)
    {
        // In drag mode CardDragableBoard.setData also recounts the copies already in the deck.
        _cardList[i].SetActive(true);
        if (_dragableType)
            _cardList[i].GetComponent<CardDragableBoard>().setData(RunTimeData.PlayerCollection[index + i]);
        else
            _cardList[i].GetComponent<CardButton>().setData(RunTimeData.PlayerCollection[index + i]);
        _cardList[i].GetComponent<tk2dSprite>().spriteId = _cardList[i].GetComponent<tk2dSprite>().GetSpriteIdByName(RunTimeData.PlayerCollection[index + i].Card.special == true ? "template_base_blanc": "Fond Card");
    }

    /// <summary>
    /// set actif the card selection to make drag and drop
    /// </summary>
    /// <param name="val"></param>
    public void SetActiveCardSelection(bool val)
    {
        // Only drag mode has the tenth object; hiding it also moves it to (-500, -500) before
        // deactivating.
        if (_dragableType == true)
        {
            if (val == false)
                _cardList[9].transform.position = new Vector3(-500f, -500f, _cardList[9].transform.position.z);
            _cardList[9].SetActive(val);
        }
    }
}
