/*
 * Builds the BattleParameters, Game and EndGame scenes in code, as GameObjects named the way their
 * components look them up, and then drives battles through them with simulated clicks, mouse drags
 * and frame steps. BattleScene holds the scene builders and the player's moves, and BattleTests
 * holds the xUnit checks that use them. A test first launches the game through GameHost, then
 * opens a scene with its builder, and only then places cards or waits on conditions with Until.
 * The helpers share static state: RunTimeData, the SlotManager, RoundManager and ConflictManager
 * instances, Game.playerTurn and the UnityEngine.Random seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The objects the BattleParameters, Game and EndGame scenes hold, as their components find them,
/// and the moves of a player. For every battle test (missions and online battles too).
/// </summary>
internal static class BattleScene
{
	/// <summary>
	/// Every object gets a Renderer before the requested components, so a bare child such as a
	/// slot's "Conflict" still has a renderer whose enabled flag ConflictToChoose can read. A null
	/// parent leaves the object at the scene root.
	/// </summary>
	internal static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.AddComponent<Renderer>();
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Adds one tk2dTextMesh child per name. With a null parent the texts sit at the root, where
	/// lookups by name such as Score and the EndGame texts find them.
	/// </summary>
	static void Texts(GameObject parent, params string[] names)
	{
		foreach (string n in names)
			Child(parent, n, typeof(tk2dTextMesh));
	}

	/// <summary>
	/// Registers the object with Resources under the given path and returns it, so one expression
	/// both builds an object and makes it available under that path.
	/// </summary>
	static GameObject Prefab(string path, GameObject go)
	{
		Resources.Register(path, go);
		return go;
	}

	/// <summary>The centre of board cell (row, col), 0-based.</summary>
	internal static Vector3 Cell(int row, int col) { return new Vector3(300 + 260 * col, 1250 - 260 * row, 0); }

	/// <summary>The Game scene.</summary>
	internal static void Build()
	{
		// The particle manager gets an empty list.
		new GameObject("ParticuleManager").AddComponent<ParticuleManager>()._listParticules = new List<GameObject>();
		GameObject cards = new GameObject("Cards");
		// Five hand cards stacked at x 1850, with y = 1500 - 280k: DeckCard1 at 1220 down to
		// DeckCard5 at 100. Each card registers its own PercentText object under the same resource
		// path.
		for (int k = 1; k <= 5; k++)
		{
			GameObject card = GameHost.Object("DeckCard" + k, new Vector3(1850, 1500 - 280 * k, 0), cards, 240);
			card.AddComponent<tk2dClippedSpriteSample>();
			GameHost.Picture(card, typeof(tk2dClippedSpriteSample));
			Texts(card, "AttackValue", "DefenseValue", "Elemvalue");
			card.AddComponent<InGameDragableCard>().PercentTextPrefab = Prefab("Prefab/PercentText", Child(null, "PercentText", typeof(tk2dTextMesh))).transform;
		}
		// Hand and PlayMatch get the next card to play from this Scroller on "Cards".
		cards.AddComponent<Scroller>()._inGame = true;
		// Hover reads the shown odds from the tk2dTextMesh objects under this pool.
		PoolManager.Pools.Create("Game");
		// The 4×4 board: the loop indices are 0-based and place each slot at Cell(i, j), but the
		// names are 1-based, so row 1, column 2 is "Slot23". The Slot component is added after the
		// slot's children exist.
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++)
			{
				GameObject slot = GameHost.Object("Slot" + (i + 1) + (j + 1), Cell(i, j), null, 240);
				slot.AddComponent<tk2dSprite>();
				Child(slot, "Conflict");
				Texts(slot, "AttackValue", "DefenseValue", "ElemValue");
				GameHost.Picture(Child(slot, "CardBG", typeof(tk2dSprite)), typeof(tk2dSprite));
				slot.AddComponent<Slot>();
			}
		// GuettoGround is handed to Game as _cacheMisere at the end of the build.
		GameObject guetto = Child(null, "GuettoGround", typeof(tk2dSprite), typeof(Slot));
		for (int i = 1; i <= 5; i++)
		{
			Child(null, "HBar" + i, typeof(tk2dSprite));
			Child(null, "VBar" + i, typeof(tk2dSprite));
		}
		foreach (string anim in new[] { "FightAnim", "ReturnAnim", "RollAnim" })
			Child(null, anim, typeof(tk2dAnimatedSprite));
		Texts(Child(null, "RandValue"), "Attack", "Defense");
		Texts(null, "PlayerScore1", "PlayerScore2");
		for (int p = 1; p <= 2; p++)
		{
			GameObject img = Child(null, "PlayerImg" + p);
			Child(img, "Logo", typeof(tk2dSprite));
			Child(img, "Timer", typeof(tk2dSprite));
			// Only the second player image is flagged _ia, so player 2 is the computer side.
			img.AddComponent<AvatarManager>()._ia = p == 2;
		}
		// Three round markers, Round0 to Round2, one per round of a best of three.
		for (int r = 0; r < 3; r++)
			Child(null, "Round" + r, typeof(tk2dSprite));
		Child(null, "DialBox");
		Child(null, "SlotOverlay", typeof(tk2dSprite));
		// Two SlotOverlay objects exist: one placed in the scene and one registered as the
		// Prefab/SlotOverlay resource.
		Prefab("Prefab/SlotOverlay", Child(null, "SlotOverlay", typeof(tk2dSprite)));
		GameObject displayer = Child(null, "CardDisplayer");
		Child(displayer, "Elem", typeof(tk2dSprite));
		Child(displayer, "Exclu", typeof(tk2dSprite));
		Texts(displayer, "levelValue", "Name", "Price", "Rareness", "Type");
		displayer.AddComponent<inGameCardDisplayer>();
		// The popup is registered as a resource, and J6 finds it as "YesNoPopup(Clone)". YES sits
		// at (800, 80) and NO at (1200, 80), the points J6 taps.
		GameObject popup = Prefab("Prefab/Popup/YesNoPopup", Child(null, "YesNoPopup"));
		GameHost.Object("YES", new Vector3(800, 80, 0), popup).AddComponent<Button>();
		GameHost.Object("NO", new Vector3(1200, 80, 0), popup).AddComponent<Button>();
		Texts(popup, "Text");
		popup.AddComponent<YesNoPopup>();
		GameHost.Button<HomeButton>("HomeButton", new Vector3(100, 1450, 0));
		// GameCore is created last, so every object above already exists when the Game component
		// is added.
		GameObject core = new GameObject("GameCore");
		core.tag = "GameCore";
		core.AddComponent<Game>()._cacheMisere = guetto.transform;
	}

	/// <summary>The EndGame scene: the five deck cards' stats and gauges, the coins, the continue button.</summary>
	internal static void EndGame()
	{
		// Per deck card i (1 to 5): a foreground sprite, a background with the stat texts, an XP
		// gauge Jauge_i with "max" and "XP_i" children, the level and stat texts, and the element
		// sprite.
		for (int i = 1; i <= 5; i++)
		{
			Child(null, "Card_Foreground_" + i, typeof(tk2dSprite));
			Texts(Child(null, "Card_Background_" + i), "AttValue", "DefValue", "ElemValue");
			GameObject gauge = Child(null, "Jauge_" + i);
			Child(gauge, "max");
			Child(gauge, "XP_" + i);
			Texts(null, "Level_" + i, "Attack_" + i, "Element_" + i, "Defense_" + i);
			Child(null, "Element_type_" + i, typeof(tk2dSprite));
		}
		// TextBar is where J7 reads "Victory", and Coin_ToAdd shows the coins won.
		Texts(null, "CoinNb", "Coin_ToAdd", "TextBar");
		GameObject next = GameHost.Object("Continue", new Vector3(1800, 200, 0));
		next.AddComponent<tk2dSprite>();
		Child(next, "Logo", typeof(tk2dSprite));
		ContinueMission cont = next.AddComponent<ContinueMission>();
		// The Continue component is its own _next.
		cont._next = cont;
		cont.ReviewPanel = Child(null, "ReviewPanel");
		cont.ReviewPanel.SetActive(false);
		AddXp xp = new GameObject("AddXp").AddComponent<AddXp>();
		// AddXp uses the Continue object as its HomeButton and the registered Prefab/LevelGained
		// object as its level-up effect.
		xp.HomeButton = next;
		xp.LevelGainedEffect = Prefab("Prefab/LevelGained", Child(null, "LevelGained"));
	}

	/// <summary>The BattleParameters scene: opponent, board and mode selectors (left and right arrows) and Play.</summary>
	internal static void BattleParameters()
	{
		// NGUI labels and sprites are created bare, one GameObject per name.
		Func<string, UILabel> label = n => new GameObject(n).AddComponent<UILabel>();
		Func<string, UISprite> sprite = n => new GameObject(n).AddComponent<UISprite>();
		UILabel opp = label("OppName"), deck = label("DeckLevel"), mode = label("ModeName"), board = label("BoardName");
		GameObject play = new GameObject("Play");
		UIButton button = play.AddComponent<UIButton>();
		// The launcher reads its two labels from the opponent and mode texts that the selectors
		// write.
		LaunchBattleWithParam launch = play.AddComponent<LaunchBattleWithParam>();
		launch._label1 = opp;
		launch._label2 = mode;
		UISprite[] stars = Enumerable.Range(1, 5).Select(i => sprite("Star" + i)).ToArray();
		UISprite portrait = sprite("Portrait");
		SwitchOpp[] opps = new SwitchOpp[2];
		SwitchBoard[] boards = new SwitchBoard[2];
		SwitchGameMod[] mods = new SwitchGameMod[2];
		// Each selector kind gets a Left and a Right object (for example "OppLeft" and
		// "OppRight"), found by those names in Click. _right is true only for the second one. Both
		// sides share the same labels, stars, portrait and Play button.
		for (int r = 0; r < 2; r++)
		{
			string side = r == 0 ? "Left" : "Right";
			SwitchOpp o = opps[r] = new GameObject("Opp" + side).AddComponent<SwitchOpp>();
			o._deckLevelTxt = deck; o._txtInput = opp; o._persoIllustration = portrait; o._play = button; o._gameMod = mode; o._right = r == 1;
			o._star1 = stars[0]; o._star2 = stars[1]; o._star3 = stars[2]; o._star4 = stars[3]; o._star5 = stars[4];
		}
		for (int r = 0; r < 2; r++)
		{
			string side = r == 0 ? "Left" : "Right";
			SwitchBoard b = boards[r] = new GameObject("Board" + side).AddComponent<SwitchBoard>();
			b._txtInput = board; b._right = r == 1;
			SwitchGameMod m = mods[r] = new GameObject("Mod" + side).AddComponent<SwitchGameMod>();
			m._txtInput = mode; m._opp = opp; m._play = button; m._right = r == 1;
		}
		// The pairs are linked only after both sides exist, because each side's _other must point
		// at the other side's component.
		for (int r = 0; r < 2; r++)
		{
			opps[r]._other = opps[1 - r];
			boards[r]._other = boards[1 - r];
			mods[r]._other = mods[1 - r];
		}
	}

	/// <summary>A battle against the first opponent on the board the given clicks of BoardRight choose, from BattleParameters; gives the rounds already done and the board's theme.</summary>
	internal static int[] FreeBattle(int boardClicks)
	{
		// The clicks happen in BattleParameters. Play then has three frames to load the Game
		// scene. The result is {NbRoundDone, iRessources}.
		GameHost.Open("BattleParameters", BattleParameters);
		for (int i = 0; i < boardClicks; i++)
			Click("BoardRight");
		Click("Play");
		GameHost.Frames(3);
		return new[] { RoundManager.Instance.NbRoundDone, SlotManager.Instance.iRessources };
	}

	/// <summary>Opens the Game scene, again with another seed until the wanted side starts.</summary>
	internal static void OpenGame(bool playerFirst)
	{
		// The first pass always runs, because seed == 1. Later passes reseed and reopen until
		// Game.playerTurn matches the request. For example, if seed 1 gives the computer the first
		// move and the player should start, seed 2 is tried next. Each attempt is repeatable
		// because the seed is set before the scene opens.
		for (int seed = 1; seed == 1 || Game.playerTurn != playerFirst; seed++)
		{
			UnityEngine.Random.seed = seed;
			GameHost.Open("Game", Build);
		}
	}

	/// <summary>Every cell free.</summary>
	internal static void Clear()
	{
		// Only the state of each slot is set to FREE, so blocks and bonus cells that the Game
		// scene rolled are removed too.
		foreach (Slot s in SlotManager.Instance.Slots)
			s.State = global::Slot.eStatus.FREE;
	}

	/// <summary>A copy of card id, changed.</summary>
	internal static sCardData Card(int id, Action<sCardData> change = null)
	{
		// When change is null the card is returned as CloneAll produced it.
		sCardData card = RunTimeData.CardData[id].CloneAll();
		if (change != null)
			change(card);
		return card;
	}

	/// <summary>Puts a card on a cell as a move of that side does (Slot.setData, the score).</summary>
	internal static Slot Place(int row, int col, sCardData card, bool player)
	{
		Slot slot = Slot(row, col);
		// CardDragOnThisTurn is cleared both before and after setData, so the turn is never left
		// marked as having had its drag, whatever setData does with the flag.
		SlotManager.Instance.CardDragOnThisTurn = false;
		slot.PlayerOwn = player;
		slot.setData(card);
		SlotManager.Instance.CardDragOnThisTurn = false;
		// The round score counts this placement for the chosen side. J5 sees it as "1" in
		// PlayerScore1.
		if (player)
			RoundManager.Instance.putCardJ1();
		else
			RoundManager.Instance.putCardJ2();
		return slot;
	}

	/// <summary>
	/// GameObject.Find needs an active object of that name, and the message goes to every component
	/// on it with an OnClick method.
	/// </summary>
	internal static void Click(string name) { GameObject.Find(name).SendMessage("OnClick"); }

	internal static Slot Slot(int row, int col) { return SlotManager.Instance.getThisSlot(row, col); }

	/// <summary>Runs frames until the condition holds (at most max frames); tells whether it holds.</summary>
	internal static bool Until(Func<bool> condition, int max = 3000)
	{
		// The condition is checked before each frame, so a condition that already holds costs no
		// frames. At most max frames run, and the result is a fresh check made after the last
		// frame.
		for (int i = 0; i < max && !condition(); i++)
			GameHost.Frames(1);
		return condition();
	}

	/// <summary>The player may drag a card: their turn, the cards unlocked.</summary>
	internal static bool PlayerMayPlay() { return Application.loadedLevelName == "Game" && Game.playerTurn && !InGameDragableCard.Lock; }

	/// <summary>Drags a hand card onto a cell with the mouse: press on the card, move, hover a frame, release.</summary>
	internal static void Drag(GameObject card, Slot cell)
	{
		// The whole gesture takes four frames: press one, move two, release one.
		Hover(card, cell.transform.position);
		Release();
	}

	/// <summary>Presses on a hand card and holds it over a point; gives the odds shown.</summary>
	internal static string[] Hover(GameObject card, Vector3 point)
	{
		// The button goes down over the card and one frame picks the card up. The pointer then
		// moves and two frames let the preview appear.
		Input.mousePosition = card.transform.position;
		Input.SetMouseButton(0, true);
		GameHost.Frames(1);
		Input.mousePosition = point;
		GameHost.Frames(2);
		// One text per odds preview under the Game pool. J5's move between two enemies that point
		// back gives two entries, and mode 1 (noRoll) gives none.
		return PoolManager.Pools["Game"].GetComponentsInChildren<tk2dTextMesh>().Select(t => t.ShownText).ToArray();
	}

	internal static void Release()
	{
		Input.SetMouseButton(0, false);
		GameHost.Frames(1);
	}

	/// <summary>The next hand card, playing the given card.</summary>
	internal static GameObject Hand(sCardData card)
	{
		// The Data of the next free hand card is replaced, so the drag plays the given card.
		GameObject go = GameObject.Find("Cards").GetComponent<Scroller>().getNextFreeCard();
		go.GetComponent<InGameDragableCard>().Data = card;
		return go;
	}

	/// <summary>A cell marked for the conflict choice, or null.</summary>
	internal static Slot ConflictToChoose()
	{
		// The first slot in SlotManager.Slots order that is both clickable and has its Conflict
		// marker shown. In J5 this is (1,1) before (1,3).
		return SlotManager.Instance.Slots.Cast<Slot>().FirstOrDefault(s => s._clicable && s.transform.FindChild("Conflict").renderer.enabled);
	}

	/// <summary>Plays the player's moves (next hand card onto the first free cell, the first conflict offered) until the match leaves the Game scene.</summary>
	internal static void PlayMatch(int max = 30000)
	{
		// The loop also keeps going while LevelToLoad is "Game", so frames passed during the load
		// into the Game scene are not taken as the end of the match. max counts iterations, and an
		// iteration that drags runs four frames.
		for (int f = 0; f < max && (Application.loadedLevelName == "Game" || RunTimeData.LevelToLoad == "Game"); f++)
		{
			// A pending conflict choice (player's turn with the hand locked) goes before any new
			// drag. Without one, a locked hand just lets a frame pass.
			Slot choice = Game.playerTurn && InGameDragableCard.Lock ? ConflictToChoose() : null;
			if (choice != null)
				GameHost.Tap(choice.gameObject);
			else if (PlayerMayPlay())
				Drag(GameObject.Find("Cards").GetComponent<Scroller>().getNextFreeCard(), SlotManager.Instance.Slots.Cast<Slot>().First(s =>
					s.State == global::Slot.eStatus.FREE || s.State == global::Slot.eStatus.BONUS_ATT || s.State == global::Slot.eStatus.BONUS_DEF));
			else
				GameHost.Frames(1);
		}
		// Two more frames let the scene that follows the match settle before the caller asserts on
		// it.
		GameHost.Frames(2);
	}
}

public class BattleTests
{
	/// <summary>A deck of five copies of card 12 at level 60, that wins its fights.</summary>
	internal static void StrongDeck()
	{
		// The collection gets one entry of card 12 at level 60 with Nb 5, and the deck is that
		// same card data five times.
		sCardData card = RunTimeData.CardData[12];
		RunTimeData.PlayerCollection.Add(new sPlayerCard { Card = card, Level = 60, Nb = 5 });
		RunTimeData.PlayerDeck = Enumerable.Repeat(card, 5).ToList();
	}

	[Fact]
	public void J4_BattleParametersLaunchABestOfThreeAndAWinUnlocksTheNextOpponent()
	{
		// The fresh save folder is launched again at the end to read what the win stored.
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		StrongDeck();
		GameHost.Open("BattleParameters", BattleScene.BattleParameters);
		// One click to the right shows a locked opponent and disables Play, and clicking Play then
		// stays in BattleParameters.
		BattleScene.Click("OppRight");
		Assert.Equal("Locked", GameObject.Find("OppName").GetComponent<UILabel>().text);
		Assert.False(GameObject.Find("Play").GetComponent<UIButton>().isEnabled);
		// This registers the Game builder, so loading "Game" from Play builds the scene.
		EngineHost.Scenes["Game"] = BattleScene.Build;
		BattleScene.Click("Play");
		GameHost.Frames(3);
		Assert.Equal("BattleParameters", Application.loadedLevelName);
		BattleScene.Click("OppRight");
		BattleScene.Click("BoardRight");
		BattleScene.Click("BoardRight");
		BattleScene.Click("ModRight");
		Assert.Equal("Locked", GameObject.Find("ModeName").GetComponent<UILabel>().text);
		BattleScene.Click("ModLeft");
		// After these clicks the parameters are deck level 5, board 1 and mode 0. The ModRight
		// click showed a locked mode, and ModLeft went back to mode 0.
		Assert.Equal(new[] { 5, 1, 0 }, new[] { RunTimeData.BattleParam.lvlDeck, RunTimeData.BattleParam.board, RunTimeData.BattleParam.gameMod });
		BattleScene.Click("Play");
		GameHost.Frames(3);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, SlotManager.Instance.iRessources);
		BattleScene.PlayMatch();
		Assert.Equal("EndGame", Application.loadedLevelName);
		Assert.True(RunTimeData.PlayerWin);
		// With the strong deck, the player wins the best of three in two rounds.
		Assert.Equal(2, RoundManager.Instance.NbRoundDone);
		Assert.Equal(-1, RunTimeData.CurrentBoardResource);
		GameHost.Launch(save);
		Assert.Equal(1, RunTimeData.OppUnlocked);
	}
	[Fact]
	public void J5_DragACardPreviewTheOddsChooseTheFirstConflictThenTheComputerPlays()
	{
		GameHost.Launch();
		// The player moves first, and the board holds only two computer cards: id 0 at (1,1) and
		// (1,3).
		BattleScene.OpenGame(true);
		BattleScene.Clear();
		BattleScene.Place(1, 1, RunTimeData.CardData[0], false);
		BattleScene.Place(1, 3, RunTimeData.CardData[0], false);
		GameObject card = GameObject.Find("DeckCard1");
		// DeckCard1 hovered between the two enemies shows one 75% per fight it would start.
		Assert.Equal(new[] { "75%", "75%" }, BattleScene.Hover(card, BattleScene.Cell(1, 2)));
		BattleScene.Release();
		GameHost.Frames(1);
		Assert.Equal(Slot.eStatus.CARD, BattleScene.Slot(1, 2).State);
		Assert.False(card.activeSelf);
		Assert.Equal("1", Score(1));
		Assert.Same(BattleScene.Slot(1, 1), BattleScene.ConflictToChoose());
		// Tapping the other marked cell picks that conflict. After that no choice is pending, and
		// the computer takes its turn.
		GameHost.Tap(BattleScene.Cell(1, 3));
		Assert.Null(BattleScene.ConflictToChoose());
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		Slot[] cards = SlotManager.Instance.Slots.Cast<Slot>().Where(s => s.State == Slot.eStatus.CARD).ToArray();
		// Two enemies, the player's card and the computer's reply make four cards. Each score
		// equals the number of cards its side owns.
		Assert.Equal(4, cards.Length);
		Assert.Equal(cards.Count(s => s.PlayerOwn).ToString(), Score(1));
		Assert.Equal(cards.Count(s => !s.PlayerOwn).ToString(), Score(2));
	}

	/// <summary>
	/// Reads the shown text of PlayerScore1 or PlayerScore2.
	/// </summary>
	static string Score(int player) { return GameObject.Find("PlayerScore" + player).GetComponent<tk2dTextMesh>().ShownText; }

	[Fact]
	public void J6_HomeInABattleAsksFirstNoStaysAndYesLeavesWithoutRewards()
	{
		GameHost.Launch();
		BattleScene.OpenGame(true);
		GameHost.Tap(GameObject.Find("HomeButton"));
		GameHost.Frames(1);
		Assert.True(RunTimeData.InPopup);
		Assert.Equal("Are you sure you want to\nquit the current game?", GameObject.Find("YesNoPopup(Clone)").transform.FindChild("Text").GetComponent<tk2dTextMesh>().ShownText);
		// (1200, 80) is the NO button, which closes the popup and stays in Game. (800, 80), tapped
		// next, is YES.
		GameHost.Tap(new Vector3(1200, 80, 0));
		GameHost.Frames(1);
		Assert.False(RunTimeData.InPopup);
		Assert.Null(GameObject.Find("YesNoPopup(Clone)"));
		Assert.Equal("Game", Application.loadedLevelName);
		GameHost.Tap(GameObject.Find("HomeButton"));
		GameHost.Tap(new Vector3(800, 80, 0));
		GameHost.Frames(2);
		Assert.Equal("Unload", Application.loadedLevelName);
		// Leaving with YES stores nothing: no saved round manager, board resource -1, no money and
		// no battle counted.
		Assert.Equal(new object[] { false, -1, 0u, 0 }, new object[] { RunTimeData.RoundManagerExist, RunTimeData.CurrentBoardResource, RunTimeData.Money, RunTimeData.TotalBattle });
	}

	/// <summary>The result screen after a battle against five level-10 cards (card 5).</summary>
	static void EndGame(bool win, float frameTime)
	{
		RunTimeData.PlayerWin = win;
		// The opponent deck is five copies of card 5, and its level sets the coins the screen
		// pays.
		RunTimeData.IADeck = Enumerable.Repeat(RunTimeData.CardData[5], 5).ToArray();
		// An empty BattleParameters builder lets Continue load that scene.
		EngineHost.Scenes["BattleParameters"] = () => { };
		GameHost.Open("EndGame", BattleScene.EndGame);
		// 150 frames of frameTime seconds each. The theory's 5-second frames give the screen's
		// timed steps time to run their course.
		GameHost.Frames(150, frameTime);
	}

	[Fact]
	public void J7_TheResultScreenGivesXpAndCoinsThatAreSavedAndContinuesToTheBattleParameters()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		EndGame(true, 1f / 30f);
		Assert.Equal("Victory", GameObject.Find("TextBar").GetComponent<tk2dTextMesh>().ShownText);
		uint money = RunTimeData.Money;
		// The range is 160 ± 10%, that is 144 to 176.
		Assert.InRange(money, 144u, 176u);
		Assert.Equal("+" + money, GameObject.Find("Coin_ToAdd").GetComponent<tk2dTextMesh>().ShownText);
		int level = RunTimeData.GetPlayerCardFromCardData(0).Level;
		Assert.True(level > 1);
		GameHost.Tap(GameObject.Find("Continue"));
		GameHost.Frames(2);
		Assert.Equal("BattleParameters", Application.loadedLevelName);
		// Relaunching from the same save shows that the money, the card level and the battle count
		// were written to it.
		GameHost.Launch(save);
		Assert.Equal(money, RunTimeData.Money);
		Assert.Equal(level, RunTimeData.GetPlayerCardFromCardData(0).Level);
		Assert.Equal(1, RunTimeData.TotalBattle);
	}

	[Theory]
	[InlineData(1, true, false, 2, 0, 160)]
	[InlineData(4, false, false, 5, 0, 100)]
	[InlineData(9, true, false, 9, 200000, 160)]
	[InlineData(9, true, true, 10, 0, 320)]
	[InlineData(20, true, false, 20, 0, 160)]
	public void XpLevelsUpOnceAtLevelTimesHalfLevelTimes10000AndCoinsFollowTheOpponentLevel(int level, bool win, bool items, int levelAfter, int xpAfter, int coins)
	{
		GameHost.Launch();
		if (items)
		{
			// The two purchases are bought before the screen opens, and the row that uses them
			// ends at level 10 with 320 coins instead of 160.
			GameHost.Buy(ProductsManager.BrainStr);
			GameHost.Buy(ProductsManager.AlchemistStr);
		}
		sPlayerCard card = RunTimeData.GetPlayerCardFromCardData(0);
		card.Level = level;
		EndGame(win, 5f);
		Assert.Equal(new[] { levelAfter, xpAfter }, new[] { card.Level, card.XP });
		// Coins are checked within ±10%, so 160 accepts 144 to 176 and 100 accepts 90 to 110.
		Assert.InRange(RunTimeData.Money, coins * 0.9, coins * 1.1);
	}

	// A card with its arrows (1 arrow, 2 double arrow, one digit a direction from Up clockwise), attack, defence and element.
	internal static sCardData Card(string arrows, int attack, int defense, int elemType = 0, int elem = 2)
	{
		// arrows needs at least eight characters, and index i becomes direction id i. With Delta's
		// order, "00100000" is an arrow to the right and "00000010" an arrow to the left, so these
		// two face each other across a row. Any digit other than 1 or 2 means no arrow.
		return BattleScene.Card(0, c =>
		{
			for (int i = 0; i < 8; i++)
				c.directions[i] = new sDirection { id = i, attack = arrows[i] == '1', attackPlus = arrows[i] == '2' };
			c.attack = attack;
			c.defense = defense;
			c.elem_type = elemType;
			c.elem = elem;
		});
	}

	/// <summary>
	/// Player to move first on a cleared board. The returned instance is not used by the shown
	/// tests.
	/// </summary>
	static ConflictManager Battle()
	{
		GameHost.Launch();
		BattleScene.OpenGame(true);
		BattleScene.Clear();
		return ConflictManager.Instance;
	}

	/// <summary>
	/// Row and column offsets per direction id, clockwise from Up: 0 up (-1,0), 2 right (0,1), 4
	/// down (1,0), 6 left (0,-1), with the odd ids on the diagonals.
	/// </summary>
	static readonly int[,] Delta = { { -1, 0 }, { -1, 1 }, { 0, 1 }, { 1, 1 }, { 1, 0 }, { 1, -1 }, { 0, -1 }, { -1, -1 } };

	[Theory]
	[InlineData(1, true)]
	[InlineData(1, false)]
	public void AnEnemyOnAnArrowIsAConflictWhenItPointsBackElseItIsCapturedFree(int d, bool back)
	{
		Battle();
		char[] mine = "00000000".ToCharArray();
		// With d = 1, the played card points up-right and down-left (ids 1 and 5), so its targets
		// are (0,2) and (2,0) around (1,1).
		mine[d] = mine[d + 4] = '1';
		Slot[] enemies = new Slot[2];
		for (int k = 0; k < 2; k++)
		{
			int dir = d + 4 * k;
			char[] arrows = "00000000".ToCharArray();
			// An enemy pointing back has its arrow at the opposite id (dir + 4) % 8, for example 5
			// for the enemy at (0,2). Otherwise its arrow points away, along dir.
			arrows[back ? (dir + 4) % 8 : dir] = '1';
			enemies[k] = BattleScene.Place(1 + Delta[dir, 0], 1 + Delta[dir, 1], Card(new string(arrows), 4, 4), false);
		}
		BattleScene.Drag(BattleScene.Hand(Card(new string(mine), 4, 4)), BattleScene.Slot(1, 1));
		GameHost.Frames(1);
		if (back)
		{
			Assert.Equal(2, SlotManager.Instance.Slots.Cast<Slot>().Count(s => s._clicable));
			Assert.All(enemies, e => Assert.True(e._clicable));
		}
		else
		{
			Assert.True(BattleScene.Until(() => !Game.playerTurn));
			Assert.All(enemies, e => Assert.True(e.PlayerOwn));
			// The played card plus two captures give the player a score of 3.
			Assert.Equal("3", Score(1));
		}
	}

	[Theory]
	[InlineData("00100000", "00000010", 0, 0, "50%")]
	[InlineData("00200000", "00000010", 0, 0, "70%")]
	[InlineData("00100000", "00000020", 0, 0, "29%")]
	[InlineData("00100000", "00000010", 1, 4, "83%")]
	[InlineData("00100000", "00000010", 2, 1, "83%")]
	[InlineData("00100000", "00000010", 4, 1, "16%")]
	[InlineData("00100000", "00000010", 2, 2, "50%")]
	public void TheOddsShownFollowDoubleArrowsAndTheElementCycle(string mine, string theirs, int myElem, int theirElem, string odds)
	{
		Battle();
		// The enemy at (1,2) points left, back at (1,1), so hovering there previews exactly one
		// fight at attack 4 against defense 4. The element pairs only change the shown odds.
		BattleScene.Place(1, 2, Card(theirs, 4, 4, theirElem), false);
		Assert.Equal(new[] { odds }, BattleScene.Hover(BattleScene.Hand(Card(mine, 4, 4, myElem)), BattleScene.Cell(1, 1)));
	}

	[Theory]
	[InlineData(Slot.eStatus.BONUS_ATT, 7, "11", "5")]
	[InlineData(Slot.eStatus.BONUS_ATT, 8, "12", "5")]
	[InlineData(Slot.eStatus.BONUS_DEF, 5, "5", "8")]
	[InlineData(Slot.eStatus.BONUS_DEF, 4, "5", "6")]
	public void ABonusCellAddsHalfTheStatRoundedUp(Slot.eStatus cell, int stat, string attack, string defense)
	{
		Battle();
		Slot slot = BattleScene.Slot(2, 2);
		slot.State = cell;
		// Only the stat the bonus targets takes the test value, and the other stat is 5. For
		// example, attack 7 on BONUS_ATT shows 7 + 4 = 11, because half of 7 rounds up to 4.
		// Defence 5 on BONUS_DEF shows 5 + 3 = 8.
		BattleScene.Drag(BattleScene.Hand(Card("00000000", cell == Slot.eStatus.BONUS_ATT ? stat : 5, cell == Slot.eStatus.BONUS_DEF ? stat : 5)), slot);
		Assert.Equal(new[] { attack, defense }, new[] { slot.RealAttackVal.ToString(), slot.RealDefenseVal.ToString() });
	}

	[Fact]
	public void DestroyingABlockFreesItAndGivesTheDestroyersCardsAQuarterRoundedUp()
	{
		Battle();
		// A card the player already owns, far away at (3,3), shows that the bonus reaches every
		// card of the destroyer: 6 + 2 = 8, since 6 / 4 = 1.5 rounds up to 2.
		Slot other = BattleScene.Place(3, 3, Card("00000000", 6, 6), true);
		BattleScene.Slot(0, 1).State = Slot.eStatus.DESTRU_BLOCK;
		Slot mine = BattleScene.Slot(1, 1);
		// The played card's one arrow points up, at the block on (0,1). Its 7/5 becomes 9/7, since
		// a quarter of 7 or 5 rounds up to 2.
		BattleScene.Drag(BattleScene.Hand(Card("10000000", 7, 5)), mine);
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		Assert.Equal(Slot.eStatus.FREE, BattleScene.Slot(0, 1).State);
		Assert.Equal(new[] { 9, 7, 8, 8 }, new[] { mine.RealAttackVal, mine.RealDefenseVal, other.RealAttackVal, other.RealDefenseVal });
	}

	/// <summary>A seed whose next roll (0..100) is between 81 and 95.</summary>
	static void RollBetween81And95()
	{
		// Tries seeds 1, 2, ... and stops at the first whose first Range(0, 101) roll, inclusive 0
		// to 100, lies in 81 to 95. It then sets that seed again, so the game's next roll repeats
		// that value.
		for (int seed = 1; ; seed++)
		{
			UnityEngine.Random.seed = seed;
			int roll = UnityEngine.Random.Range(0, 101);
			if (roll > 80 && roll <= 95)
			{
				UnityEngine.Random.seed = seed;
				return;
			}
		}
	}

	[Theory]
	[InlineData(10, 7, false, false, true)]
	[InlineData(7, 5, false, false, false)]
	[InlineData(4, 3, true, false, true)]
	[InlineData(4, 3, false, false, false)]
	[InlineData(5, 4, false, true, true)]
	[InlineData(4, 4, false, true, false)]
	public void AFightAt80OrMoreIsWon75WithTheLuckyCharmAndNoRollMakesItAllOrNothing(int attack, int defense, bool charm, bool noRoll, bool won)
	{
		GameHost.Launch();
		if (charm)
			GameHost.Buy(ProductsManager.LuckyStr);
		// Mode 1 is the no-roll mode. The battle parameters are set before the scene opens.
		RunTimeData.BattleParam = new sBattleParam { lvlDeck = 5, gameMod = noRoll ? 1 : 0 };
		BattleScene.OpenGame(true);
		BattleScene.Clear();
		Slot enemy = BattleScene.Place(1, 2, Card("00000010", 1, defense), false);
		// The odds text appears only with a roll, so mode 1 shows no preview.
		Assert.Equal(noRoll ? 0 : 1, BattleScene.Hover(BattleScene.Hand(Card("00100000", attack, 1)), BattleScene.Cell(1, 1)).Length);
		// The seed is set after the hover and just before the release, so the fight's roll comes
		// from the chosen seed.
		RollBetween81And95();
		BattleScene.Release();
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		// A won fight leaves both the enemy and the played card with the player. A lost one leaves
		// both with the computer.
		Assert.Equal(new[] { won, won }, new[] { enemy.PlayerOwn, BattleScene.Slot(1, 1).PlayerOwn });
	}

	[Fact]
	public void AFightWonWithAValueBelowThreeEndsItsCountdown()
	{
		Battle();
		Slot enemy = BattleScene.Place(1, 2, Card("00000010", 1, 1), false);
		BattleScene.Drag(BattleScene.Hand(Card("00100000", 2, 1)), BattleScene.Slot(1, 1));
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		Assert.True(enemy.PlayerOwn);
	}

	[Fact]
	public void TheChosenConflictIsFoughtFirstEvenAtWorseOdds()
	{
		Battle();
		// Three weak enemies point at (1,1) from above, the left and below, and a defence-40 enemy
		// at (1,2) points back from the right. The played card has arrows up, right, down and
		// left.
		Slot[] weak = { BattleScene.Place(0, 1, Card("00001000", 1, 1), false), BattleScene.Place(1, 0, Card("00100000", 1, 1), false), BattleScene.Place(2, 1, Card("10000000", 1, 1), false) };
		BattleScene.Place(1, 2, Card("00000010", 1, 40), false);
		BattleScene.Drag(BattleScene.Hand(Card("10101010", 10, 1)), BattleScene.Slot(1, 1));
		RollBetween81And95();
		// Tapping (1,2) chooses the strong enemy over the weak ones. Losing that fight leaves the
		// other three and the played card with the computer.
		GameHost.Tap(BattleScene.Cell(1, 2));
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		Assert.Equal(new[] { false, false, false, false }, weak.Append(BattleScene.Slot(1, 1)).Select(s => s.PlayerOwn));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(40, false)]
	public void AWonFightStartsAOneLevelComboAndALostOneEndsTheMove(int firstDefense, bool won)
	{
		Battle();
		// The first enemy at (1,2) points back left at (1,1), and its other arrows reach (1,3),
		// (2,2) and (2,3). The beaten card at (2,2) points up and down, at (1,2) and at the deep
		// card on (3,2). The card under at (2,1) has no arrows and is reached by the played card's
		// down arrow.
		Slot first = BattleScene.Place(1, 2, Card("00111010", 3, firstDefense), false);
		Slot free = BattleScene.Place(1, 3, Card("00000000", 1, 1), false);
		Slot beaten = BattleScene.Place(2, 2, Card("10001000", 1, 1), false);
		Slot deep = BattleScene.Place(3, 2, Card("00000000", 1, 1), false);
		Slot under = BattleScene.Place(2, 1, Card("00000000", 1, 1), false);
		BattleScene.Hover(BattleScene.Hand(Card("00101000", 10, 1)), BattleScene.Cell(1, 1));
		RollBetween81And95();
		BattleScene.Release();
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		// After a win the combo captures the cards that the first card reaches, but not the deep
		// card, which only the beaten card reaches. After a loss nothing changes hands, not even
		// the card that would have been captured free.
		Assert.Equal(new[] { won, won, won, false, won, won }, new[] { first, free, beaten, deep, under, BattleScene.Slot(1, 1) }.Select(s => s.PlayerOwn));
	}

	[Fact]
	public void AnOrdinaryCaptureAfterAnElementPreviewPlaysTheCardsOwnFightAnimation()
	{
		Battle();
		BattleScene.Place(1, 2, Card("00000010", 1, 4, 4), false);
		BattleScene.Place(3, 2, Card("00000000", 1, 4, 1), false);
		// The preview over (1,1) is the element fight against the fire-type card at (1,2). The
		// pointer then moves to (3,1) and the card is dropped there, beside the arrowless card at
		// (3,2).
		Assert.Equal(new[] { "83%" }, BattleScene.Hover(BattleScene.Hand(Card("00100000", 4, 4, 1)), BattleScene.Cell(1, 1)));
		Input.mousePosition = BattleScene.Cell(3, 1);
		GameHost.Frames(1);
		BattleScene.Release();
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		// Only the ordinary capture's sound is expected, not the element one.
		Assert.Contains("crack", AudioController.Played);
		Assert.DoesNotContain("vague", AudioController.Played);
	}

	[Theory]
	[InlineData("6,7", true)]
	[InlineData("4,6,3", false)]
	[InlineData("5,6,4,7", true)]
	public void ARoundGoesToTheHigherScoreOfTenADrawIsReplayedAndTwoRoundsWinTheMatch(string rounds, bool win)
	{
		Battle();
		RoundManager match = RoundManager.Instance;
		// Each number is the player's share of a round's ten cards, and the computer gets the
		// rest. "5,6,4,7" is a 5–5 draw that is replayed, then a win, a loss and a win. isGameEnd
		// holds only after the last listed round.
		int[] scores = rounds.Split(',').Select(int.Parse).ToArray();
		for (int r = 0; r < scores.Length; r++)
		{
			for (int i = 0; i < 10; i++)
			{
				Assert.False(match.isRoundEnd());
				if (i < scores[r])
					match.putCardJ1();
				else
					match.putCardJ2();
			}
			Assert.True(match.isRoundEnd());
			match.roundFinished();
			Assert.Equal(r == scores.Length - 1, match.isGameEnd());
		}
		Assert.Equal(win, match.playerWin());
	}

	[Theory]
	[InlineData(3, 10, 3)]
	[InlineData(5, 30, 6)]
	public void WinningTheMatchAgainstTheTopUnlockedOpponentUnlocksTheNext(int unlocked, int deckLevel, int unlockedAfter)
	{
		Battle();
		RunTimeData.OppUnlocked = unlocked;
		RunTimeData.BattleParam = new sBattleParam { lvlDeck = deckLevel };
		RoundManager match = RoundManager.Instance;
		// The first round is won 10–0, and the second is left at 9–0, so the drag below is the
		// tenth card of the round and ends the match.
		for (int i = 0; i < 10; i++)
			match.putCardJ1();
		match.roundFinished();
		for (int i = 0; i < 9; i++)
			match.putCardJ1();
		BattleScene.Drag(BattleScene.Hand(Card("00000000", 1, 1)), BattleScene.Slot(0, 0));
		Assert.True(BattleScene.Until(() => RunTimeData.LevelToLoad == "EndGame"));
		Assert.True(RunTimeData.PlayerWin);
		Assert.Equal(unlockedAfter, RunTimeData.OppUnlocked);
	}

	/// <summary>
	/// The computer to move in a battle's second round (it keeps its deck: five water cards, all
	/// arrows, attack 6, element 10) on a board: '#' a block, and the player's cards with all arrows:
	/// 'A' defence 4, 'B' the same on a bonus-defence cell, 'S' defence 40, 'E' a fire card of
	/// defence 11; 'N' a card without arrows.
	/// </summary>
	static sCardData ComputerToMove(string board, int difficulty = 0)
	{
		GameHost.Launch();
		RunTimeData.BattleParam = new sBattleParam { lvlDeck = 5, difficulty = difficulty };
		// The first opening, with the computer to move, only serves to finish a round and store
		// the RoundManager. The second opening resumes that state as a second round with the
		// computer's deck.
		BattleScene.OpenGame(false);
		RoundManager.Instance.roundFinished();
		RunTimeData.RoundManagerSave = RoundManager.Instance;
		RunTimeData.RoundManagerExist = true;
		sCardData ai = Card("11111111", 6, 1, 1, 10);
		RunTimeData.IADeck = Enumerable.Repeat(ai, 5).ToArray();
		BattleScene.OpenGame(false);
		BattleScene.Clear();
		// The 16 characters are read row by row: i / 4 is the row and i % 4 the column. In
		// "...............B" the last character is (3,3). Its state is set before the card is
		// placed, and '.' leaves a free empty cell.
		for (int i = 0; i < 16; i++)
		{
			char c = board[i];
			Slot slot = BattleScene.Slot(i / 4, i % 4);
			slot.State = c == '#' ? Slot.eStatus.BLOCK : c == 'B' ? Slot.eStatus.BONUS_DEF : Slot.eStatus.FREE;
			if (c != '.' && c != '#')
				BattleScene.Place(i / 4, i % 4, Card(c == 'N' ? "00000000" : "11111111", 1, c == 'S' ? 40 : c == 'E' ? 11 : 4, c == 'E' ? 4 : 0), true);
		}
		// The player's turn returning means the computer has made its move. The returned card lets
		// tests find where it went.
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		return ai;
	}

	[Theory]
	[InlineData("...............B", 0, 2, 3)]
	[InlineData("A..............N", 0, 2, 3)]
	[InlineData("A..............N", 1, 0, 1)]
	public void TheComputerAttacksWhereItsOddsAreBestOrALikelyWinWhenHarder(string board, int difficulty, int row, int col)
	{
		// The computer's card object itself is compared, so the assertion checks which cell
		// received it.
		Assert.Same(ComputerToMove(board, difficulty), BattleScene.Slot(row, col).Card);
	}

	[Fact]
	public void TheComputerFightsFirstTheCardItPlayedAgainstWhenItTakesTheLikelyWin()
	{
		ComputerToMove("#S##A.########.N", 1);
		// The computer ends up at (1,1) in every case here.
		Assert.Equal(new[] { false, true }, new[] { BattleScene.Slot(1, 0).PlayerOwn, BattleScene.Slot(1, 1).PlayerOwn });
	}

	[Fact]
	public void WithoutGoodOddsTheComputerCoversItselfAndOnColumnZeroFightsTheCardBesideItFirst()
	{
		// With the fire card at (1,1) and the defence-40 card at (0,0), the computer plays at
		// (1,0), but the card at (1,1) stays with the player and (1,0) also ends up with the
		// player.
		sCardData ai = ComputerToMove("S###.E##########");
		Assert.Same(ai, BattleScene.Slot(1, 0).Card);
		Assert.Equal(new[] { false, true }, new[] { BattleScene.Slot(1, 1).PlayerOwn, BattleScene.Slot(1, 0).PlayerOwn });
	}

	[Fact]
	public void FromMission12TheComputerHoldsItsStrongestCardUntilTwoCardsAreLeft()
	{
		GameHost.Launch();
		// The mission setting is made before the Game scene opens, and the computer moves first.
		RunTimeData.InMission = true;
		RunTimeData.NumMission = 12;
		BattleScene.OpenGame(false);
		BattleScene.Clear();
		foreach (Slot slot in SlotManager.Instance.Slots)
			slot.State = slot.Position.x == 3 || slot.Position.x + slot.Position.y == 1 ? Slot.eStatus.FREE : Slot.eStatus.BLOCK;
		// Only card 12, held back, has the arrow that reaches this card from the free cell above right.
		BattleScene.Place(1, 0, Card("00000000", 1, 1), true);
		for (int move = 0; move < 3; move++)
		{
			Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
			// Before each of the first two player moves (0,1) is still free. Before the third it
			// has been taken.
			Assert.Equal(move < 2, BattleScene.Slot(0, 1).State == Slot.eStatus.FREE);
			if (move < 2)
				BattleScene.Drag(BattleScene.Hand(Card("11111111", 1, 40)), SlotManager.Instance.Slots.Cast<Slot>().Last(s => s.State == Slot.eStatus.FREE));
			if (BattleScene.ConflictToChoose() != null)
				GameHost.Tap(BattleScene.ConflictToChoose().gameObject);
		}
		Assert.Equal(12, BattleScene.Slot(0, 1).Card.id);
	}
}
