/*
 * Exercises the screens that spend coins: booster packs, the hourly card market, the wheel and
 * mascot purchases. Each test builds its scene's objects in code through small helpers, registers
 * the popup and card prefabs those screens instantiate, sets RunTimeData, and drives taps and
 * frames through GameHost. Confirmation popups all share the fixed YES and NO positions, so one
 * pair of tap points answers any of them. Persistence is checked by relaunching on the same save
 * folder. Wheel results are forced by sending the arrow a trigger named after the wanted segment
 * rather than by letting physics decide.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boosters (J17), the hourly market (J18), the wheel (J22) and the mascots (J23).</summary>
public class ShopTests
{
	/// <summary>
	/// Yes and No are where Popup places every popup's YES and NO buttons. Booster is both the
	/// BoosterButton's position and the BoosterCardPrefab's.
	/// </summary>
	static readonly Vector3 Yes = new Vector3(300, 1500, 0), No = new Vector3(600, 1500, 0), Booster = new Vector3(1024, 700, 0);

	static GameObject O(string name, GameObject parent = null, float x = 0, float y = 0, float size = 100)
	{
		return GameHost.Object(name, new Vector3(x, y, 0), parent, size);
	}

	/// <summary>
	/// The names are space-separated; each child is made at the parent's origin with size 0 and
	/// gets one component of type T.
	/// </summary>
	static void Kids<T>(GameObject parent, string names) where T : Component
	{
		foreach (string n in names.Split(' '))
			O(n, parent, 0, 0, 0).AddComponent<T>();
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static bool Has(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// With a null child the label is read from the named object itself; otherwise it is read from
	/// the child found by that name.
	/// </summary>
	static string Shown(string name, string child = null)
	{
		Transform t = Find(name).transform;
		return (child == null ? t : t.Find(child)).GetComponent<tk2dTextMesh>().ShownText;
	}
	/// <summary>
	/// Sums Nb over the whole collection, so duplicates of a card count every copy.
	/// </summary>
	static int Owned() { return RunTimeData.PlayerCollection.Sum(c => c.Nb); }
	/// <summary>
	/// Both Tap overloads advance one frame after the tap, so any popup spawned by it exists before
	/// the next Find.
	/// </summary>
	static void Tap(GameObject go) { GameHost.Tap(go); GameHost.Frames(1); }
	static void Tap(Vector3 point) { GameHost.Tap(point); GameHost.Frames(1); }

	static GameObject Card(string name, GameObject parent, float x, float y)
	{
		GameObject go = O(name, parent, x, y);
		go.AddComponent<tk2dSprite>();
		GameHost.Picture(go, typeof(tk2dSprite));
		Kids<tk2dTextMesh>(go, "AttackValue DefenseValue Elemvalue");
		Kids<tk2dTextMesh>(O("NbCard", go, 0, 0, 0), "Value");
		go.AddComponent<CardButton>()._clicable = true;
		return go;
	}

	/// <summary>
	/// Each popup gets YES, NO and a Value label as children before its component is added, and is
	/// registered under "Prefab/Popup/" plus its name; instances appear as name + "(Clone)".
	/// </summary>
	static void Popup<T>(string name) where T : Component
	{
		GameObject go = O(name, null, 0, 0, 0);
		O("YES", go, Yes.x, Yes.y, 50).AddComponent<Button>();
		O("NO", go, No.x, No.y, 50).AddComponent<Button>();
		Kids<tk2dTextMesh>(go, "Value");
		go.AddComponent<T>();
		Resources.Register("Prefab/Popup/" + name, go);
	}

	/// <summary>The prefabs the four jobs instantiate.</summary>
	static void Prefabs()
	{
		Popup<ConfirmPopUp>("ConfirmPopUp");
		Popup<NeedMoreCoinPopup>("NeedMoreCoinsPopup");
		GameHost.GainPopup();
		// In the booster card prefab, the Card child carries the clickable BoosterCard. CardName
		// and the other labels sit beside it, and the tests read CardName from the instance named
		// after its slot.
		GameObject booster = O("BoosterCardPrefab", null, 1024, 700, 0);
		GameObject card = O("Card", booster);
		card.AddComponent<tk2dSprite>();
		GameHost.Picture(card, typeof(tk2dSprite));
		card.AddComponent<BoosterCard>()._clicable = true;
		O("ReturnAnim", booster, 0, 0, 0).AddComponent<tk2dAnimatedSprite>();
		O("Reveal", booster, 0, 0, 0);
		Kids<tk2dTextMesh>(booster, "CardName LvlVal AttVal AttVal2 ElemVal DefVal ElemVal2 DefVal2 TypeText RareText Value");
		Kids<tk2dSprite>(booster, "ElemSymbol");
		Resources.Register("Prefab/BoosterCardPrefab", booster);
	}

	static void Market(BoosterButton.eType type)
	{
		new GameObject("LockBooster").AddComponent<LockBooster>();
		BoosterButton button = GameHost.Button<BoosterButton>("Booster", Booster);
		button._type = type;
		button._boosterPanel = new GameObject("BoosterPanel").transform;
		// Loading BoosterOpened runs this builder, whose BoosterCreation is expected to lay out
		// the five cards named "0" to "4".
		EngineHost.Scenes["BoosterOpened"] = () => new GameObject("BoosterCreation").AddComponent<BoosterCreation>();
	}

	static void MarketMenu()
	{
		GameObject selector = O("CardsSelector", null, 0, 0, 0);
		// Nine cards named Card1 to Card9, 150 apart; Card3 is the one showing offer[2] in the
		// sell test.
		for (int i = 0; i < 9; i++)
			Card("Card" + (i + 1), selector, 200 + i * 150, 400);
		selector.AddComponent<CardsSelector>();
		O("SlotOverlay").AddComponent<tk2dSprite>();
		GameObject left = O("LeftPanel", null, 0, 1000, 0);
		Kids<tk2dTextMesh>(left, "NameCard AttackValue DefenseValue ElemValue LevelValue PriceCard TypeCard ValueCard");
		Kids<tk2dSprite>(left, "Star Special ElemSymbol");
		O("ExcluTrigger", O("BlueSquare1", left));
		left.AddComponent<LeftPanel>();
		O("XP");
		O("Jauge");
		GameHost.Button<BuyCardButton>("BuyCardButton", new Vector3(1024, 200, 0));
		// The market timer writes its countdown into the "Timer" label, which the hourly test
		// reads.
		new GameObject("MarketTimer").AddComponent<MarketTimer>().TimerLabel = O("Timer", null, 0, 0, 0).AddComponent<tk2dTextMesh>();
	}

	static void Wheel()
	{
		GameObject wheel = O("Wheel", null, 1024, 768, 600);
		WheelSpin spin = wheel.AddComponent<WheelSpin>();
		spin.CoinNb = O("CoinNb", null, 0, 0, 0).AddComponent<tk2dTextMesh>();
		spin.HomeSymbol = O("HomeSymbol", null, 0, 0, 0).AddComponent<tk2dSprite>();
		spin.HomeButton = GameHost.Button<ShogiWheelBackButton>("Home", new Vector3(100, 1400, 0));
		GameObject arrow = O("WheelArrow", null, 0, 0, 50);
		arrow.transform.localScale = new Vector3(2, 2, 1);
		arrow.AddComponent<WheelArrow>();
		arrow.AddComponent<PlaceArrow>().Wheel = wheel.AddComponent<tk2dSprite>();
		TokenLogic tokens = new GameObject("Tokens").AddComponent<TokenLogic>();
		// Three token objects on the TokenLogic.
		tokens.Tokens = new[] { new GameObject("T1"), new GameObject("T2"), new GameObject("T3") };
		GameObject sb = O("SpinButton", null, 700, 200);
		sb.AddComponent<tk2dSprite>();
		SpinButton button = sb.AddComponent<SpinButton>();
		button.Wheel = spin;
		button.Token = tokens;
		GameObject fb = O("FreeTurnButton", null, 1300, 200);
		fb.AddComponent<tk2dSprite>();
		FreeTurnButton free = fb.AddComponent<FreeTurnButton>();
		free.Wheel = spin;
		free.Label = O("FreeLabel", null, 0, 0, 0).AddComponent<tk2dTextMesh>();
	}

	/// <summary>Taps a spin button; the arrow meets the segment's trigger as the physics engine would tell it; the wheel stops.</summary>
	static void Spin(string segment, GameObject button)
	{
		Tap(button);
		// The collider's object is named after the segment plus "_trigger" and put on layer 8. It
		// is sent to WheelArrow as OnTriggerEnter, as if the physics engine had reported the
		// contact.
		Find("WheelArrow").SendMessage("OnTriggerEnter", new GameObject(segment + "_trigger") { layer = 8 }.AddComponent<Collider>());
		// Half-second frames run until the static WheelSpin.Spinning clears, so the payout has
		// been made when Spin returns.
		while (WheelSpin.Spinning)
			GameHost.Frames(1, 0.5f);
	}

	static void Profile()
	{
		GameObject halo = O("Allaux", null, 0, 0, 0);
		halo.AddComponent<Allaux>();
		for (int id = 0; id < 8; id++)
		{
			// Eight mascots with ids 0 to 7, 200 apart. Each mascot's Fond, Price and Coin
			// children are handed to its SelectMascotte together with the shared halo.
			SelectMascotte m = GameHost.Button<SelectMascotte>("Mascotte" + id, new Vector3(200 + id * 200, 600, 0));
			GameObject go = m.gameObject;
			m._mascotteID = id;
			m._allaux = halo;
			m._fond = O("Fond", go, 0, 0, 0);
			m._price = O("Price", go, 0, 0, 0);
			m._coin = O("Coin", go, 0, 0, 0);
		}
	}

	/// <summary>
	/// Each row sets Money to exactly the tier's price, so a purchase must end at 0. The rarities
	/// string lists the five cards' rareness with "x" for exclusive; GOLD, for example, must draw
	/// "1 1 2 2 2x".
	/// </summary>
	[Theory]
	[InlineData(BoosterButton.eType.BRONZE, 3500u, "0 0 1 1 0x")]
	[InlineData(BoosterButton.eType.SILVER, 12000u, "0 1 1 1 1x")]
	[InlineData(BoosterButton.eType.GOLD, 35000u, "1 1 2 2 2x")]
	[InlineData(BoosterButton.eType.PLATINE, 125000u, "2 2x 3 3 3x")]
	[InlineData(BoosterButton.eType.AZADAR, 220000u, "3 3x 4 4 4x")]
	public void ABoosterPressPaysItsPriceAndOpensFiveCardsOfItsTierIntoTheSavedCollection(BoosterButton.eType type, uint price, string rarities)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		RunTimeData.Money = price;
		int owned = Owned();
		GameHost.Open("Market", () => Market(type));
		Tap(Booster);
		Assert.Equal(price.ToString(), Shown("ConfirmPopUp(Clone)", "Value"));
		Tap(Yes);
		GameHost.Frames(2);
		Assert.Equal("BoosterOpened", Application.loadedLevelName);
		Assert.Equal(0u, RunTimeData.Money);
		// The five opened cards are found by their slot names "0" to "4", each with a BoosterCard
		// on its Card child.
		BoosterCard[] cards = Enumerable.Range(0, 5).Select(i => Find(i.ToString()).transform.Find("Card").GetComponent<BoosterCard>()).ToArray();
		Assert.Equal(rarities, string.Join(" ", cards.Select(c => c.Card.rareness + (c.Card.exclusive ? "x" : ""))));
		// A card's name label stays empty until the card is tapped; after the tap it shows that
		// card's name.
		Assert.Null(Shown("4", "CardName"));
		Tap(cards[4].gameObject);
		Assert.Equal(cards[4].Card.name, Shown("4", "CardName"));
		// The relaunch proves all five cards were saved: the summed Nb grows by exactly 5.
		GameHost.Launch(save);
		Assert.Equal(owned + 5, Owned());
	}

	[Fact]
	public void ABoosterAsksForMoreCoinsWhenShortAndADragOrNoBuysNothing()
	{
		GameHost.Launch();
		Prefabs();
		// 3499 is one coin short of the BRONZE price, so the tap asks for more coins instead of
		// confirming.
		RunTimeData.Money = 3499;
		GameHost.Open("Market", () => Market(BoosterButton.eType.BRONZE));
		Tap(Booster);
		Assert.True(Has("NeedMoreCoinsPopup(Clone)"));
		Tap(No);
		Assert.False(Has("NeedMoreCoinsPopup(Clone)"));
		RunTimeData.Money = 3500;
		// Press on the button, move 20 up and release: this drag must open no ConfirmPopUp even
		// with enough money, while a plain tap afterwards does.
		Input.mousePosition = Booster;
		Input.SetMouseButton(0, true);
		GameHost.Frames(1);
		Input.mousePosition = Booster + new Vector3(0, 20, 0);
		GameHost.Frames(1);
		Input.SetMouseButton(0, false);
		GameHost.Frames(2);
		Assert.False(Has("ConfirmPopUp(Clone)"));
		Tap(Booster);
		Assert.True(Has("ConfirmPopUp(Clone)"));
		Tap(No);
		Assert.False(Has("ConfirmPopUp(Clone)"));
		// NO on the confirmation spends nothing and stays on the Market scene.
		Assert.Equal(3500u, RunTimeData.Money);
		Assert.Equal("Market", Application.loadedLevelName);
	}

	[Fact]
	public void TheMarketSellsTheSelectedCardForItsValueAndShowsItInAGainPopup()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		RunTimeData.Money = 10000;
		GameHost.Open("MarketMenu", MarketMenu);
		int[] offer = RunTimeData.CardBuyable;
		sCardData card = RunTimeData.CardData[offer[2]];
		// A card not yet in the collection counts as 0 copies.
		int owned = RunTimeData.GetPlayerCardFromCardData(card.id)?.Nb ?? 0;
		Tap(Find("Card3"));
		Assert.Equal(card.val.ToString(), Shown("LeftPanel", "PriceCard"));
		Tap(Find("BuyCardButton"));
		Assert.Equal(card.val.ToString(), Shown("ConfirmPopUp(Clone)", "Value"));
		Tap(Yes);
		// The price comes off 10000; a card worth 2500, for example, leaves 7500.
		Assert.Equal(10000u - (uint)card.val, RunTimeData.Money);
		Assert.EndsWith(card.name, Shown("GainPopup(Clone)", "Label"));
		GameHost.Launch(save);
		Assert.Equal(owned + 1, RunTimeData.GetPlayerCardFromCardData(card.id).Nb);
		// Buying does not redraw the offer; the same nine ids come back after the relaunch.
		Assert.Equal(offer, RunTimeData.CardBuyable);
	}

	[Fact]
	public void TheMarketKeepsItsOfferForAnHourThenItsTimerDrawsAndSavesANewOne()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		// An all-zero offer and a reset 10 minutes 0.5 s ago: the offer must be kept, and the
		// timer shows the 50 minutes left, or 49:59 if a second ticks over first.
		RunTimeData.CardBuyable = new int[9];
		RunTimeData.dateManager.LastCardReset = DateTime.Now.AddMinutes(-10).AddSeconds(-0.5).Ticks;
		GameHost.Open("MarketMenu", MarketMenu);
		Assert.Equal(new int[9], RunTimeData.CardBuyable);
		Assert.Contains(Shown("Timer"), new[] { "50:00", "49:59" });
		Tap(Find("BuyCardButton"));
		Assert.True(Has("NeedMoreCoinsPopup(Clone)"));
		// Moving the last reset a full hour back makes the timer draw a new offer within four
		// frames while the level stays MarketMenu. The new rarities come out as "0 0 1 1 1 2 2 3
		// 4".
		RunTimeData.dateManager.LastCardReset = DateTime.Now.AddHours(-1).Ticks;
		GameHost.Frames(4);
		Assert.Equal("MarketMenu", Application.loadedLevelName);
		Assert.Equal("0 0 1 1 1 2 2 3 4", string.Join(" ", RunTimeData.CardBuyable.Select(id => RunTimeData.CardData[id].rareness)));
		int[] offer = RunTimeData.CardBuyable;
		GameHost.Launch(save);
		Assert.Equal(offer, RunTimeData.CardBuyable);
		// After the relaunch the saved offer is back, and no reset is due because the reset time
		// was saved with it.
		Assert.False(RunTimeData.dateManager.isCardResetNeeded());
	}

	[Fact]
	public void TheWheelSpunWithATokenPaysTheSegmentUnderTheArrowAndItsBackButtonReturns()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		EngineHost.Scenes["ShogiWheel"] = Wheel;
		// The main menu's wheel button is clicked by SendMessage, the way NGUI delivers a click.
		new GameObject("WheelButton").AddComponent<NMMShogiWheelButton>().SendMessage("OnClick");
		GameHost.Frames(3);
		Assert.Equal("ShogiWheel", Application.loadedLevelName);
		// The arrow (50 high on screen) stands on the wheel's top edge (600 high, centred at 768).
		Assert.Equal(new Vector3(1024, 1093, 0), Find("WheelArrow").transform.position);
		Spin("500", Find("SpinButton"));
		// The "500" segment costs one token, pays 500 coins and shows both in CoinNb and in the
		// gain popup.
		Assert.Equal(2u, RunTimeData.Token);
		Assert.Equal(500u, RunTimeData.Money);
		Assert.Equal("500", Shown("CoinNb"));
		Assert.Equal("Congratulations!\n You earned 500 coins!", Shown("GainPopup(Clone)", "Label"));
		Tap(Find("Home"));
		GameHost.Frames(2);
		Assert.Equal("NewMainMenu", Application.loadedLevelName);
		GameHost.Launch(save);
		Assert.Equal(2u, RunTimeData.Token);
		Assert.Equal(500u, RunTimeData.Money);
	}

	[Fact]
	public void TheWheelReachedByTheCoinsGiftReturnsToItsSceneOnEscape()
	{
		GameHost.Launch();
		// Reached from the Market's coins gift, the wheel's Escape must return to Market rather
		// than to a fixed menu.
		GameHost.Open("Market", () => GameHost.Button<CoinsButton>("Gift", new Vector3(500, 500, 0)));
		EngineHost.Scenes["ShogiWheel"] = Wheel;
		Tap(Find("Gift"));
		GameHost.Frames(2);
		Assert.Equal("ShogiWheel", Application.loadedLevelName);
		Input.SetKey(KeyCode.Escape, true);
		GameHost.Frames(4);
		Assert.Equal("Market", Application.loadedLevelName);
	}

	/// <summary>
	/// A numeric segment pays that many coins, "jackpot" pays 88642, and "common" and "uncommon"
	/// give a card of rareness 0 and 1. "other" gives nothing; rareness -1 marks the rows with no
	/// card.
	/// </summary>
	[Theory]
	[InlineData("1000", 1000, -1)]
	[InlineData("jackpot", 88642, -1)]
	[InlineData("common", 0, 0)]
	[InlineData("uncommon", 0, 1)]
	[InlineData("other", 0, -1)]
	public void AWheelSegmentPaysTheCoinsItIsNamedOrACardOfItsRarity(string segment, int coins, int rareness)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		int owned = Owned();
		GameHost.Open("ShogiWheel", Wheel);
		Spin(segment, Find("SpinButton"));
		Assert.Equal((uint)coins, RunTimeData.Money);
		if (rareness >= 0)
		{
			Assert.Equal(rareness, RunTimeData.PlayerCard.Card.rareness);
			Assert.EndsWith(RunTimeData.PlayerCard.Card.name, Shown("GainPopup(Clone)", "Label"));
		}
		GameHost.Launch(save);
		// The collection grows by one only for the card segments.
		Assert.Equal(owned + (rareness >= 0 ? 1 : 0), Owned());
	}

	[Fact]
	public void ASpinSpendsOneTokenAndNoneWhileTheWheelTurnsOrWhenNoneIsLeft()
	{
		GameHost.Launch();
		Prefabs();
		RunTimeData.Token = 2;
		GameHost.Open("ShogiWheel", Wheel);
		GameObject button = Find("SpinButton");
		// This tap starts the wheel, and Spin's own tap then lands while it is still turning and
		// spends nothing, so the first round costs one token. The next two spins spend the last
		// token and then find none, so only two rounds pay 250.
		Tap(button);
		Spin("250", button);
		Assert.Equal(1u, RunTimeData.Token);
		Assert.Equal(250u, RunTimeData.Money);
		Spin("250", button);
		Spin("250", button);
		Assert.Equal(0u, RunTimeData.Token);
		Assert.Equal(500u, RunTimeData.Money);
	}

	[Fact]
	public void TheFreeTurnComesEightHoursAfterTheLastOneAndSpendsNoToken()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		// The last free turn was 30 s less than 8 hours ago, so the label still counts down from
		// "00:00:" and tapping does not start the wheel.
		RunTimeData.dateManager.LastToken = DateTime.Now.AddHours(-8).AddSeconds(30).Ticks;
		GameHost.Open("ShogiWheel", Wheel);
		GameObject free = Find("FreeTurnButton");
		Assert.StartsWith("Free Turn in:\n00:00:", Shown("FreeLabel"));
		Tap(free);
		Assert.False(WheelSpin.Spinning);
		// At exactly 8 hours the label switches to "Free Turn !" within one frame.
		RunTimeData.dateManager.LastToken = DateTime.Now.AddHours(-8).Ticks;
		GameHost.Frames(1);
		Assert.Equal("Free Turn !", Shown("FreeLabel"));
		Spin("750", free);
		Assert.Equal(750u, RunTimeData.Money);
		// The free round pays its segment and leaves the token count at 3.
		Assert.Equal(3u, RunTimeData.Token);
		Assert.StartsWith("Free Turn in:\n0", Shown("FreeLabel"));
		GameHost.Launch(save);
		// The time of the free turn is saved, so after the relaunch no free turn is available.
		Assert.False(RunTimeData.dateManager.isTokenAvailable());
	}

	[Fact]
	public void TheProfileSelectsAFreeMascotBuysALockedOneAndTheBattleShowsIt()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Prefabs();
		RunTimeData.Money = 1000;
		GameHost.Open("MyProfile", Profile);
		// Mascot 1 is free: one tap selects it and moves the Allaux halo to its x.
		Tap(Find("Mascotte1"));
		Assert.Equal(1, RunTimeData.Mascotte);
		Assert.Equal(Find("Mascotte1").transform.position.x, Find("Allaux").transform.position.x);
		GameObject kwac = Find("Mascotte3");
		// Mascot 3 is locked at 1000. YES spends the money and hides its price, a second tap
		// selects it, and in the Game scene the player's logo shows "kwac_neutral".
		Tap(kwac);
		Assert.Equal("1000", Shown("ConfirmPopUp(Clone)", "Value"));
		Tap(Yes);
		Assert.Equal(0u, RunTimeData.Money);
		Assert.False(kwac.transform.Find("Price").gameObject.activeSelf);
		Tap(kwac);
		Assert.Equal(3, RunTimeData.Mascotte);
		Assert.Equal(kwac.transform.position.x, Find("Allaux").transform.position.x);
		GameHost.Launch(save);
		Assert.Equal(3, RunTimeData.Mascotte);
		GameHost.Open("Game", () =>
		{
			GameObject img = new GameObject("PlayerImg1");
			Kids<tk2dSprite>(img, "Logo");
			img.AddComponent<AvatarManager>();
		});
		Assert.Equal("kwac_neutral", Find("Logo").GetComponent<tk2dSprite>().CurrentSpriteName);
	}

	/// <summary>
	/// Each row gives a locked mascot's price. One coin less opens NeedMoreCoinsPopup; exactly the
	/// price opens the confirmation; NO keeps MascotteState[id] at 0 and the money unchanged.
	/// </summary>
	[Theory]
	[InlineData(2, 500u)]
	[InlineData(4, 2500u)]
	[InlineData(5, 5000u)]
	[InlineData(6, 7500u)]
	[InlineData(7, 10000u)]
	public void ALockedMascotCostsItsPriceAndTooFewCoinsAskForMore(int id, uint price)
	{
		GameHost.Launch();
		Prefabs();
		RunTimeData.Money = price - 1;
		GameHost.Open("MyProfile", Profile);
		GameObject mascot = Find("Mascotte" + id);
		Tap(mascot);
		Assert.True(Has("NeedMoreCoinsPopup(Clone)"));
		Assert.False(Has("ConfirmPopUp(Clone)"));
		Tap(No);
		RunTimeData.Money = price;
		Tap(mascot);
		Assert.Equal(price.ToString(), Shown("ConfirmPopUp(Clone)", "Value"));
		Tap(No);
		Assert.False(Has("ConfirmPopUp(Clone)"));
		Assert.Equal(0, RunTimeData.MascotteState[id]);
		Assert.Equal(price, RunTimeData.Money);
	}
}
