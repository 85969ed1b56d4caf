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
	static readonly string[] Arrows = { "Up", "UpRight", "Right", "DownRight", "Down", "DownLeft", "Left", "UpLeft" };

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

	static void Texts(GameObject parent, params string[] names)
	{
		foreach (string n in names)
			Child(parent, n, typeof(tk2dTextMesh));
	}

	// A card face: the monster image with its eight arrows (DirectionDisplay).
	static void Monster(GameObject parent, Type sprite)
	{
		GameObject img = Child(parent, "MonsterImg", sprite);
		foreach (string a in Arrows)
			Child(img, a, typeof(tk2dSprite));
		img.AddComponent<DirectionDisplay>();
	}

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
		new GameObject("ParticuleManager").AddComponent<ParticuleManager>()._listParticules = new List<GameObject>();
		GameObject cards = new GameObject("Cards");
		for (int k = 1; k <= 5; k++)
		{
			GameObject card = GameHost.Object("DeckCard" + k, new Vector3(1850, 1500 - 280 * k, 0), cards, 240);
			card.AddComponent<tk2dClippedSpriteSample>();
			Monster(card, typeof(tk2dClippedSpriteSample));
			Texts(card, "AttackValue", "DefenseValue", "Elemvalue");
			card.AddComponent<InGameDragableCard>().PercentTextPrefab = Prefab("Prefab/PercentText", Child(null, "PercentText", typeof(tk2dTextMesh))).transform;
		}
		cards.AddComponent<Scroller>()._inGame = true;
		PoolManager.Pools.Create("Game");
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++)
			{
				GameObject slot = GameHost.Object("Slot" + (i + 1) + (j + 1), Cell(i, j), null, 240);
				slot.AddComponent<tk2dSprite>();
				Child(slot, "Conflict");
				Texts(slot, "AttackValue", "DefenseValue", "ElemValue");
				Monster(Child(slot, "CardBG", typeof(tk2dSprite)), typeof(tk2dSprite));
				slot.AddComponent<Slot>();
			}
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
			img.AddComponent<AvatarManager>()._ia = p == 2;
		}
		for (int r = 0; r < 3; r++)
			Child(null, "Round" + r, typeof(tk2dSprite));
		Child(null, "DialBox");
		Child(null, "SlotOverlay", typeof(tk2dSprite));
		Prefab("Prefab/SlotOverlay", Child(null, "SlotOverlay", typeof(tk2dSprite)));
		GameObject displayer = Child(null, "CardDisplayer");
		Child(displayer, "Elem", typeof(tk2dSprite));
		Child(displayer, "Exclu", typeof(tk2dSprite));
		Texts(displayer, "levelValue", "Name", "Price", "Rareness", "Type");
		displayer.AddComponent<inGameCardDisplayer>();
		GameObject popup = Prefab("Prefab/Popup/YesNoPopup", Child(null, "YesNoPopup"));
		GameHost.Object("YES", new Vector3(800, 600, 0), popup).AddComponent<Button>();
		GameHost.Object("NO", new Vector3(1200, 600, 0), popup).AddComponent<Button>();
		Texts(popup, "Text");
		popup.AddComponent<YesNoPopup>();
		GameObject home = GameHost.Object("HomeButton", new Vector3(100, 1450, 0));
		home.AddComponent<tk2dSprite>();
		home.AddComponent<HomeButton>()._clicable = true;
		GameObject core = new GameObject("GameCore");
		core.tag = "GameCore";
		core.AddComponent<Game>()._cacheMisere = guetto.transform;
	}

	/// <summary>The EndGame scene: the five deck cards' stats and gauges, the coins, the continue button.</summary>
	internal static void EndGame()
	{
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
		Texts(null, "CoinNb", "Coin_ToAdd", "TextBar");
		GameObject next = GameHost.Object("Continue", new Vector3(1800, 200, 0));
		next.AddComponent<tk2dSprite>();
		Child(next, "Logo", typeof(tk2dSprite));
		ContinueMission cont = next.AddComponent<ContinueMission>();
		cont._next = cont;
		cont.ReviewPanel = Child(null, "ReviewPanel");
		cont.ReviewPanel.SetActive(false);
		AddXp xp = new GameObject("AddXp").AddComponent<AddXp>();
		xp.HomeButton = next;
		xp.LevelGainedEffect = Prefab("Prefab/LevelGained", Child(null, "LevelGained"));
	}

	/// <summary>The BattleParameters scene: opponent, board and mode selectors (left and right arrows) and Play.</summary>
	internal static void BattleParameters()
	{
		Func<string, UILabel> label = n => new GameObject(n).AddComponent<UILabel>();
		Func<string, UISprite> sprite = n => new GameObject(n).AddComponent<UISprite>();
		UILabel opp = label("OppName"), deck = label("DeckLevel"), mode = label("ModeName"), board = label("BoardName");
		GameObject play = new GameObject("Play");
		UIButton button = play.AddComponent<UIButton>();
		LaunchBattleWithParam launch = play.AddComponent<LaunchBattleWithParam>();
		launch._label1 = opp;
		launch._label2 = mode;
		UISprite[] stars = Enumerable.Range(1, 5).Select(i => sprite("Star" + i)).ToArray();
		UISprite portrait = sprite("Portrait");
		SwitchOpp[] opps = new SwitchOpp[2];
		SwitchBoard[] boards = new SwitchBoard[2];
		SwitchGameMod[] mods = new SwitchGameMod[2];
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
		for (int r = 0; r < 2; r++)
		{
			opps[r]._other = opps[1 - r];
			boards[r]._other = boards[1 - r];
			mods[r]._other = mods[1 - r];
		}
	}

	/// <summary>Opens the Game scene, again with another seed until the wanted side starts.</summary>
	internal static void OpenGame(bool playerFirst)
	{
		for (int seed = 1; seed == 1 || Game.playerTurn != playerFirst; seed++)
		{
			UnityEngine.Random.seed = seed;
			GameHost.Open("Game", Build);
		}
	}

	/// <summary>Every cell free.</summary>
	internal static void Clear()
	{
		foreach (Slot s in SlotManager.Instance.Slots)
			s.State = global::Slot.eStatus.FREE;
	}

	/// <summary>A copy of card id, changed.</summary>
	internal static sCardData Card(int id, Action<sCardData> change = null)
	{
		sCardData card = RunTimeData.CardData[id].CloneAll();
		if (change != null)
			change(card);
		return card;
	}

	/// <summary>Puts a card on a cell as a move of that side does (Slot.setData, the score).</summary>
	internal static Slot Place(int row, int col, sCardData card, bool player)
	{
		Slot slot = Slot(row, col);
		SlotManager.Instance.CardDragOnThisTurn = false;
		slot.PlayerOwn = player;
		slot.setData(card);
		SlotManager.Instance.CardDragOnThisTurn = false;
		if (player)
			RoundManager.Instance.putCardJ1();
		else
			RoundManager.Instance.putCardJ2();
		return slot;
	}

	internal static void Click(string name) { GameObject.Find(name).SendMessage("OnClick"); }

	internal static Slot Slot(int row, int col) { return SlotManager.Instance.getThisSlot(row, col); }

	/// <summary>Runs frames until the condition holds (at most max frames); tells whether it holds.</summary>
	internal static bool Until(Func<bool> condition, int max = 3000)
	{
		for (int i = 0; i < max && !condition(); i++)
			GameHost.Frames(1);
		return condition();
	}

	/// <summary>The player may drag a card: their turn, the cards unlocked.</summary>
	internal static bool PlayerMayPlay() { return Application.loadedLevelName == "Game" && Game.playerTurn && !InGameDragableCard.Lock; }

	/// <summary>Drags a hand card onto a cell with the mouse: press on the card, move, hover a frame, release.</summary>
	internal static void Drag(GameObject card, Slot cell)
	{
		Input.mousePosition = card.transform.position;
		Input.SetMouseButton(0, true);
		GameHost.Frames(1);
		Input.mousePosition = cell.transform.position;
		GameHost.Frames(2);
		Input.SetMouseButton(0, false);
		GameHost.Frames(1);
	}

	/// <summary>A cell marked for the conflict choice, or null.</summary>
	internal static Slot ConflictToChoose()
	{
		return SlotManager.Instance.Slots.Cast<Slot>().FirstOrDefault(s => s._clicable && s.transform.FindChild("Conflict").renderer.enabled);
	}

	/// <summary>Plays the player's moves (next hand card onto the first free cell, the first conflict offered) until the match leaves the Game scene.</summary>
	internal static void PlayMatch(int max = 30000)
	{
		for (int f = 0; f < max && Application.loadedLevelName == "Game"; f++)
		{
			Slot choice = Game.playerTurn && InGameDragableCard.Lock ? ConflictToChoose() : null;
			if (choice != null)
				GameHost.Tap(choice.gameObject);
			else if (PlayerMayPlay())
				Drag(GameObject.Find("Cards").GetComponent<Scroller>().getNextFreeCard(), SlotManager.Instance.Slots.Cast<Slot>().First(s =>
					s.State == global::Slot.eStatus.FREE || s.State == global::Slot.eStatus.BONUS_ATT || s.State == global::Slot.eStatus.BONUS_DEF));
			else
				GameHost.Frames(1);
		}
	}
}

