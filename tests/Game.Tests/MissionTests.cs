/*
 * Drives the mission flow from start to finish on GameHost. Each test launches a fresh game and
 * sets the saved mission, phase and daily progress in RunTimeData. It registers scene builders
 * (Missions2, MissionDial, Game) so that the game's own LoadLevel finds the objects it looks up by
 * name. Steps then pass through the chapter books, a row's stage buttons, the dialogue lines and
 * the battle. Assertions read the loaded scene, the shown text and the progress that a second
 * launch on the same save folder restores. Row, Stages and Line find objects by name in the
 * current scene, so they work only after the matching builder has run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>The Missions_2 scene: the chapter books (daily, 0, 1), the mission panel with its twelve rows and pages, the home/back button.</summary>
	static void Missions2()
	{
		// The chapters root and the mission panel are separate roots. HomeOrReturnMission and
		// InstantiateBook are linked to both by the field assignments below.
		GameObject chapters = new GameObject("Chapters"), panel = new GameObject("MissionPanel");
		// Pages carries the FocusOnMission that every Book receives as _focus, and the SpringPanel
		// that it scrolls.
		GameObject pages = BattleScene.Child(panel, "Pages", typeof(SpringPanel), typeof(FocusOnMission));
		GameObject grid = BattleScene.Child(pages, "Grid", typeof(UIGrid));
		// Row(i) reaches these rows by their child index under Grid, so the build order here is
		// the index the tests use.
		for (int i = 0; i < 12; i++)
		{
			GameObject row = BattleScene.Child(grid, "Row" + i);
			BattleScene.Child(row, "Label_title", typeof(UILabel), typeof(ApplyTitle));
			BattleScene.Child(row, "Label_missionDescription", typeof(UILabel), typeof(ApplyDescription));
			BattleScene.Child(row, "char", typeof(UISprite));
			BattleScene.Child(row, "icon", typeof(UISprite));
			// RewardSprite and RewardNumber are assigned as fields rather than found by name.
			// TheListShowsEachMissionsRewardAgainAfterAnotherChapter reads them through this
			// component.
			CreateMissionPhaseButton r = row.AddComponent<CreateMissionPhaseButton>();
			r.RewardSprite = BattleScene.Child(row, "Reward", typeof(UISprite)).GetComponent<UISprite>();
			r.RewardNumber = BattleScene.Child(row, "RewardNumber", typeof(UILabel)).GetComponent<UILabel>();
		}
		// The panel starts inactive, and GameObject.Find skips inactive objects. A
		// Find("MissionPanel") that returns null therefore means no chapter has opened it.
		panel.SetActive(false);
		GameObject home = new GameObject("Home");
		BattleScene.Child(home, "logo", typeof(UISprite));
		HomeOrReturnMission back = home.AddComponent<HomeOrReturnMission>();
		InstantiateBook books = chapters.AddComponent<InstantiateBook>();
		back._startPanel = chapters;
		// The chained assignments make the back button and the book builder share one panel and
		// one grid transform.
		back._missionPanel = books.panelMissions = panel;
		back._grid = books.grid = grid.transform;
		back._bookInitializator = books;
		books.homeButton = back;
		// Three books are built for -1, 0 and 1: -1 is named "Daily", the others "Book0" and
		// "Book1". _numChapter takes the same number. Each book gets a "Lock" child, and the tests
		// check whether it is still present after the game has set up the books.
		books.books = new[] { -1, 0, 1 }.Select(n =>
		{
			GameObject b = BattleScene.Child(chapters, n < 0 ? "Daily" : "Book" + n, typeof(Book));
			BattleScene.Child(b, "Label");
			BattleScene.Child(b, "Lock");
			b.GetComponent<Book>()._numChapter = n;
			b.GetComponent<Book>()._focus = pages.GetComponent<FocusOnMission>();
			return b;
		}).ToArray();
	}

	/// <summary>The MissionDial scene: five lines and the speaker's head and name.</summary>
	static void MissionDial()
	{
		GameObject dial = new GameObject("Dial");
		// Line(i) reads the ShownText of these Line1 to Line5 objects by name.
		for (int i = 1; i <= 5; i++)
			BattleScene.Child(dial, "Line" + i, typeof(tk2dTextMesh));
		GameObject head = new GameObject("SpeakerHead");
		BattleScene.Child(head, "Head", typeof(tk2dSprite));
		BattleScene.Child(BattleScene.Child(head, "NameBox"), "Name", typeof(tk2dTextMesh));
		dial.AddComponent<MissionDial>();
	}

	/// <summary>The Game scene with the tutorial's dialogue box lines.</summary>
	static void Game()
	{
		BattleScene.Build();
		// The tutorial box in the Game scene reuses the names Line1 to Line5, so Line and
		// DialShows read the battle's dialogue as well as MissionDial's. DialBox itself comes from
		// BattleScene.Build.
		foreach (string line in new[] { "Line1", "Line2", "Line3", "Line4", "Line5", "LineMini" })
			BattleScene.Child(GameObject.Find("DialBox"), line, typeof(tk2dTextMesh));
	}

	/// <summary>Launches, registers the scenes of a mission and opens Missions_2 on the given progress.</summary>
	static void Launch(string save, int mission, int phase = 0, int daily = 0)
	{
		// GameHost.Launch restores every static field and resets the engine host. The progress
		// fields and scene registrations must therefore come after it, or they would be
		// overwritten.
		GameHost.Launch(save);
		// The first mission and daily achievements done, so the result screen goes straight on.
		AchievementManager.MissionDone[0] = AchievementManager.MissionDone[1] = -2;
		RunTimeData.CurrentMissionIndex = mission;
		RunTimeData.CurrentPhaseIndex = phase;
		RunTimeData.DailyPhase = daily;
		EngineHost.Scenes["MissionDial"] = MissionDial;
		EngineHost.Scenes["Game"] = Game;
		EngineHost.Scenes["EndGame"] = BattleScene.EndGame;
		GameHost.Open("Missions_2", Missions2);
	}

	/// <summary>
	/// The i-th child of Grid, that is, the i-th row in the order Missions2 built them.
	/// </summary>
	static Transform Row(int i) { return GameObject.Find("Grid").transform.GetChild(i); }

	/// <summary>A row's stage buttons: L locked, P playable, D done.</summary>
	static string Stages(int row)
	{
		string s = "";
		// Walks Button0, Button1 and so on, using the string's length as the next index, until a
		// button is missing. The 11th character of each button's Background sprite name is looked
		// up in "vps" and mapped to L, P or D. For example, characters s, s, p give "DDP". Any
		// other character gives index -1 and throws.
		for (Transform b; (b = Row(row).FindChild("Button" + s.Length)) != null;)
			s += "LPD"["vps".IndexOf(b.FindChild("Background").GetComponent<UISprite>().spriteName[10])];
		return s;
	}

	static void Stage(int row, int phase)
	{
		// Sends OnClick straight to the button, without a hit test. The three frames let a scene
		// load that the click starts complete.
		Row(row).FindChild("Button" + phase).gameObject.SendMessage("OnClick");
		GameHost.Frames(3);
	}

	/// <summary>
	/// Whichever scene is loaded, this reads the ShownText of its LineN object.
	/// </summary>
	static string Line(int i) { return GameObject.Find("Line" + i).GetComponent<tk2dTextMesh>().ShownText; }

	static void Click()
	{
		// A tap well away from the scene's buttons, used to move a dialogue on. The frames after
		// it let a resulting scene change finish.
		GameHost.Tap(new Vector3(1000, 20, 0));
		GameHost.Frames(3);
	}

	/// <summary>The result screen run out, then its continue button.</summary>
	static void Continue()
	{
		// 150 frames at 1/30 s are five seconds of game time, long enough for the result screen to
		// run out before Continue is tapped.
		GameHost.Frames(150);
		GameHost.Tap(GameObject.Find("Continue"));
		GameHost.Frames(3);
	}

	[Fact]
	public void J8_AStageOpensItsLinesAndBattleAndAWinSavesTheNextStageAndReopensTheChapter()
	{
		// The save folder is kept so that the relaunch at the end reads back what the win saved.
		string save = GameHost.NewSaveFolder();
		Launch(save, 1);
		BattleTests.StrongDeck();
		// At mission 1, Book1 still holds its Lock, and clicking it leaves the panel closed.
		Assert.NotNull(GameObject.Find("Book1").transform.FindChild("Lock"));
		BattleScene.Click("Book1");
		Assert.Null(GameObject.Find("MissionPanel"));
		BattleScene.Click("Book0");
		// Chapter 0 shows mission 0 fully done and mission 1 with only its first stage playable.
		// Row 2, beyond the progress, is hidden.
		Assert.Equal(new[] { "DD", "PL" }, new[] { Stages(0), Stages(1) });
		Assert.False(Row(2).gameObject.activeSelf);
		// A locked stage's button leaves Missions_2 loaded.
		Stage(1, 1);
		Assert.Equal("Missions_2", Application.loadedLevelName);
		Stage(1, 0);
		Assert.Equal(new[] { "MissionDial", "Hello.", "Let us fight." }, new[] { Application.loadedLevelName, Line(1), Line(2) });
		Click();
		Assert.Equal("Game", Application.loadedLevelName);
		BattleScene.PlayMatch();
		Assert.Equal(new[] { "MissionDial", "Well done." }, new[] { Application.loadedLevelName, Line(1) });
		Click();
		Assert.Equal("EndGame", Application.loadedLevelName);
		Continue();
		Assert.Equal("Missions_2", Application.loadedLevelName);
		Assert.Equal(new[] { "DD", "DP" }, new[] { Stages(0), Stages(1) });
		Assert.Equal(new[] { 0, 1 }, BattleScene.FreeBattle(2));
		GameHost.Launch(save);
		// Launch resets the statics, so mission 1 phase 1 here can only come from the save: the
		// win stored the next stage.
		Assert.Equal(new[] { 1, 1 }, new[] { RunTimeData.CurrentMissionIndex, RunTimeData.CurrentPhaseIndex });
	}

	/// <summary>
	/// Polls until the Game scene's DialBox exists and its first line reads the text. Because of
	/// the &amp;&amp; order, Line(1) is not read before the box is up.
	/// </summary>
	static bool DialShows(string line) { return BattleScene.Until(() => GameObject.Find("DialBox") != null && Line(1) == line); }

	[Fact]
	public void J2_TheFirstStageIsTheScriptedTutorialAndCompletesAsAStage()
	{
		// A null save launches on a new folder, so the progress comes only from the arguments.
		Launch(null, 0);
		BattleScene.Click("Book0");
		Assert.Equal("PL", Stages(0));
		Stage(0, 0);
		Click();
		Assert.True(RunTimeData.InTuto);
		// The tutorial's board is fixed: a blocked cell at (0,3), an enemy card with id 1 at
		// (1,1), and a glowing target at (1,2).
		Assert.Equal(Slot.eStatus.BLOCK, BattleScene.Slot(0, 3).State);
		Assert.True(DialShows("Welcome."));
		Click();
		Assert.True(DialShows("Drop the glowing card on the glowing cell."));
		Assert.False(BattleScene.Slot(1, 1).PlayerOwn);
		Assert.Equal(1, BattleScene.Slot(1, 1).Card.id);
		Click();
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		Assert.Equal(Slot.eStatus.GLOW, BattleScene.Slot(1, 2).State);
		GameObject card = GameObject.Find("DeckCard1");
		// A drop on a cell that is not glowing is refused and leaves that cell FREE. The same card
		// then lands on the glowing cell as card 0.
		BattleScene.Drag(card, BattleScene.Slot(2, 2));
		Assert.Equal(Slot.eStatus.FREE, BattleScene.Slot(2, 2).State);
		BattleScene.Drag(card, BattleScene.Slot(1, 2));
		Assert.Equal(0, BattleScene.Slot(1, 2).Card.id);
		Assert.True(DialShows("Your card attacks along its arrows."));
		Click();
		Assert.True(DialShows("Board cleared."));
		Assert.Equal(Slot.eStatus.FREE, BattleScene.Slot(1, 2).State);
		Click();
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "MissionDial"));
		Assert.Equal("Well done.", Line(1));
		Click();
		Assert.Equal("Missions_2", Application.loadedLevelName);
		// The tutorial flag is cleared after the stage, and the stage counts as a done first stage
		// of mission 0.
		Assert.False(RunTimeData.InTuto);
		Assert.Equal("DP", Stages(0));
	}

	[Fact]
	public void J9_TheThirdDailyWinPays1500AndLocksTheDailyBookForTheDay()
	{
		string save = GameHost.NewSaveFolder();
		// daily = 2 starts on the third daily stage, so the book shows two stages done and one
		// playable.
		Launch(save, 0, 0, 2);
		BattleTests.StrongDeck();
		BattleScene.Click("Daily");
		Assert.Equal("DDP", Stages(0));
		Assert.Equal(new[] { "Daily Quest", "1500" }, new[] { Row(0).FindChild("Label_title").GetComponent<UILabel>().text, Row(0).GetComponent<CreateMissionPhaseButton>().RewardNumber.text });
		// The daily book fills only the first row.
		Assert.False(Row(1).gameObject.activeSelf);
		Stage(0, 2);
		Assert.Equal("Game", Application.loadedLevelName);
		BattleScene.PlayMatch();
		// After the win, DailyPhase has moved to 4 and the opponent's deck level was 45.
		Assert.Equal(new object[] { "EndGame", 4, 45 }, new object[] { Application.loadedLevelName, RunTimeData.DailyPhase, RunTimeData.BattleParam.lvlDeck });
		Continue();
		// The reward is 1500 plus an amount within ten percent of 720. Integer division gives 648
		// and 792, so Money must lie between 2148 and 2292.
		Assert.InRange(RunTimeData.Money, 1500u + 720 * 9 / 10, 1500u + 720 * 11 / 10);
		Assert.Equal("Missions_2", Application.loadedLevelName);
		// The daily book now holds its Lock, and clicking it earlier did not open the panel.
		Assert.NotNull(GameObject.Find("Daily").transform.FindChild("Lock"));
		Assert.Null(GameObject.Find("MissionPanel"));
		Assert.Equal(new[] { 0, 4 }, BattleScene.FreeBattle(5));
		GameHost.Launch(save);
		// The relaunch keeps DailyPhase at 4, so the lock lasts across a new process.
		Assert.Equal(4, RunTimeData.DailyPhase);
	}

	[Theory]
	[InlineData(3, 2, 2, "DDD", true)]
	[InlineData(3, 2, 3, "DDPL", true)]
	[InlineData(12, 0, 11, "DDD", false)]
	public void StagesShowDoneUpToTheSavedStageAndChaptersOpenFromTheirFirstMission(int mission, int phase, int row, string stages, bool chapter1Locked)
	{
		// In the second case, mission 3 phase 2 shows row 3 as two stages done, one playable and
		// one locked. In the third, mission 12 has opened chapter 1 and every stage of row 11 is
		// done.
		Launch(null, mission, phase);
		Assert.Equal(chapter1Locked, GameObject.Find("Book1").transform.FindChild("Lock") != null);
		BattleScene.Click("Book0");
		Assert.Equal(stages, Stages(row));
	}

	[Theory]
	[InlineData(2, 2, 2, 2, 3, 0, 0, 3, 2)]
	[InlineData(4, 1, 4, 1, 5, 0, 0, 5, 1)]
	[InlineData(3, 2, 1, 0, 3, 2, 0, 3, 1)]
	[InlineData(19, 1, 19, 1, 19, 2, 2500, 3, 1)]
	public void AWonStageMovesTheSavedProgressOnlyFromTheFrontierAndTheLastStagePaysTheReward(int mission, int phase, int played, int playedPhase, int missionAfter, int phaseAfter, int coins, int tokens, int card5)
	{
		// Each case saves a frontier, wins the stage given by played and playedPhase, then
		// relaunches. In the third case, stage 1/0 lies behind the saved 3/2, and the relaunch
		// still reads 3/2. In the last case, winning 19/1 at the frontier moves it to 19/2, and
		// the relaunch finds 2500 coins.
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		RunTimeData.CurrentMissionIndex = mission;
		RunTimeData.CurrentPhaseIndex = phase;
		// The frontier is written to the save before IncrementMission, so the win is compared
		// against saved progress.
		SaveManager.SaveCurrentMission();
		RunTimeData.NumMission = played;
		RunTimeData.NumPhase = playedPhase;
		RunTimeData.IncrementMission();
		// Launch restores the statics, so every value asserted next has come through the save
		// folder.
		GameHost.Launch(save);
		Assert.Equal(new[] { missionAfter, phaseAfter, coins, tokens, card5 }, new[] { RunTimeData.CurrentMissionIndex, RunTimeData.CurrentPhaseIndex, (int)RunTimeData.Money, (int)RunTimeData.Token, RunTimeData.GetPlayerCardFromCardData(5).Nb });
	}

	/// <summary>The Game scene of a mission stage.</summary>
	static void OpenStage(int mission, int phase, bool playerFirst = true)
	{
		// A fresh launch on a new folder; the flags below mark the battle as a stage of the given
		// mission.
		GameHost.Launch();
		RunTimeData.InMission = true;
		RunTimeData.NumMission = mission;
		RunTimeData.NumPhase = phase;
		BattleScene.OpenGame(playerFirst);
	}

	[Theory]
	[InlineData(1, 0, 2, 0, 0)]
	[InlineData(1, 1, 0, 1, 12)]
	public void AStageBeforeTheLastIsOneDecidingRoundAndAPredefinedBoardIsLaidAsWritten(int mission, int phase, int rounds, int theme, int free)
	{
		OpenStage(mission, phase);
		// Mission 1 phase 0 opens with two rounds already counted. Phase 1 opens with none, on
		// theme 1, with 12 free cells and a fixed block and bonus cells.
		Assert.Equal(new[] { rounds, theme }, new[] { RoundManager.Instance.NbRoundDone, SlotManager.Instance.iRessources });
		// The free-cell count is checked only where the case gives one.
		if (free > 0)
			Assert.Equal(free, SlotManager.Instance.Slots.Cast<Slot>().Count(s => s.State == Slot.eStatus.FREE));
		if (mission == 1 && phase == 1)
			Assert.Equal(new[] { Slot.eStatus.BLOCK, Slot.eStatus.BONUS_ATT, Slot.eStatus.BONUS_DEF }, new[] { BattleScene.Slot(0, 1).State, BattleScene.Slot(1, 1).State, BattleScene.Slot(2, 2).State });
	}

	[Theory]
	[InlineData(1, 0, "EndGame", 10)]
	[InlineData(12, 2, "MissionDial", 130)]
	public void ALostStageOffersARetryOfItsLinesButMission12Stage2AdvancesAnyway(int mission, int phase, string scene, int progressAfter)
	{
		// false gives the computer the first move, and Clear empties the board before the scripted
		// turns.
		OpenStage(mission, phase, false);
		BattleScene.Clear();
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		// These scenes are registered here because losing leaves Game for one of them.
		EngineHost.Scenes["MissionDial"] = MissionDial;
		EngineHost.Scenes["EndGame"] = BattleScene.EndGame;
		// progressAfter is mission × 10 + phase after the loss. Case (1,0) stays at 10. Case
		// (12,2) ends at 130, that is mission 13 phase 0, so that stage advanced.
		RunTimeData.CurrentMissionIndex = mission;
		RunTimeData.CurrentPhaseIndex = phase;
		// The computer's first card counts; in a best of three its first round is lost at once.
		RoundManager match = RoundManager.Instance;
		// If no round is counted yet, nine computer cards and roundFinished close the first round,
		// and nine more follow. Otherwise eight follow. The player's single drag onto the first
		// free cell then ends the match.
		int left = 8;
		if (match.NbRoundDone == 0)
		{
			for (int i = 0; i < 9; i++)
				match.putCardJ2();
			match.roundFinished();
			left = 9;
		}
		for (int i = 0; i < left; i++)
			match.putCardJ2();
		BattleScene.Drag(BattleScene.Hand(BattleScene.Card(0)), SlotManager.Instance.Slots.Cast<Slot>().First(s => s.State == Slot.eStatus.FREE));
		Assert.True(BattleScene.Until(() => Application.loadedLevelName != "Game"));
		GameHost.Frames(3);
		Assert.Equal(new object[] { scene, false, progressAfter }, new object[] { Application.loadedLevelName, RunTimeData.PlayerWin, RunTimeData.CurrentMissionIndex * 10 + RunTimeData.CurrentPhaseIndex });
		// After the result screen, the lost stage goes back to its opening line rather than on.
		if (scene == "EndGame")
		{
			Continue();
			Assert.Equal(new[] { "MissionDial", "Hello." }, new[] { Application.loadedLevelName, Line(1) });
		}
	}

	[Fact]
	public void TheSecondTutorialStageRefusesCard203AsTheFightChosenWinsItAndPaysMission0sReward()
	{
		string save = GameHost.NewSaveFolder();
		Launch(save, 0, 1);
		BattleScene.Click("Book0");
		Stage(0, 1);
		Click();
		// The second tutorial stage starts with card 203 at (0,1) and card 2 at (1,2).
		Assert.Equal(new[] { 203, 2 }, new[] { BattleScene.Slot(0, 1).Card.id, BattleScene.Slot(1, 2).Card.id });
		Assert.True(DialShows("Several enemies: pick the one to fight."));
		Click();
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		// Card 3 at (1,1) borders both enemies, which raises a choice of fight.
		BattleScene.Drag(GameObject.Find("DeckCard3"), BattleScene.Slot(1, 1));
		Assert.True(BattleScene.Until(() => BattleScene.ConflictToChoose() != null));
		// Tapping (0,1) leaves the choice open, so card 203 is refused. Tapping (1,2) picks that
		// fight, and both enemies end up as the player's.
		GameHost.Tap(BattleScene.Cell(0, 1));
		Assert.NotNull(BattleScene.ConflictToChoose());
		GameHost.Tap(BattleScene.Cell(1, 2));
		Assert.True(DialShows("The tutorial is over."));
		Assert.True(BattleScene.Slot(1, 2).PlayerOwn && BattleScene.Slot(0, 1).PlayerOwn);
		Click();
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "MissionDial"));
		Click();
		Assert.Equal("DD", Stages(0));
		GameHost.Launch(save);
		// Finishing mission 0 leaves the relaunch at mission 1 phase 0 with 500 coins.
		Assert.Equal(new[] { 1, 0, 500 }, new[] { RunTimeData.CurrentMissionIndex, RunTimeData.CurrentPhaseIndex, (int)RunTimeData.Money });
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(1, 0)]
	public void TheDailyPhaseIsKeptOnTheSameCalendarDayAndStartsAgainOnAnotherDay(int daysAgo, int phase)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		RunTimeData.DailyPhase = 2;
		// The save holds daily phase 2. LastDaily is then moved back daysAgo days. The first
		// launch reads 2 on the same day and 0 a day later, and the second launch checks that the
		// result holds.
		SaveManager.saveDaily();
		RunTimeData.dateManager.LastDaily = DateTime.Now.AddDays(-daysAgo).Ticks;
		for (int i = 0; i < 2; i++)
		{
			GameHost.Launch(save);
			Assert.Equal(phase, RunTimeData.DailyPhase);
		}
	}

	[Theory]
	[InlineData(20, 0, 15)]
	[InlineData(20, 1, 20)]
	[InlineData(20, 2, 22)]
	[InlineData(2, 1, 5)]
	public void ADailyOpponentIsBuiltAroundThePlayersDeckLevel(int level, int stage, int opponent)
	{
		// Mission -1 is the daily book. The collection's levels are set before the wait for the
		// player's turn, and lvlDeck is asserted against them: for instance, level 20 gives 15, 20
		// and 22 for stages 0, 1 and 2.
		OpenStage(-1, stage, false);
		foreach (sPlayerCard card in RunTimeData.PlayerCollection)
			card.Level = level;
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		Assert.Equal(opponent, RunTimeData.BattleParam.lvlDeck);
	}

	[Theory]
	[InlineData(12, "Mission 13")]
	[InlineData(-1, "Daily Quest")]
	public void BackFromABattleTheChapterHoldingThePlayedMissionReopens(int played, string title)
	{
		Launch(null, 12);
		// With BattleToMission set, reopening Missions_2 shows the chapter of NumMission. Mission
		// 12 opens chapter 1, whose first row is "Mission 13". -1 opens the daily book.
		RunTimeData.BattleToMission = true;
		RunTimeData.NumMission = played;
		GameHost.Open("Missions_2", Missions2);
		Assert.Equal(title, Row(0).FindChild("Label_title").GetComponent<UILabel>().text);
	}

	[Theory]
	[InlineData(0, 5, 5)]
	[InlineData(1, 20, 7)]
	[InlineData(-1, 5, 0)]
	public void AChapterScrollsToThePageOfTheCurrentMissionOrItsLast(int book, int mission, int page)
	{
		GameHost.Launch();
		RunTimeData.CurrentMissionIndex = mission;
		// A bare Pages object, with no grid, is enough for init to set the SpringPanel target.
		GameObject pages = BattleScene.Child(null, "Pages", typeof(SpringPanel));
		pages.AddComponent<FocusOnMission>().init(book);
		// Each page is 1680 units wide. Book 0 at mission 5 targets -8400, book 1 at mission 20
		// targets page 7 (-11760), and the daily book stays at 0.
		Assert.Equal(-1680 * page, pages.GetComponent<SpringPanel>().target.x);
	}

	[Fact]
	public void TheListShowsEachMissionsRewardAgainAfterAnotherChapter()
	{
		Launch(null, 12);
		// Opening chapter 1 first makes the rows hold that chapter's values before chapter 0 is
		// reopened.
		BattleScene.Click("Book1");
		BattleScene.Click("Home");
		BattleScene.Click("Book0");
		Func<int, CreateMissionPhaseButton> row = i => Row(i).GetComponent<CreateMissionPhaseButton>();
		// Rows 0, 4 and 8 of chapter 0 show a coin with "500" at scale 0.6, and then two rewards
		// with no number at scale 1.
		Assert.Equal(new[] { "coin", "jeton_gold", "ressource-carte-reward" }, new[] { 0, 4, 8 }.Select(i => row(i).RewardSprite.spriteName));
		Assert.Equal(new[] { "500", "", "" }, new[] { 0, 4, 8 }.Select(i => row(i).RewardNumber.text));
		Assert.Equal(new[] { 0.6f, 1f, 1f }, new[] { 0, 4, 8 }.Select(i => row(i).RewardSprite.transform.localScale.x));
	}
}
