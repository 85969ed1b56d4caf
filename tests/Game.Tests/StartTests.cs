/*
 * Starts the game through GameHost and checks what the start leaves in RunTimeData, SaveManager
 * and AchievementManager, and what the NewMainMenu title screen does. Tests that save pass the
 * same save folder to two Launch calls, so the second start reads what the first one wrote.
 * OpenTitle builds the title screen's objects by hand and returns its NMMTouchToStart.
 * GameHost.Frames then advances time before the positions, labels and sprites are checked.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FreshStartLoadsTheXmlDeckAndCollectionAndASecondStartReadsTheSave()
	{
		// One folder serves both launches; the fresh start needs it empty so that the XML defaults
		// load.
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Assert.Equal("NewMainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Loader").GetComponent<PGSAndroid>());
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, RunTimeData.PlayerDeck.ConvertAll(c => c.id));
		Assert.Equal(6, RunTimeData.PlayerCollection.Count);
		Assert.Equal(0u, RunTimeData.Money);
		Assert.Equal(3u, RunTimeData.Token);

		// Without the SaveCollection call, the relaunch would not read back either change, Money
		// included.
		RunTimeData.Money += 1234;
		RunTimeData.PlayerCollection[0].Nb = 5;
		SaveManager.SaveCollection();
		GameHost.Launch(save);
		Assert.Equal(1234u, RunTimeData.Money);
		Assert.Equal(5, RunTimeData.PlayerCollection[0].Nb);
	}

	[Fact]
	public void TitleShowsTheCoinsAndTheFirstTapSlidesTheMenuIn()
	{
		GameHost.Launch();
		RunTimeData.Money = 1500;
		NMMTouchToStart title = OpenTitle();
		// After 60 frames the coin label shows 1500, but the buttons stay at the y of -300 set in
		// OpenTitle, because the menu waits for a tap.
		GameHost.Frames(60);
		Assert.Equal("1500", Label("Coins").text);
		Assert.Equal(-300f, title.ButtonBL1.transform.localPosition.y);
		Assert.NotNull(Label("TouchToStart"));

		GameHost.Tap(Vector3.zero);
		GameHost.Frames(60);
		AssertMenuIn(title);
		Assert.Null(Label("TouchToStart"));
		// The label follows Money after one more frame, with no need to reopen the title.
		RunTimeData.Money += 20;
		GameHost.Frames(1);
		Assert.Equal("1520", Label("Coins").text);
	}

	[Fact]
	public void AfterTheFirstVisitTheMenuSlidesInWithoutATapAndFaster()
	{
		GameHost.Launch();
		OpenTitle();
		// This tap marks the first visit; the second OpenTitle then slides the menu in with no tap
		// at all.
		GameHost.Tap(Vector3.zero);
		// The second visit takes 0.35 of the first one's 1.6 s.
		NMMTouchToStart title = OpenTitle();
		GameHost.Frames(18);
		AssertMenuIn(title);
	}

	[Fact]
	public void TitlePlacesTheSunByDayAndTheMoonByNight()
	{
		GameHost.Launch();
		int hour;
		NMMTouchToStart title;
		// The loop reopens the title whenever the hour changed during OpenTitle, so the expected
		// position uses the same hour the title saw.
		do
		{
			hour = DateTime.Now.Hour;
			title = OpenTitle();
		} while (hour != DateTime.Now.Hour);

		// The sun climbs from 8h to 18h; the moon sinks from 19h to 7h, a twelfth an hour.
		bool day = hour >= 8 && hour <= 18;
		// At 13h, f is 5/10 = 0.5, so x = 175 and y = 1007.5. At 3h, f is (31 - 3) % 24 / 12 =
		// 4/12. At 7h, f is 0, and at 19h it is 1.
		float f = day ? (hour - 8) / 10f : (31 - hour) % 24 / 12f;
		Vector3 at = title.SunMoon.transform.localPosition;
		// The last argument checks the value to two decimal places.
		Assert.Equal(-515 + 1380 * f, at.x, 2);
		Assert.Equal(640 + 735 * f, at.y, 2);
		Assert.Equal(!day, NMMTouchToStart.IsNight);
		Assert.Equal(day ? "soleil" : "lune", title.SunMoon.spriteName);
		Assert.Equal(!day, title.StarPanel.activeSelf);
		// Hills is tagged NightElement in OpenTitle, and that tag is what lets the night colour
		// reach it.
		Assert.Equal(day ? Color.white : NMMTouchToStart.NightBlue, GameObject.Find("Hills").GetComponent<UISprite>().color);
	}

	[Fact]
	public void CardIdsArePaddedSoThatCardDataIndexIsTheId()
	{
		GameHost.Launch();
		// There are 204 slots for ids 0 to 203, and ids that have no card leave null gaps such as
		// 13 and 202.
		Assert.Equal(204, RunTimeData.CardData.Count);
		Assert.Null(RunTimeData.CardData[13]);
		Assert.Null(RunTimeData.CardData[202]);
		for (int i = 0; i < RunTimeData.CardData.Count; i++)
			Assert.True(RunTimeData.CardData[i] == null || RunTimeData.CardData[i].id == i);
		Assert.Equal("Card 203", RunTimeData.CardData[203].name);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "Win every stage of mission 1.", "Hello.", "Welcome.", "Mission done")]
	[InlineData(SystemLanguage.French, "Gagnez chaque étape de la mission 1.", "Bonjour.", "Bienvenue.", "Mission finie")]
	public void TheTextFilesFollowTheSystemLanguage(SystemLanguage language, string mission, string dial, string tuto, string achievement)
	{
		GameHost.Launch(language: language);
		Assert.Equal(mission, RunTimeData.MissionIndex[0].description);
		Assert.Equal(dial, RunTimeData.MissionAction[0].phases[0].dialStart[0].line[0]);
		Assert.Equal(tuto, RunTimeData.TutoList[0].dial[0][0]);
		Assert.Equal(achievement, RunTimeData.AchievementList[0].achievementList[0].name);
	}

	[Fact]
	public void AFreshInstallStartsItsTimersNowAndSizesAchievementsFromTheXml()
	{
		GameHost.Launch();
		Assert.True(RunTimeData.FirstLaunch);
		// A fresh install starts its timers at launch, so neither the token nor the card reset is
		// due yet.
		Assert.False(RunTimeData.dateManager.isTokenAvailable());
		Assert.False(RunTimeData.dateManager.isCardResetNeeded());
		Assert.True(ES2.Exists("Timers"));
		Assert.Equal(7, AchievementManager.BattleDone.Length);
		Assert.Equal(5, AchievementManager.SocialDone.Length);
	}

	[Fact]
	public void ASecondStartRestoresDeckTimersDailyAndAchievementsOverTheirDefaults()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		DateTime today = DateTime.Today;
		// Card 0 in slot 0 is swapped for card 5, which turns the ids 0,1,2,3,4 into 5,1,2,3,4.
		RunTimeData.PlayerDeck[0] = RunTimeData.CardData[5];
		SaveManager.SaveDeck();
		// A last token nine hours back makes a token available once the timers are restored.
		RunTimeData.dateManager.LastToken = DateTime.Now.AddHours(-9).Ticks;
		RunTimeData.DailyPhase = 2;
		SaveManager.saveDaily();
		AchievementManager.BattleDone[2] = 4;
		SaveManager.saveAchievement(sAchievementCategory.eCategory.BATTLES);

		GameHost.Launch(save);
		// The saved deck is rebuilt in card id order.
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, RunTimeData.PlayerDeck.ConvertAll(c => c.id));
		Assert.True(RunTimeData.dateManager.isTokenAvailable());
		// If the date changed between the two launches, the saved daily phase resets to 0.
		Assert.Equal(today == DateTime.Today ? 2 : 0, RunTimeData.DailyPhase);
		Assert.Equal(4, AchievementManager.BattleDone[2]);
		// The restored count has to reach the category's achievement entry as well as the
		// BattleDone array.
		Assert.Equal(4, AchievementManager.getThisCategory(sAchievementCategory.eCategory.BATTLES).achievementList[2].resolved);
	}

	private static UILabel Label(string name)
	{
		GameObject go = GameObject.Find(name);
		// Returns null when the object is gone, which is how the test confirms that TouchToStart
		// was removed after the tap.
		return go == null ? null : go.GetComponent<UILabel>();
	}

	/// <summary>
	/// The buttons start at (100, -300) on the left and (600, 200) on the right. Once the menu is
	/// in, the left ones sit at a y of 150, the right ones at an x of -340, and HighBar at an x of
	/// -50.
	/// </summary>
	private static void AssertMenuIn(NMMTouchToStart title)
	{
		foreach (GameObject b in new[] { title.ButtonBL1, title.ButtonBL2, title.ButtonBL4, title.ButtonBL5, title.ButtonBL6 })
			Assert.Equal(150f, b.transform.localPosition.y);
		foreach (GameObject b in new[] { title.ButtonBR1, title.ButtonBR2, title.ButtonBR3, title.ButtonBR4, title.ButtonBR5 })
			Assert.Equal(-340f, b.transform.localPosition.x);
		Assert.Equal(-50f, title.HighBar.transform.localPosition.x);
	}

	/// <summary>Opens NewMainMenu with the title screen's objects, its inspector fields set before it wakes.</summary>
	private static NMMTouchToStart OpenTitle()
	{
		NMMTouchToStart title = null;
		GameHost.Open("NewMainMenu", () =>
		{
			GameObject go = new GameObject("TouchToStart");
			go.SetActive(false);
			go.AddComponent<UILabel>();
			go.AddComponent<TweenAlpha>().to = 0;
			title = go.AddComponent<NMMTouchToStart>();
			title.SunMoon = new GameObject("SunMoon").AddComponent<UISprite>();
			title.SunMoon.spriteName = "soleil";
			title.StarPanel = new GameObject("StarPanel");
			title.StarPanel.SetActive(false);
			title.Camera = new GameObject("Camera").AddComponent<Camera>();
			GameObject hills = new GameObject("Hills");
			hills.tag = "NightElement";
			hills.AddComponent<UISprite>();
			foreach (string name in new[] { "ButtonBL1", "ButtonBL2", "ButtonBL4", "ButtonBL5", "ButtonBL6", "ButtonBR1", "ButtonBR2", "ButtonBR3", "ButtonBR4", "ButtonBR5", "HighBar" })
			{
				GameObject button = new GameObject(name);
				button.transform.localPosition = name.StartsWith("ButtonBL") ? new Vector3(100, -300, 0) : new Vector3(600, 200, 0);
				// Each object name has to match a public field of NMMTouchToStart, or GetField
				// returns null and SetValue throws.
				typeof(NMMTouchToStart).GetField(name).SetValue(title, button);
			}
			GameObject coins = new GameObject("Coins");
			coins.AddComponent<UILabel>();
			coins.AddComponent<NMMCoinLabel>();
			go.SetActive(true);
		});
		return title;
	}
}
