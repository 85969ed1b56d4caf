/*
 * Runs the game through GameHost and EngineHost to check achievement progress, the unlock screens
 * shown when a scene is left, how rewards are paid and saved, and the social and review buttons.
 * Each test starts with GameHost.Launch, sometimes on a folder from GameHost.NewSaveFolder, and
 * launching again on that folder is how a restart is checked against what was saved. Scenes come
 * from builders passed to GameHost.Open or stored in EngineHost.Scenes. Buttons are pressed with
 * GameHost.Tap, and GameHost.Frames then lets frames run. Leave installs the unlock scene and taps
 * a button that leaves the current scene, and Unlocks then walks every unlock screen, recording
 * what each showed and the scene reached.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using C = sAchievementCategory.eCategory;

/// <summary>Achievements, their unlock screen and the social buttons (J26-J28, J33-J36).</summary>
public class AchievementTests
{
	/// <summary>
	/// Tap point for TapOn's button, UnlockScreen's next button and most tests; other buttons sit
	/// at x 300 or 500, away from it.
	/// </summary>
	static readonly Vector3 P = new Vector3(100, 100, 0);

	/// <summary>
	/// Creates a GameObject named name under parent through GameHost.Object and adds a T to it, so
	/// displays and Text can find it by child name.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return GameHost.Object(name, Vector3.zero, parent, 1).AddComponent<T>();
	}

	/// <summary>
	/// The achievement at index in a category's list; resolved counts up toward the goal and reads
	/// -2 once the goal is reached.
	/// </summary>
	static sAchievement A(C category, int index) { return AchievementManager.getThisCategory(category).achievementList[index]; }

	/// <summary>
	/// GameObject.Find skips destroyed, inactive and asset objects, so the named label must be live
	/// in the loaded scene.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().ShownText; }

	// A screen with one button at P, tapped.
	static void TapOn<T>(string scene, System.Action<T> set = null) where T : Button
	{
		// set lets a test fill the button's fields while the scene is built; the three frames
		// after the tap let the press act, including a scene load.
		GameHost.Open(scene, () => { T b = GameHost.Button<T>("B", P); set?.Invoke(b); });
		GameHost.Tap(P);
		GameHost.Frames(3);
	}

	// The unlock screen: DynamicAchievementDisplay with its texts and post button, and the next button.
	static void UnlockScreen()
	{
		// Registers a builder rather than opening a scene, so every load of
		// AchievementManager.UnlockScene gets the Name, Reward and Description labels, a post
		// button at x 300 and the next button at P that Unlocks taps.
		EngineHost.Scenes[AchievementManager.UnlockScene] = () =>
		{
			GameObject d = new GameObject("Unlock");
			foreach (string n in new[] { "Name", "Reward", "Description" })
				Child<tk2dTextMesh>(d, n);
			GameHost.Button<FacebookPostButton>("FBPost", new Vector3(300, 100, 0), d);
			d.AddComponent<DynamicAchievementDisplay>();
			GameHost.Button<ToNextAchievement>("Next", P);
		};
	}

	// Each unlock screen shown ("name: reward"), pressing next on each, then the scene reached.
	static string Unlocks()
	{
		// Loops while the unlock scene is loaded: each pass records the shown name and reward,
		// taps next and runs three frames, which loads the next unlock or moves on. The scene
		// reached is appended last, so a single unlock gives "First win": 300 coins, Unload.
		List<string> seen = new List<string>();
		while (Application.loadedLevelName == AchievementManager.UnlockScene)
		{
			seen.Add(Text("Name") + ": " + Text("Reward"));
			GameHost.Tap(P);
			GameHost.Frames(3);
		}
		seen.Add(Application.loadedLevelName);
		return string.Join(", ", seen);
	}

	/// <summary>
	/// Sets ShogiWheelBackButton.LastScene so the wheel's back button lands in MyProfile, then taps
	/// HomeButton in Shop, the back button in ShogiWheel, or otherwise ContinueMission in EndGame
	/// with itself as _next and an inactive ReviewPanel.
	/// </summary>
	static void Leave(string via)
	{
		UnlockScreen();
		ShogiWheelBackButton.LastScene = "MyProfile";
		if (via == "Home")
			TapOn<HomeButton>("Shop");
		else if (via == "Wheel")
			TapOn<ShogiWheelBackButton>("ShogiWheel");
		else
			TapOn<ContinueMission>("EndGame", c => { c._next = c; c.ReviewPanel = new GameObject("ReviewPanel"); c.ReviewPanel.SetActive(false); });
	}

	/// <summary>
	/// battleFinished and completeDailyQuest run before the list opens; the opening list shows
	/// Mission done and Daily done, with only Daily done starred.
	/// </summary>
	[Fact]
	public void J26_ListShowsACategoryWithStarsAndHiddenOnesOnlyOnceDone()
	{
		GameHost.Launch();
		AchievementManager.completeDailyQuest();
		AchievementManager.battleFinished();
		GameHost.Open("Achievement_2", () =>
		{
			GameObject table = new GameObject("Table");
			table.AddComponent<UITable>();
			GameObject item = new GameObject("Item");
			AchievementItem ai = item.AddComponent<AchievementItem>();
			ai.Title = Child<UILabel>(item, "Title");
			ai.Description = Child<UILabel>(item, "Description");
			ai.Star = Child<UISprite>(item, "Star");
			Resources.Register("Prefab/AchievementItem", item);
			LoadAchievements list = new GameObject("List").AddComponent<LoadAchievements>();
			list.Table = table;
			list.AchievementPrefab = item;
			AchievementCategoryButton b = new GameObject("Battles").AddComponent<AchievementCategoryButton>();
			b.Loader = list;
			b.Category = C.BATTLES;
		});
		// Reads Table's rows in child order as titles joined by commas, with * after a row whose
		// Star shows the star sprite; rows are named "Item : " plus the title, as the lookup below
		// relies on.
		System.Func<string> listed = () =>
		{
			List<string> s = new List<string>();
			foreach (Transform t in GameObject.Find("Table").transform)
			{
				AchievementItem i = t.GetComponent<AchievementItem>();
				s.Add(i.Title.text + (i.Star.spriteName == "star" ? "*" : ""));
			}
			return string.Join(",", s);
		};
		Assert.Equal("Mission done,Daily done*", listed());
		Assert.Equal("Finish the daily quest.", GameObject.Find("Item : Daily done").GetComponent<AchievementItem>().Description.text);

		// Clicking Battles reloads the table with that category: First win is starred from the
		// earlier battleFinished, and Perfect is absent until perfectFight completes it and a new
		// click lists it.
		GameObject.Find("Battles").SendMessage("OnClick");
		GameHost.Frames(1);
		Assert.Equal("First win*,Turner,Online,Fighter,Big turner,Champion", listed());
		AchievementManager.perfectFight();
		GameObject.Find("Battles").SendMessage("OnClick");
		GameHost.Frames(1);
		Assert.Equal("First win*,Perfect*,Turner,Online,Fighter,Big turner,Champion", listed());
	}

	[Fact]
	public void J27_UnlocksDoneBeforeARestartShowWhenLeavingArePaidOnceAndTheProgressIsReadBack()
	{
		// Progress from one launch is read back by the next: First win done (-2), Turner at 1 from
		// one addCardTurned, and Daily done done.
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		AchievementManager.battleFinished();
		AchievementManager.completeDailyQuest();
		AchievementManager.addCardTurned();
		GameHost.Launch(save);
		Assert.Equal(new[] { -2, 1 }, new[] { A(C.BATTLES, 0).resolved, A(C.BATTLES, 2).resolved });
		Assert.Equal(-2, A(C.MISSIONS, 1).resolved);
		// Both unlocks earned before the restart show on leaving through Home, then Unload is
		// reached.
		Leave("Home");
		Assert.Equal("\"First win\": 300 coins, \"Daily done\": 2 token, Unload", Unlocks());

		// After another relaunch the rewards are kept and not paid twice: 300 coins from First win
		// and 5 tokens, the 3 a fresh save has plus 2 from Daily done, with no unlock screen left.
		GameHost.Launch(save);
		Assert.Equal(300u, RunTimeData.Money);
		Assert.Equal(5u, RunTimeData.Token);
		Leave("Home");
		Assert.Equal("Unload", Unlocks());
	}

	[Theory]
	[InlineData("Home", "New card, First win, Perfect, Daily done, Booster, Tweet, Unload")]
	[InlineData("Continue", "Daily done, First win, Perfect, New card, Booster, Tweet, BattleParameters")]
	[InlineData("Wheel", "New card, First win, Perfect, Daily done, Booster, Tweet, MyProfile")]
	public void UnlocksShowInTheLeavingScreensCategoryOrderThenInListOrderWithinOne(string via, string expected)
	{
		GameHost.Launch();
		AchievementManager.tweet();
		AchievementManager.buyBooster();
		AchievementManager.perfectFight();
		AchievementManager.completeDailyQuest();
		AchievementManager.battleFinished();
		AchievementManager.getNewCard();
		Leave(via);
		// The regex strips the quotes and each ": reward" part, leaving names in shown order. The
		// hooks run in an order unlike either result: Home and Wheel start with cards, Continue
		// with missions.
		Assert.Equal(expected, System.Text.RegularExpressions.Regex.Replace(Unlocks(), "\"|: [^,]*", ""));
	}

	/// <summary>
	/// afterRestart is money, tokens and the count of card 9 after relaunching: tweet pays 300
	/// coins, and addCardMaxLvl gives card 9, raising Nb from 1 to 2 when it was already owned; the
	/// reward text follows the language.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.French, "tweet", false, "300 pieces", "300 3 0")]
	[InlineData(SystemLanguage.English, "addCardMaxLvl", false, "Card 9 card", "0 3 1")]
	[InlineData(SystemLanguage.French, "addCardMaxLvl", true, "carte Card 9", "0 3 2")]
	public void EachRewardTypeIsPaidAndSaved(SystemLanguage language, string hook, bool owned, string shown, string afterRestart)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save, language);
		if (owned)
			RunTimeData.PlayerCollection.Add(new sPlayerCard { Card = RunTimeData.CardData[9], Level = 30, Nb = 1 });
		// Invokes the public static hook of that name by reflection with no arguments.
		typeof(AchievementManager).GetMethod(hook).Invoke(null, null);
		Leave("Home");
		Assert.Equal(shown, Text("Reward"));
		GameHost.Launch(save, language);
		sPlayerCard card = RunTimeData.GetPlayerCardFromCardData(9);
		Assert.Equal(afterRestart, RunTimeData.Money + " " + RunTimeData.Token + " " + (card == null ? 0 : card.Nb));
	}

	/// <summary>
	/// PlayerWin is set because completeMission only counts won missions. coinBought, sellCard and
	/// friendAddMe take arguments, and friendAddMe gets the call number 1, 2, and so on, because
	/// its count is not summed.
	/// </summary>
	static void Hook(string hook, int call)
	{
		RunTimeData.PlayerWin = true;
		if (hook == "coinBought")
			AchievementManager.coinBought(8000);
		else if (hook == "sellCard")
			AchievementManager.sellCard(300);
		else if (hook == "friendAddMe")
			AchievementManager.friendAddMe(call);
		else
			typeof(AchievementManager).GetMethod(hook).Invoke(null, null);
	}

	/// <summary>
	/// The hook runs goal-1 times and resolved must equal goal-1, then once more for -2, which a
	/// relaunch on the same save still reads. For example battleFinished: four calls give 4 and the
	/// fifth gives -2; with goal 1 the loop is skipped and 0 is checked first.
	/// </summary>
	[Theory]
	[InlineData("battleFinished", C.BATTLES, 4, 5)]
	[InlineData("perfectFight", C.BATTLES, 1, 1)]
	[InlineData("addCardTurned", C.BATTLES, 2, 10)]
	[InlineData("addMultiPlayerBattle", C.BATTLES, 3, 1)]
	[InlineData("completeMission", C.MISSIONS, 0, 1)]
	[InlineData("completeDailyQuest", C.MISSIONS, 1, 1)]
	[InlineData("buyBooster", C.SHOP, 0, 1)]
	[InlineData("coinBought", C.SHOP, 1, 1)]
	[InlineData("makeFirstPurchase", C.SHOP, 2, 1)]
	[InlineData("sellCard", C.SHOP, 3, 1)]
	[InlineData("spinTheWheel", C.SHOP, 4, 1)]
	[InlineData("getNewCard", C.CARDS, 0, 1)]
	[InlineData("addCardMaxLvl", C.CARDS, 1, 1)]
	[InlineData("tweet", C.SOCIAL, 0, 1)]
	[InlineData("emailFriend", C.SOCIAL, 1, 1)]
	[InlineData("facebook", C.SOCIAL, 2, 1)]
	[InlineData("review", C.SOCIAL, 3, 1)]
	[InlineData("friendAddMe", C.SOCIAL, 4, 5)]
	public void EachHookAdvancesItsAchievementToItsGoalAndSavesIt(string hook, C category, int index, int goal)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		for (int i = 1; i < goal; i++)
			Hook(hook, i);
		Assert.Equal(goal - 1, A(category, index).resolved);
		Hook(hook, goal);
		Assert.Equal(-2, A(category, index).resolved);
		GameHost.Launch(save);
		Assert.Equal(-2, A(category, index).resolved);
	}

	/// <summary>
	/// With PlayerWin false, completeMission leaves Mission done at 0, and friendAddMe(3) then
	/// friendAddMe(2) leaves 3, not 5.
	/// </summary>
	[Fact]
	public void ALostMissionDoesNotCountAndAFriendCountIsNotAdded()
	{
		GameHost.Launch();
		RunTimeData.PlayerWin = false;
		AchievementManager.completeMission();
		AchievementManager.friendAddMe(3);
		AchievementManager.friendAddMe(2);
		Assert.Equal(new[] { 0, 3 }, new[] { A(C.MISSIONS, 0).resolved, A(C.SOCIAL, 4).resolved });
	}

	/// <summary>
	/// Sign-in fails in this host, so clicking the NMMGPG object must leave no GPGConnect key
	/// saved.
	/// </summary>
	[Fact]
	public void J28_PlayGamesSignInFailsAndNothingIsPushed()
	{
		GameHost.Launch();
		AchievementManager.tweet();
		GameObject go = new GameObject("GPG");
		go.AddComponent<NMMGPG>();
		GameHost.Frames(1);
		go.SendMessage("OnClick");
		GameHost.Frames(2);
		Assert.False(ES2.Exists("GPGConnect"));
	}

	/// <summary>
	/// The subject must appear in the HTML body, which starts with the language's greeting and ends
	/// with the player's name line; a name of one space ends it with the store id instead.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.English, "Bob", "Come join me", "Username : Bob")]
	[InlineData(SystemLanguage.French, "Bob", "Viens me rejoindre", "Pseudo : Bob")]
	[InlineData(SystemLanguage.English, " ", "Come join me", "id=com.example.game")]
	public void J33_EmailButtonComposesTheInvitationAndCountsIt(SystemLanguage language, string name, string start, string end)
	{
		GameHost.Launch(null, language);
		RunTimeData.PublicName = name;
		TapOn<EmailButton>("MyProfile");
		EtceteraEmail mail = Assert.Single(EtceteraAndroid.Emails);
		Assert.Contains(mail.Subject, mail.Text);
		Assert.True(mail.IsHtml);
		Assert.StartsWith(start, mail.Text);
		Assert.EndsWith(end, mail.Text);
		// Sending the invitation also completes SOCIAL 1, the emailFriend achievement.
		Assert.Equal(-2, A(C.SOCIAL, 1).resolved);
	}

	/// <summary>
	/// The page both Facebook buttons open, compared against Application.OpenedURLs.
	/// </summary>
	const string FacebookPage = "http://www.facebook.com/pages/Example-Page/000000000000000";

	/// <summary>
	/// The like button at P opens the page and completes SOCIAL 2; the post button, tapped by
	/// object, then pays 250 coins, and the GainPopup clone's Label shows the failure.
	/// </summary>
	[Fact]
	public void J34_LikeOpensThePageAndCountsThenAPostPaysAndItsErrorShowsFailed()
	{
		GameHost.Launch();
		GameHost.GainPopup();
		GameHost.Open("MyProfile", () => { GameHost.Button<FacebookLikeButton>("Like", P); GameHost.Button<FacebookPostButton>("Post", new Vector3(300, 100, 0)); });
		GameHost.Tap(P);
		Assert.Equal(new[] { FacebookPage }, Application.OpenedURLs);
		Assert.Equal(-2, A(C.SOCIAL, 2).resolved);
		GameHost.Tap(GameObject.Find("Post"));
		GameHost.Frames(2);
		Assert.Equal(250u, RunTimeData.Money);
		Assert.Equal("Failed to post message", GameObject.Find("GainPopup(Clone)").transform.FindChild("Label").GetComponent<tk2dTextMesh>().ShownText);
	}

	/// <summary>
	/// With SOCIAL 2 not done, the first post press opens the page and completes it without paying;
	/// the next two presses pay 250 once in all and open no page.
	/// </summary>
	[Fact]
	public void PostLikesUntilTheFacebookAchievementIsDoneThenPaysOncePerButton()
	{
		GameHost.Launch();
		GameHost.GainPopup();
		GameHost.Open("MyProfile", () => GameHost.Button<FacebookPostButton>("Post", P));
		GameHost.Tap(P);
		Assert.Equal(new[] { FacebookPage }, Application.OpenedURLs);
		Assert.Equal(-2, A(C.SOCIAL, 2).resolved);
		Assert.Equal(0u, RunTimeData.Money);
		GameHost.Tap(P);
		GameHost.Tap(P);
		Assert.Equal(250u, RunTimeData.Money);
		Assert.Single(Application.OpenedURLs);
	}

	/// <summary>
	/// Two taps open the Twitter page twice, but SOCIAL 0 completes once and its single unlock pays
	/// 300 coins; after relaunch the TwitterClickedSave key exists and the achievement is still
	/// done.
	/// </summary>
	[Fact]
	public void J35_TwitterOpensThePageEachTimeAndCountsTheFirst()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		TapOn<TwitterFollowButton>("MyProfile");
		GameHost.Tap(P);
		Assert.Equal(2, Application.OpenedURLs.FindAll(u => u == "https://twitter.com/ExampleStudio").Count);
		Assert.Equal(-2, A(C.SOCIAL, 0).resolved);
		Leave("Home");
		Assert.Equal("\"Tweet\": 300 coins, Unload", Unlocks());
		GameHost.Launch(save);
		Assert.True(ES2.Exists("TwitterClickedSave"));
		Assert.Equal(-2, A(C.SOCIAL, 0).resolved);
	}

	/// <summary>
	/// Opens NewMainMenu with a review manager and an inactive TouchToStart panel and returns the
	/// manager; the tests read whether its object stayed active as whether the prompt showed.
	/// </summary>
	static NMMReviewManager Title()
	{
		NMMReviewManager r = null;
		GameHost.Open("NewMainMenu", () =>
		{
			r = new GameObject("Review").AddComponent<NMMReviewManager>();
			r.TouchToStartPanel = new GameObject("TouchToStart");
			r.TouchToStartPanel.SetActive(false);
		});
		return r;
	}

	/// <summary>
	/// At 5 battles the prompt shows and Click opens one store link; after relaunch at 10 battles,
	/// also a multiple of 5, the prompt is hidden and TouchToStart shown, since the review was
	/// done.
	/// </summary>
	[Fact]
	public void J36_TitleReviewPromptOpensTheStoreAndIsGoneOnceReviewed()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		RunTimeData.TotalBattle = 5;
		NMMReviewManager r = Title();
		Assert.True(r.gameObject.activeSelf);
		r.SendMessage("Click");
		Assert.StartsWith("itms-apps://", Assert.Single(Application.OpenedURLs));
		GameHost.Launch(save);
		RunTimeData.TotalBattle = 10;
		r = Title();
		Assert.False(r.gameObject.activeSelf);
		Assert.True(r.TouchToStartPanel.activeSelf);
	}

	/// <summary>
	/// The prompt shows at 5 but not at 4 or 7, the panel shows exactly when the prompt does not,
	/// and TotalBattle only grows when asked: 5 becomes 6.
	/// </summary>
	[Theory]
	[InlineData(4, false, 4)]
	[InlineData(5, true, 6)]
	[InlineData(7, false, 7)]
	public void TitleAsksForAReviewOnEveryFifthBattle(int battles, bool asked, int after)
	{
		GameHost.Launch();
		RunTimeData.TotalBattle = battles;
		NMMReviewManager r = Title();
		Assert.Equal(asked, r.gameObject.activeSelf);
		Assert.Equal(!asked, r.TouchToStartPanel.activeSelf);
		Assert.Equal(after, RunTimeData.TotalBattle);
	}

	// Each press on the result screen: W a win, L a loss, | a restart, R the review done; "P" when
	// the review panel opened, "." when the screen went on.
	[Theory]
	[InlineData("WW", ".P")]
	[InlineData("LW", ".P")]
	[InlineData("LL", "..")]
	[InlineData("WWW", ".P.")]
	[InlineData("W|W", ".P")]
	[InlineData("RWW", "..")]
	public void ResultScreenAsksForAReviewOnAWinFromTheSecondPress(string presses, string expected)
	{
		// W and L set PlayerWin and leave through ContinueMission. WW gives .P because the second
		// press on a win opens the panel; W|W also gives .P, so the press count survives a
		// relaunch, and after R no panel shows.
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		string shown = "";
		foreach (char c in presses)
		{
			if (c == '|')
				GameHost.Launch(save);
			else if (c == 'R')
				AchievementManager.review();
			else
			{
				RunTimeData.PlayerWin = c == 'W';
				Leave("Continue");
				// Find skips inactive objects, so P means EndGame is still loaded with ReviewPanel
				// active.
				shown += Application.loadedLevelName == "EndGame" && GameObject.Find("ReviewPanel") != null ? "P" : ".";
			}
		}
		Assert.Equal(expected, shown);
	}

	/// <summary>
	/// With BattleReviewSave saved as 1, the first tap on a win opens the panel. Do completes
	/// SOCIAL 3 and opens one market link; No changes neither. Either way the panel closes and the
	/// next tap loads BattleParameters.
	/// </summary>
	[Theory]
	[InlineData("Do", -2, 1)]
	[InlineData("No", 0, 0)]
	public void ReviewPanelButtonsCloseItAndTheNextPressGoesOn(string which, int review, int urls)
	{
		GameHost.Launch();
		RunTimeData.PlayerWin = true;
		ES2.Save(1, "BattleReviewSave");
		GameHost.Open("EndGame", () =>
		{
			ContinueMission c = GameHost.Button<ContinueMission>("Continue", P);
			c._next = c;
			c.ReviewPanel = new GameObject("ReviewPanel");
			GameHost.Button<DoReviewButton>("Do", new Vector3(300, 100, 0), c.ReviewPanel).ReviewPanel = c.ReviewPanel;
			GameHost.Button<NoReviewButton>("No", new Vector3(500, 100, 0), c.ReviewPanel).ReviewPanel = c.ReviewPanel;
			c.ReviewPanel.SetActive(false);
		});
		GameHost.Tap(P);
		GameHost.Tap(GameObject.Find(which));
		Assert.Null(GameObject.Find("ReviewPanel"));
		Assert.Equal(review, A(C.SOCIAL, 3).resolved);
		Assert.Equal(urls, Application.OpenedURLs.FindAll(u => u.StartsWith("market://details?id=")).Count);
		GameHost.Tap(P);
		GameHost.Frames(3);
		Assert.Equal("BattleParameters", Application.loadedLevelName);
	}

	/// <summary>
	/// ReviewManager asks once at start and each ReviewNowButton tap asks again. The first tap
	/// completes SOCIAL 3, giving Now flags false, true, true, where the first tap's prompt offers
	/// coins and the second's asks to change the review.
	/// </summary>
	[Fact]
	public void ReviewManagerAsksAtStartAndReviewNowCountsOnlyTheFirst()
	{
		GameHost.Launch();
		GameHost.Open("MyProfile", () => { new GameObject("R").AddComponent<ReviewManager>(); GameHost.Button<ReviewNowButton>("B", P); });
		GameHost.Tap(P);
		Assert.Equal(-2, A(C.SOCIAL, 3).resolved);
		GameHost.Tap(P);
		Assert.Equal(new[] { false, true, true }, EtceteraAndroid.Reviews.ConvertAll(r => r.Now));
		Assert.EndsWith("and get free coins !", EtceteraAndroid.Reviews[1].Message);
		Assert.Equal("Do you want to change your review ?", EtceteraAndroid.Reviews[2].Message);
	}
}