public class BattleTests
{
	[Fact]
	public void J5_DragACardPreviewTheOddsChooseTheFirstConflictThenTheComputerPlays()
	{
		GameHost.Launch();
		BattleScene.OpenGame(true);
		BattleScene.Clear();
		sCardData enemy = RunTimeData.CardData[0];
		BattleScene.Place(1, 1, enemy, false);
		BattleScene.Place(1, 3, enemy, false);
		GameObject card = GameObject.Find("DeckCard1");
		Input.mousePosition = card.transform.position;
		Input.SetMouseButton(0, true);
		GameHost.Frames(1);
		Input.mousePosition = BattleScene.Cell(1, 2);
		GameHost.Frames(2);
		Assert.Equal(new[] { "75%", "75%" }, PoolManager.Pools["Game"].GetComponentsInChildren<tk2dTextMesh>().Select(t => t.ShownText));
		Input.SetMouseButton(0, false);
		GameHost.Frames(2);
		Assert.Equal(Slot.eStatus.CARD, BattleScene.Slot(1, 2).State);
		Assert.False(card.activeSelf);
		Assert.Equal("1", GameObject.Find("PlayerScore1").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Same(BattleScene.Slot(1, 1), BattleScene.ConflictToChoose());
		GameHost.Tap(BattleScene.Cell(1, 3));
		Assert.Null(BattleScene.ConflictToChoose());
		Assert.True(BattleScene.Until(() => !Game.playerTurn));
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		Slot[] cards = SlotManager.Instance.Slots.Cast<Slot>().Where(s => s.State == Slot.eStatus.CARD).ToArray();
		Assert.Equal(4, cards.Length);
		Assert.Equal(cards.Count(s => s.PlayerOwn).ToString(), GameObject.Find("PlayerScore1").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Equal(cards.Count(s => !s.PlayerOwn).ToString(), GameObject.Find("PlayerScore2").GetComponent<tk2dTextMesh>().ShownText);
	}
}
