/*
 * Builds each card screen in code (card views with their text children, page arrows, the left
 * panel, the deck column, the evolution panel and popups registered as resources), then drives the
 * game with taps and mouse drags and checks shown texts, sprite names, scales, money, copy counts
 * and the deck. The scene builders go to GameHost.Open, or into EngineHost.Scenes when one screen
 * loads another. In every builder, the game component goes onto an object only after the children
 * it holds have been made. Tests that check what was saved launch again on the same save folder
 * and read RunTimeData afresh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The card screens: collection (J13), deck building (J14), evolution and fusion (J15), selling (J16).</summary>
public class CardsTests
{
	/// <summary>
	/// Builders place buttons at these points and tests tap the same points, so moving one of these
	/// points moves both the button and the tap. EvolveAt serves the menu's evolution button and
	/// the evolution screen's launch button alike.
	/// </summary>
	static readonly Vector3 SellAt = new Vector3(300, 100, 0), EvolveAt = new Vector3(300, 300, 0), RightAt = new Vector3(1000, 100, 0),
		LeftAt = new Vector3(800, 100, 0), YesAt = new Vector3(900, 500, 0), NoAt = new Vector3(1150, 500, 0);

	/// <summary>
	/// The nine collection slots form a 3 by 3 grid: columns 250 apart from x 800, rows 300 apart
	/// going down from y 1300. For example, Slot(5) is column 5 % 3 = 2 and row 5 / 3 = 1, which
	/// gives (1300, 1000).
	/// </summary>
	static Vector3 Slot(int i) { return new Vector3(800 + i % 3 * 250, 1300 - i / 3 * 300, 0); }
	/// <summary>
	/// Deck cards sit in one column at x 1800, 300 apart going down. DeckSlot(1) is (1800, 1000),
	/// the height of the second grid row.
	/// </summary>
	static Vector3 DeckSlot(int i) { return new Vector3(1800, 1300 - i * 300, 0); }

	/// <summary>
	/// A named text object, optionally under parent, whose tk2dTextMesh Shown reads.
	/// </summary>
	static GameObject Text(string name, GameObject parent = null)
	{
		GameObject g = GameHost.Object(name, Vector3.zero, parent, 1);
		g.AddComponent<tk2dTextMesh>();
		return g;
	}

	static GameObject Sprite(string name, GameObject parent = null)
	{
		GameObject g = GameHost.Object(name, Vector3.zero, parent, 1);
		g.AddComponent<tk2dSprite>();
		return g;
	}

	/// <summary>A card view as the scenes hold it (CardButton, CardDragableBoard, CardDragableScroller).</summary>
	static T Card<T>(string name, Vector3 at, GameObject parent) where T : Button
	{
		// The card gets its sprite and clipped sprite, four stat labels, and an NbCard child with
		// a Value label for the spare-copy count. The button component T is added last and made
		// clickable.
		GameObject c = GameHost.Object(name, at, parent, 200);
		c.AddComponent<tk2dSprite>();
		c.AddComponent<tk2dClippedSpriteSample>();
		GameHost.Picture(c, typeof(tk2dSprite), typeof(tk2dClippedSpriteSample));
		// These names are kept as spelled, Elemvalue included. The tests read AttackValue and
		// NbCard/Value by these paths.
		foreach (string t in "AttackValue DefenseValue Elemvalue Name".Split(' '))
			Text(t, c);
		Text("Value", GameHost.Object("NbCard", at, c, 1));
		T b = c.AddComponent<T>();
		b._clicable = true;
		return b;
	}

	/// <summary>
	/// Builds a popup with YES and NO at the shared tap points, a value label (named by part) and a
	/// Text label, then registers it under Prefab/Popup/name. A test finds the shown copy as name +
	/// "(Clone)".
	/// </summary>
	static void Popup<T>(string name, string part = "Value") where T : Component
	{
		GameObject p = GameHost.Object(name, new Vector3(1024, 600, 0), null, 1);
		GameHost.Button<Button>("YES", YesAt, p);
		GameHost.Button<Button>("NO", NoAt, p);
		Text(part, p);
		Text("Text", p);
		p.AddComponent<T>();
		Resources.Register("Prefab/Popup/" + name, p);
	}

	static void Selector(bool drag)
	{
		GameObject sel = GameHost.Object("Selector", Vector3.zero, null, 1);
		// One page of nine cards. Drag mode gives draggable board cards marked _otherCard for the
		// deck screen; otherwise the cards are plain buttons for the collection menu.
		for (int i = 0; i < 9; i++)
			if (drag)
				Card<CardDragableBoard>("Card" + (i + 1), Slot(i), sel)._otherCard = true;
			else
				Card<CardButton>("Card" + (i + 1), Slot(i), sel);
		GameHost.Button<PageMove>("ToRight", RightAt);
		// ToRight keeps the default PageMove direction; only ToLeft is set to LEFT.
		GameHost.Button<PageMove>("ToLeft", LeftAt)._direction = PageMove.eType.LEFT;
		Text("NumPage");
		// The selector's drag mode is set on the component it adds.
		sel.AddComponent<CardsSelector>()._dragableType = drag;
	}

	static void CardsMenu()
	{
		// The left panel holds the labels and sprites the first test reads by name, along with the
		// evolution button and its Text child.
		GameObject panel = GameHost.Object("LeftPanel", new Vector3(300, 800, 0), null, 1);
		GameHost.Object("ExcluTrigger", Vector3.zero, GameHost.Object("BlueSquare1", Vector3.zero, panel));
		foreach (string t in "NameCard AttackValue DefenseValue ElemValue LevelValue PriceCard TypeCard ValueCard".Split(' '))
			Text(t, panel);
		foreach (string s in "Star Special ElemSymbol".Split(' '))
			Sprite(s, panel);
		Text("Text", GameHost.Button<EvolutionButton>("EvolutionButton", EvolveAt, panel).gameObject);
		panel.AddComponent<LeftPanel>();
		GameHost.Button<SellButton>("SellButton", SellAt);
		// The localScale.x of XP is the fill the XP test reads.
		GameHost.Object("XP", Vector3.zero, null, 100);
		GameHost.Object("Jauge", Vector3.zero, null, 400);
		Sprite("SlotOverlay");
		Selector(false);
		// The sell popup opened by SellButton.
		Popup<SellPopUp>("SellPopUpPrefab");
	}

	static void MyDeck()
	{
		// The deck screen: the collection in drag mode, a CardSelection card, and the five deck
		// cards in a column under Cards, which carries the Scroller.
		Selector(true);
		Card<CardDragableBoard>("CardSelection", Vector3.zero, null);
		GameObject deck = GameHost.Object("Cards", new Vector3(1800, 0, 0), null, 1);
		for (int i = 0; i < 5; i++)
			Card<CardDragableScroller>("DeckCard" + (i + 1), DeckSlot(i), deck);
		deck.AddComponent<Scroller>();
	}

	static void CardsEvolution()
	{
		// Two evolution bars each get a bubble child. Three cards sit in a row at y 1300 (x 600,
		// 1000, 1400). ValueFond/Value is the label the price test reads.
		GameObject panel = GameHost.Object("EvolutionPanel", new Vector3(1024, 800, 0), null, 1);
		foreach (string bar in new[] { "EvolutionBar", "EvolutionBar2" })
		{
			GameObject b = Sprite(bar, panel);
			b.AddComponent<Entity>();
			GameHost.Object("BulleEvolution", Vector3.zero, b);
		}
		string[] cards = { "CardFinal", "CardBase", "CardFusion" };
		for (int i = 0; i < 3; i++)
			Card<CardButton>(cards[i], new Vector3(600 + 400 * i, 1300, 0), panel);
		GameObject value = GameHost.Object("ValueFond", Vector3.zero, panel);
		value.AddComponent<Entity>();
		Text("Value", value);
		Text("Text", GameHost.Button<LaunchEvolutionButton>("EvolutionButton", EvolveAt).gameObject);
		// The finishing particle is only a bare object here.
		panel.AddComponent<EvolutionPanel>()._finishParticle = new GameObject("Particle");
		// The confirm and need-more-coins popups the launch button opens, plus the popup that
		// announces the gained card.
		Popup<ConfirmPopUp>("ConfirmPopUp");
		Popup<NeedMoreCoinPopup>("NeedMoreCoinsPopup");
		GameHost.GainPopup();
	}

	/// <summary>
	/// Reads the shown text of an object, or of a child path such as "EvolutionButton/Text" under
	/// it.
	/// </summary>
	static string Shown(string name, string child = null)
	{
		GameObject g = GameObject.Find(name);
		return (child == null ? g : g.transform.FindChild(child).gameObject).GetComponent<tk2dTextMesh>().ShownText;
	}

	/// <summary>
	/// The deck's card ids in deck order.
	/// </summary>
	static int[] Deck() { return RunTimeData.PlayerDeck.Select(c => c.id).ToArray(); }
	/// <summary>
	/// The number of copies owned of card id, or 0 when the collection has no entry for it.
	/// </summary>
	static int Nb(int id) { sPlayerCard c = RunTimeData.GetPlayerCardFromCardData(id); return c == null ? 0 : c.Nb; }

	/// <summary>
	/// Press, move and release each get their own frame, so the press at from, the move to to and
	/// the drop are seen in separate updates.
	/// </summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		Input.mousePosition = from;
		Input.SetMouseButton(0, true);
		GameHost.Frames(1);
		Input.mousePosition = to;
		GameHost.Frames(1);
		Input.SetMouseButton(0, false);
		GameHost.Frames(1);
	}

	// ---- J13 ----

	[Fact]
	public void CardsMenuSelectsACardAndTheLeftPanelShowsIt()
	{
		GameHost.Launch();
		RunTimeData.PlayerCollection[5].Level = 12; // card 5, level_min 10
		GameHost.Open("CardsMenu", CardsMenu);
		// Opening the menu selects the first collection card, card 0.
		Assert.Equal(0, RunTimeData.PlayerCard.Card.id);
		// The starting collection fits on one page.
		Assert.Equal("1/1", Shown("NumPage"));
		Assert.NotNull(GameObject.Find("SellButton"));
		GameHost.Tap(Slot(5));
		GameHost.Frames(1);
		Assert.Equal(5, RunTimeData.PlayerCard.Card.id);
		// Card 5 at level 12: its labels in the order of the names below, with the evolution
		// button's text last.
		Assert.Equal(new[] { "CARD 5", "7", "7", "2", "12", "300", "evolution", "uncommon", "evolution" },
			new[] { "NameCard", "AttackValue", "DefenseValue", "ElemValue", "LevelValue", "PriceCard", "TypeCard", "ValueCard", "EvolutionButton/Text" }
				.Select(n => Shown("LeftPanel", n)));
		Assert.Equal(new[] { "element_terre", "Exclusive OFF", "symbole_specialoff" },
			new[] { "ElemSymbol", "Star", "Special" }.Select(n => GameObject.Find("LeftPanel").transform.FindChild(n).GetComponent<tk2dSprite>().CurrentSpriteName));
		// With one page, the ToRight arrow is not found.
		Assert.Null(GameObject.Find("ToRight"));
	}

	[Fact]
	public void PagesOfNineWrapAroundBothWays()
	{
		GameHost.Launch();
		// Six added cards make twelve in all, so two pages of nine.
		foreach (int id in new[] { 6, 7, 8, 9, 10, 11 })
			RunTimeData.PlayerCollection.Add(new sPlayerCard { Card = RunTimeData.CardData[id], Level = 40, Nb = 1 });
		GameHost.Open("CardsMenu", CardsMenu);
		GameHost.Tap(RightAt);
		Assert.Equal("2/2", Shown("NumPage"));
		// Page 2 holds 12 - 9 = 3 cards, so Card4 to Card9 are not found.
		Assert.Equal(new[] { true, true, true, false }, new[] { "Card1", "Card2", "Card3", "Card4" }.Select(n => GameObject.Find(n) != null));
		// Card1 on page 2 is card 9 at level 40, which shows 10 over its base attack.
		Assert.Equal(RunTimeData.CardData[9].attack + 10 + "", Shown("Card1", "AttackValue"));
		// Right from the last page wraps to page 1, and left from page 1 wraps to the last.
		GameHost.Tap(RightAt);
		Assert.Equal("1/2", Shown("NumPage"));
		GameHost.Tap(LeftAt);
		Assert.Equal("2/2", Shown("NumPage"));
	}

	[Theory]
	[InlineData(5, 13, 390000, 0.5f)]   // AddXp levels up at 13 * (13 / 2) * 10000 XP
	[InlineData(0, 1, 0, 0f)]           // the threshold is 0 at level 1
	public void XpBarFillsTowardsAddXpsLevelUp(int index, int level, int xp, float fill)
	{
		GameHost.Launch();
		RunTimeData.PlayerCollection[index].Level = level;
		RunTimeData.PlayerCollection[index].XP = xp;
		GameHost.Open("CardsMenu", CardsMenu);
		GameHost.Tap(Slot(index));
		GameHost.Frames(1);
		// Level 13 gives a threshold of 13 * 6 * 10000 = 780000, since 13 / 2 is 6 in integers,
		// and 390000 / 780000 = 0.5. At level 1 the threshold is 0 and the expected fill is 0. The
		// comparison uses 3 decimal places.
		Assert.Equal(fill, GameObject.Find("XP").transform.localScale.x, 3);
	}

	[Fact]
	public void UltimateCardsHaveNoEvolutionAndFiveCardsNoSellButton()
	{
		GameHost.Launch();
		// The collection drops to five entries, and card 0 to one copy, so each card is single and
		// in the deck. Entry 4 becomes card 12, which has no evolution.
		RunTimeData.PlayerCollection.RemoveAt(5);
		RunTimeData.PlayerCollection[0].Nb = 1;
		RunTimeData.PlayerCollection[4].Card = RunTimeData.CardData[12];
		GameHost.Open("CardsMenu", CardsMenu);
		GameHost.Tap(Slot(4));
		GameHost.Frames(1);
		Assert.Equal("", Shown("LeftPanel", "EvolutionButton/Text"));
		Assert.Null(GameObject.Find("SellButton"));
		// Tapping where the evolution button was does not leave the menu.
		GameHost.Tap(EvolveAt);
		GameHost.Frames(3);
		Assert.Equal("CardsMenu", Application.loadedLevelName);
	}

	// ---- J14 ----

	[Fact]
	public void DraggingASpareCardOntoTheDeckSwapsSavesAndCounts()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		GameHost.Open("MyDeck", MyDeck);
		// Card 0 has two copies with one in the deck, so one spare; card 1's only copy is in the
		// deck; card 5 is not in the deck.
		Assert.Equal(new[] { "1", "0", "1" }, new[] { "Card1", "Card2", "Card6" }.Select(n => Shown(n, "NbCard/Value")));
		Drag(Slot(0), DeckSlot(1));   // a second card 0 in place of card 1
		// Card 0's spare takes deck place 1. Card 1 goes back to the collection, so its spare
		// count rises to 1, and card 0's spare count drops to 0 and greys it.
		Assert.Equal(new[] { 0, 0, 2, 3, 4 }, Deck());
		Assert.Equal(new[] { "0", "1" }, new[] { "Card1", "Card2" }.Select(n => Shown(n, "NbCard/Value")));
		Assert.Equal(Color.grey, GameObject.Find("Card1").GetComponent<tk2dSprite>().color);
		// Dragging the other way, from deck place 3 to collection slot 5, puts card 5 in place of
		// card 3.
		Drag(DeckSlot(3), Slot(5));   // card 5 in place of card 3
		Assert.Equal(new[] { 0, 0, 2, 5, 4 }, Deck());
		Assert.Equal(new[] { "0", "1" }, new[] { "Card6", "Card4" }.Select(n => Shown(n, "NbCard/Value")));
		GameHost.Launch(save);
		// Loaded again, the deck holds the same five ids with 4 before 5.
		Assert.Equal(new[] { 0, 0, 2, 4, 5 }, Deck());
	}

	[Theory]
	[InlineData(false, 1, 4)]   // collection card 1: its only copy is in the deck
	[InlineData(false, 0, 0)]   // card 0 onto the deck's card 0
	[InlineData(true, 0, 2)]    // deck card 0 onto card 2, which has no copy left
	public void CardsWithoutASpareCopyAreNotSwapped(bool fromDeck, int from, int to)
	{
		GameHost.Launch();
		GameHost.Open("MyDeck", MyDeck);
		Drag(fromDeck ? DeckSlot(from) : Slot(from), fromDeck ? Slot(to) : DeckSlot(to));
		// In each case the deck and the spare counts stay as at launch.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Deck());
		Assert.Equal(new[] { "1", "0", "0" }, new[] { "Card1", "Card2", "Card3" }.Select(n => Shown(n, "NbCard/Value")));
	}

	// ---- J15 ----

	[Fact]
	public void EvolutionFromTheCardsMenuPaysSwapsTheCardAndReturns()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		RunTimeData.Money = 1000;
		// The menu's evolution button loads CardsEvolution by name, so its builder is stored
		// before the menu opens.
		EngineHost.Scenes["CardsEvolution"] = CardsEvolution;
		GameHost.Open("CardsMenu", CardsMenu);
		GameHost.Tap(EvolveAt);       // card 0 is selected: its result is card 5 (value 300)
		GameHost.Frames(3);
		Assert.Equal("CardsEvolution", Application.loadedLevelName);
		Assert.Equal("300", Shown("ValueFond", "Value"));
		GameHost.Tap(EvolveAt);
		GameHost.Tap(YesAt);
		// The evolution to card 5 costs 300 of 1000.
		Assert.Equal(700u, RunTimeData.Money);
		// The gain popup is checked after 60 frames, and the return to the menu after 90 more.
		GameHost.Frames(60);
		Assert.EndsWith("Card 5", Shown("GainPopup(Clone)", "Label"));
		GameHost.Frames(90);
		Assert.Equal("CardsMenu", Application.loadedLevelName);
		GameHost.Launch(save);
		// One copy of card 0 is spent, and card 5 rises to two. Card 5 takes card 0's deck place,
		// and the reloaded deck lists 1, 2, 3, 4, 5.
		Assert.Equal(new[] { 1, 1, 1, 1, 2 }, new[] { 0, 1, 2, 3, 5 }.Select(Nb));
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Deck());
		Assert.Equal(700u, RunTimeData.Money);
	}

	/// <summary>
	/// Selects the card, opens the evolution screen and taps launch. The seed is set just before
	/// YES, so the roll for the special result repeats from run to run.
	/// </summary>
	static void Evolve(int id, int seed = 1)
	{
		RunTimeData.PlayerCard = RunTimeData.GetPlayerCardFromCardData(id);
		GameHost.Open("CardsEvolution", CardsEvolution);
		GameHost.Tap(EvolveAt);
		UnityEngine.Random.seed = seed;
		GameHost.Tap(YesAt);
	}

	[Theory]
	[InlineData(5, 12, false, false, 752, 7, 0)]    // 800 less 3 % for each of 2 levels
	[InlineData(4, 1, false, false, 600, 8, 0)]     // fusion with card 5: 800 less a quarter, card 5 spent
	[InlineData(4, 1, true, false, 800, 8, 1)]      // five cards: no partner discount, card 5 kept
	[InlineData(0, 1, false, true, 150, 5, 2)]      // demon essence halves 300
	public void EvolutionAndFusionCostsAndCards(int id, int level, bool fiveCards, bool demon, int cost, int result, int card5)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		if (demon)
			GameHost.Buy(ProductsManager.DemonStr);
		if (fiveCards)
		{
			// Without card 3, with card 0 at one copy and card 5 in deck place 3, the five owned
			// cards are single and all in the deck.
			RunTimeData.PlayerCollection.RemoveAll(c => c.Card.id == 3);
			RunTimeData.PlayerCollection[0].Nb = 1;
			RunTimeData.PlayerDeck[3] = RunTimeData.CardData[5];
		}
		RunTimeData.GetPlayerCardFromCardData(id).Level = level;
		RunTimeData.Money = 1000;
		Evolve(id, 7);
		Assert.Equal(1000u - (uint)cost, RunTimeData.Money);
		GameHost.Launch(save);
		// Card 5 is spent when it evolves itself (row 1) or is the fusion partner (row 2). It is
		// kept in the five-card row, and doubled when it is the result of card 0.
		Assert.Equal(card5, Nb(5));
		Assert.Equal(result == 5 ? 2 : 1, Nb(result));
		// Card 0 keeps one of its two copies; the other cards are used up.
		Assert.Equal(id == 0 ? 1 : 0, Nb(id));
		Assert.Equal(id != 5, Deck().Contains(result));   // the result takes the spent card's deck place
		Assert.Equal(5, Deck().Length);
	}

	[Theory]
	[InlineData(2, 3, 9, 1)]     // a special card always wins its special result
	[InlineData(0, 1, 5, 2)]     // no special result
	[InlineData(4, 14, 10, 1)]   // a normal card wins it when the roll 0..100 is under 25.01 (4)
	[InlineData(4, 3, 8, 2)]     // (29)
	public void TheSpecialResultIsTheCardShownAndAdded(int id, int seed, int result, int nb)
	{
		GameHost.Launch();
		// With cards 7 and 8 already owned, a normal result brings its count to 2, while a special
		// result is newly added with 1.
		foreach (int owned in new[] { 7, 8 })   // the normal results are owned already
			RunTimeData.PlayerCollection.Add(new sPlayerCard { Card = RunTimeData.CardData[owned], Level = 20, Nb = 1 });
		RunTimeData.Money = 1000;
		Evolve(id, seed);
		GameHost.Frames(60);
		// The gain popup names the card actually added.
		Assert.EndsWith(RunTimeData.CardData[result].name, Shown("GainPopup(Clone)", "Label"));
		Assert.Equal(nb, Nb(result));
	}

	[Fact]
	public void TooFewCoinsAsksForMoreAndNoClosesThePopups()
	{
		GameHost.Launch();
		// One coin short of card 0's price of 300.
		RunTimeData.Money = 299;
		RunTimeData.PlayerCard = RunTimeData.PlayerCollection[0];
		GameHost.Open("CardsEvolution", CardsEvolution);
		GameHost.Tap(EvolveAt);
		GameHost.Frames(1);
		// The need-more-coins popup is open, and the confirm popup never appears.
		Assert.True(RunTimeData.InPopup);
		Assert.Null(GameObject.Find("ConfirmPopUp(Clone)"));
		GameHost.Tap(NoAt);
		Assert.Null(GameObject.Find("NeedMoreCoinsPopup(Clone)"));
		// With exactly 300 the confirm popup opens, and NO closes it without paying or spending
		// card 0.
		RunTimeData.Money = 300;
		GameHost.Tap(EvolveAt);
		GameHost.Tap(NoAt);
		Assert.False(RunTimeData.InPopup);
		Assert.Equal(300u, RunTimeData.Money);
		Assert.Equal(2, Nb(0));
	}

	// ---- J16 ----

	[Fact]
	public void SellingTheDecksOnlyCopyPaysAQuarterAndSavesTheReplacedDeck()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		GameHost.Open("CardsMenu", CardsMenu);
		// Card 1 has one copy, and it is in the deck.
		GameHost.Tap(Slot(1));          // card 1: one copy, in the deck
		GameHost.Tap(SellAt);
		GameHost.Frames(1);
		Assert.Equal("are you sure you want to sell\ncard 1 for", Shown("SellPopUpPrefab(Clone)", "Text"));
		Assert.Equal("25", Shown("SellPopUpPrefab(Clone)", "Value"));
		GameHost.Tap(YesAt);
		Assert.Null(GameObject.Find("SellButton"));
		// Card 1 is gone, so slot 2 of the page now shows card 2, whose attack is 4.
		Assert.Equal("4", Shown("Card2", "AttackValue"));   // the page now shows card 2 there
		GameHost.Launch(save);
		Assert.Equal(25u, RunTimeData.Money);
		Assert.Equal(0, Nb(1));
		// Card 0's spare copy takes card 1's deck place.
		Assert.Equal(new[] { 0, 0, 2, 3, 4 }, Deck());
	}

	[Theory]
	[InlineData(0, true, 25u, 1)]    // one of two copies: the deck keeps card 0
	[InlineData(5, true, 75u, 0)]    // not in the deck
	[InlineData(0, false, 0u, 2)]    // NO
	public void SaleRules(int index, bool yes, uint money, int left)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		// The card id is read before the sale, because selling can remove the entry.
		int id = RunTimeData.PlayerCollection[index].Card.id;
		GameHost.Open("CardsMenu", CardsMenu);
		GameHost.Tap(Slot(index));
		GameHost.Tap(SellAt);
		GameHost.Tap(yes ? YesAt : NoAt);
		// Whether the answer is YES or NO, no popup is left open.
		Assert.False(RunTimeData.InPopup);
		GameHost.Launch(save);
		Assert.Equal(money, RunTimeData.Money);
		Assert.Equal(left, Nb(id));
		// In none of these sales does the deck change.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Deck());
	}
}
