/*
 * Checks the small screens: tutorial slides, ranking, profile statistics, the encyclopedia prompt,
 * the music settings and the credits. Each scene is built in code inside GameHost.Open. NGUI
 * objects are clicked by SendMessage through Click, and tk2d buttons are pressed with
 * GameHost.Tap. Slide<T> fills a slide's public fields by reflection, so the slide scripts run
 * without the scene's assets. Persistence is checked by launching again on the same save folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>How-to-play slides, rank, profile statistics, encyclopedia link, music, credits.</summary>
public class SmallScreensTests
{
	private static tk2dTextMesh Text(string name, GameObject parent, string text = "")
	{
		// The label is made at the origin, under parent when one is given, and starts with the
		// given text.
		tk2dTextMesh mesh = GameHost.Object(name, Vector3.zero, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	// NGUI's camera sends OnClick to the touched widget.
	private static void Click(GameObject go)
	{
		// Three frames follow the click so that scene loads or popups it triggers have happened
		// before the caller asserts.
		go.SendMessage("OnClick");
		GameHost.Frames(3);
	}

	// A slide as the Tuto scene holds it: each inspector field gets an object of its own (with a
	// widget to tween), and the scene's first tween hands over to the slide's own loop.
	private static T Slide<T>(GameObject parent) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent.transform;
		T slide = go.AddComponent<T>();
		// The no-argument GetFields returns public fields only, and each one gets a child object
		// named after it as raw material.
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			GameObject part = new GameObject(f.Name);
			part.transform.parent = go.transform;
			if (f.FieldType == typeof(List<Transform>))
			{
				// A zero-duration TweenAlpha finishes on its first update and calls Reset on the
				// slide, which is what sets the slide's loop going.
				TweenAlpha first = part.AddComponent<TweenAlpha>();
				first.duration = 0;
				first.eventReceiver = go;
				first.callWhenFinished = "Reset";
				f.SetValue(slide, new List<Transform> { part.transform });
			}
			else if (f.FieldType == typeof(UISprite[]))
				f.SetValue(slide, Enumerable.Range(0, 6).Select(i => new GameObject("Point" + i).AddComponent<UISprite>()).ToArray());
			else if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform))
			{
				part.AddComponent<UISprite>();
				// The cast to object gives both branches of the conditional a common type for
				// SetValue.
				f.SetValue(slide, f.FieldType == typeof(GameObject) ? (object)part : part.transform);
			}
			else
				f.SetValue(slide, part.AddComponent(f.FieldType));
		}
		return slide;
	}

	private static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name).GetValue(owner);
	}

	[Fact]
	public void TutoSlidesLoopTheDotsFollowTheScrollAndBackEndsTheFirstLaunch()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		MonoBehaviour[] slides = null;
		TutoPoints points = null;
		GameObject back = null;
		// Console output is captured so the test can reject any "Error:" line, and the finally
		// restores stdout even when an assertion throws.
		StringWriter console = new StringWriter();
		TextWriter stdout = Console.Out;
		// rounds counts how often each slide's loop comes round, and lowest keeps the smallest
		// player number seen. shown starts true wherever a label is visible at the start, so that
		// first sight is not counted; only Tuto1's arrow starts false.
		int[] rounds = new int[6];
		int[] lowest = Enumerable.Repeat(int.MaxValue, 6).ToArray();
		bool[] shown = { true, false, true, true, true, true };
		Console.SetOut(console);
		try
		{
			GameHost.Open("Tuto", () =>
			{
				GameObject root = new GameObject("Tuto");
				slides = new MonoBehaviour[] { Slide<Tuto0>(root), Slide<Tuto1>(root), Slide<Tuto2>(root), Slide<Tuto3>(root), Slide<Tuto4>(root), Slide<Tuto5>(root) };
				points = Slide<TutoPoints>(root);
				back = new GameObject("TutoButtonBack");
				back.AddComponent<TutoButtonBack>();
			});
			// Frame by frame, count the times a loop comes round: Tuto1's arrow turns green when the
			// card lands, Tuto2-5 show the clash numbers again after hiding them.
			for (int f = 0; f < 30 * 25; f++)
			{
				GameHost.Frames(1);
				for (int i = 1; i < 6; i++)
				{
					bool on = i == 1 ? Field<UISprite>(slides[1], "Arrow").color == Color.green : Field<UILabel>(slides[i], "PlayerLabel").gameObject.activeSelf;
					if (on && !shown[i])
						rounds[i]++;
					shown[i] = on;
					// TryParse skips frames where the label holds no number.
					if (on && i > 1 && int.TryParse(Field<UILabel>(slides[i], "PlayerLabel").text, out int shownValue))
						lowest[i] = Math.Min(lowest[i], shownValue);
				}
			}
		}
		finally { Console.SetOut(stdout); }
		Assert.DoesNotContain("Error:", console.ToString());
		// Over the 750 frames Tuto1 must come round at least twice and Tuto2 to Tuto5 at least
		// once each.
		Assert.True(rounds[1] >= 2 && rounds.Skip(2).All(n => n >= 1));
		// Tuto2-5's player number counts down to the value drawn: 6 to 4 or 5, 5 to 4, 7 to 5 or 6, 8 to 6 or 7.
		Assert.True(lowest[2] >= 4 && lowest[3] >= 4 && lowest[4] >= 5 && lowest[5] >= 6);
		// Tuto0: wind, water, fire, earth, 3 s each, then wind again.
		Assert.Equal(0f, Field<GameObject>(slides[0], "Earth").GetComponent<UISprite>().color.a);
		Assert.Equal(1f, Field<GameObject>(slides[0], "Wind").GetComponent<UISprite>().color.a);

		// Scrolling the points object to x -3000 must turn the third dot gold (255, 215, 0) and
		// leave the other five white.
		points.transform.localPosition = new Vector3(-3000, 0, 0);
		GameHost.Frames(1);
		Assert.Equal(new Color32(255, 215, 0, 255), (Color32)points.Points[2].color);
		Assert.Equal(5, points.Points.Count(p => p.color == Color.white));

		Click(back);
		Assert.Equal("NewMainMenu", Application.loadedLevelName);
		// The back button ends the first launch, and the saved flag keeps it ended after the
		// relaunch.
		Assert.False(RunTimeData.FirstLaunch);
		GameHost.Launch(save);
		Assert.False(RunTimeData.FirstLaunch);
	}

	/// <summary>
	/// BATTLE and ARENA go through MainMenuButton; a null type uses NMMFirstLoadSceneButton with
	/// Scene "Missions_2".
	/// </summary>
	[Theory]
	[InlineData("BATTLE", "Game")]
	[InlineData("ARENA", "MultiplayerLobby")]
	[InlineData(null, "Missions_2")]
	public void OnAFirstLaunchTheChosenScreenWaitsBehindTheSlidesOnce(string type, string scene)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		GameObject entry = null;
		Action menu = () => GameHost.Open("MainMenu", () =>
		{
			entry = GameHost.Object("Entry", new Vector3(500, 500, 0));
			if (type == null)
				entry.AddComponent<NMMFirstLoadSceneButton>().Scene = scene;
			else
			{
				entry.AddComponent<tk2dSprite>();
				MainMenuButton button = entry.AddComponent<MainMenuButton>();
				button._clicable = true;
				button._type = (MainMenuButton.eType)Enum.Parse(typeof(MainMenuButton.eType), type);
			}
		});
		// The NGUI button is clicked, the tk2d one is tapped; both are followed by three frames.
		Action press = () => { if (type == null) Click(entry); else { GameHost.Tap(entry); GameHost.Frames(3); } };
		EngineHost.Scenes["Tuto"] = () => new GameObject("TutoButtonBack").AddComponent<TutoButtonBack>();

		menu();
		press();
		Assert.Equal("Tuto", Application.loadedLevelName);
		Click(GameObject.Find("TutoButtonBack"));
		Assert.Equal(scene, Application.loadedLevelName);

		GameHost.Launch(save);
		// On the second launch Tuto builds nothing. A fresh detour through the slides would leave
		// the level at Tuto and fail the assertion.
		EngineHost.Scenes["Tuto"] = () => { };
		menu();
		press();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	/// <summary>
	/// Each row gives points, the current and next titles, the bar text and the foreground's x
	/// scale. Examples: 49 shows "49/50" at 0.98, 50 starts the next band at "50/125" = 0.4, and
	/// 825 shows "825" at full fill.
	/// </summary>
	[Theory]
	[InlineData(49, "Novice", "Veteran", "49/50", 0.98f)]
	[InlineData(50, "Veteran", "Strategist", "50/125", 0.4f)]
	[InlineData(824, "Champion", "Legend", "824/825", 824f / 825f)]
	[InlineData(825, "Legend", "Legend", "825", 1f)]
	public void RankingShowsTheTitleAndTheBarToTheNextThreshold(int points, string title, string next, string bar, float fill)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		RunTimeData.MultiGame = points;
		// The points are saved and the game relaunched, so RankingDisplay reads the value from the
		// save.
		SaveManager.saveMultiGame();
		GameHost.Launch(save);
		GameObject root = null;
		GameHost.Open("MyProfile", () =>
		{
			root = new GameObject("Ranking");
			Text("Rank", root);
			Text("Current", root);
			Text("Next", root);
			GameObject barObject = GameHost.Object("Bar", Vector3.zero, root);
			Text("State", barObject);
			GameHost.Object("foreground", Vector3.zero, barObject, 50);
			GameHost.Object("background", Vector3.zero, barObject, 200);
			root.AddComponent<RankingDisplay>();
		});
		Assert.Equal(title, root.transform.FindChild("Rank").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Equal(title, root.transform.FindChild("Current").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Equal(next, root.transform.FindChild("Next").GetComponent<tk2dTextMesh>().ShownText);
		Transform barTransform = root.transform.FindChild("Bar");
		Assert.Equal(bar, barTransform.FindChild("State").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Equal(fill, barTransform.FindChild("foreground").localScale.x, 4);
	}

	[Fact]
	public void ProfileStatisticsAppendCollectionAchievementAndMissionFigures()
	{
		GameHost.Launch();
		RunTimeData.CurrentMissionIndex = 4;
		List<sAchievement> all = RunTimeData.AchievementList.SelectMany(c => c.achievementList).ToList();
		// The first achievement and the first hidden one are marked resolved with -2. The expected
		// numerator is 2 while the denominator counts only non-hidden achievements.
		all[0].resolved = -2;
		all.First(a => a.hidden).resolved = -2;
		GameObject stats = null;
		GameHost.Open("MyProfile", () =>
		{
			stats = new GameObject("Stats");
			Text("missions", stats, "Missions: ");
			Text("collection", stats, "Cards: ");
			Text("achievement", stats, "Achievements: ");
			stats.AddComponent<StatDisplayer>();
		});
		// StatDisplayer appends its figures to each label's existing text; a fresh launch shows 6
		// cards.
		Assert.Equal("Cards: 6", stats.transform.FindChild("collection").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Equal("Achievements: 2/" + all.Count(a => !a.hidden), stats.transform.FindChild("achievement").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Equal("Missions: 4/" + RunTimeData.MissionIndex.Count, stats.transform.FindChild("missions").GetComponent<tk2dTextMesh>().ShownText);
	}

	[Theory]
	[InlineData("MyProfile")]
	[InlineData("Community")]
	public void TheEncyclopediaButtonAsksFirstThenYesOpensTheEncyclopediaAndNoCloses(string scene)
	{
		GameHost.Launch();
		// The YesNoPopup prefab is built and registered before the scene opens: its question label
		// is named "Text", and its YES and NO buttons are made children of it.
		GameObject popup = new GameObject("YesNoPopup");
		Text("Text", popup);
		GameHost.Button<Button>("YES", new Vector3(800, 300, 0)).transform.parent = popup.transform;
		GameHost.Button<Button>("NO", new Vector3(1200, 300, 0)).transform.parent = popup.transform;
		popup.AddComponent<YesNoPopup>();
		Resources.Register("Prefab/Popup/YesNoPopup", popup);
		Shogipedia button = null;
		GameHost.Open(scene, () =>
		{
			new GameObject("Camera").AddComponent<Camera>();
			button = GameHost.Button<Shogipedia>("Encyclopedia", new Vector3(500, 1000, 0));
		});

		// NO goes first, so no URL may be opened yet; YES then opens exactly one. Either answer
		// closes the popup and clears InPopup.
		foreach (string answer in new[] { "NO", "YES" })
		{
			GameHost.Tap(button.gameObject);
			GameHost.Frames(1);
			Assert.True(RunTimeData.InPopup);
			string question = GameObject.Find("Text").GetComponent<tk2dTextMesh>().ShownText;
			Assert.StartsWith("Go to ", question);
			Assert.EndsWith(" website?", question);
			GameHost.Tap(GameObject.Find(answer));
			GameHost.Frames(1);
			Assert.False(RunTimeData.InPopup);
			Assert.Null(GameObject.Find("Text"));
			Assert.Equal(answer == "YES" ? 1 : 0, Application.OpenedURLs.Count);
		}
		Assert.Equal("http://www.encyclopedia.example/wiki", Application.OpenedURLs.Single());
	}

	[Fact]
	public void SettingsFanOpensAndFoldsAndTheMusicButtonSwitchesTheMenuMusic()
	{
		GameHost.Launch();
		NMMSettingsButton settings = null;
		GameHost.Open("NewMainMenu", () =>
		{
			new GameObject("Sound").AddComponent<MainMenuSoundControl>();
			settings = new GameObject("Settings").AddComponent<NMMSettingsButton>();
			settings.MusicButton = new GameObject("Music");
			settings.CreditsButton = new GameObject("Credits");
			settings.HelpButton = new GameObject("Help");
			settings.MusicButton.AddComponent<NMMMusicButton>().Cross = new GameObject("Cross").AddComponent<UISprite>();
			foreach (GameObject b in new[] { settings.MusicButton, settings.CreditsButton, settings.HelpButton })
			{
				// All three buttons start inactive at (150, 150, 1). Thirty frames after the
				// settings click they stand at y 390, 620 and 850; folding deactivates them and
				// brings them back to 150.
				b.transform.localPosition = new Vector3(150, 150, 1);
				b.SetActive(false);
			}
		});
		Assert.Contains("MenuMusic", AudioController.Playing);

		Click(settings.gameObject);
		GameHost.Frames(30);
		Assert.Equal(new Vector3(150, 390, 1), settings.MusicButton.transform.localPosition);
		Assert.Equal(new Vector3(150, 620, 1), settings.CreditsButton.transform.localPosition);
		Assert.Equal(new Vector3(150, 850, 1), settings.HelpButton.transform.localPosition);
		UISprite cross = settings.MusicButton.GetComponent<NMMMusicButton>().Cross;
		Assert.Equal("logo_music", cross.spriteName);

		// Each music click flips SoundActivate, stops or starts MenuMusic and switches the sprite
		// between logo_music and logo_musicoff.
		Click(settings.MusicButton);
		Assert.False(RunTimeData.SoundActivate);
		Assert.Empty(AudioController.Playing);
		Assert.Equal("logo_musicoff", cross.spriteName);
		Click(settings.MusicButton);
		Assert.True(RunTimeData.SoundActivate);
		Assert.Contains("MenuMusic", AudioController.Playing);
		Assert.Equal("logo_music", cross.spriteName);

		Click(settings.gameObject);
		GameHost.Frames(30);
		Assert.False(settings.MusicButton.activeSelf || settings.CreditsButton.activeSelf || settings.HelpButton.activeSelf);
		Assert.Equal(new Vector3(150, 150, 1), settings.HelpButton.transform.localPosition);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheMusicSettingSurvivesARestartAndAppliesWhenAMenuOpens(bool legacyMenu)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		// The first pass opens with music playing and turns it off; the relaunch must keep it off.
		// The second pass opens silent and turns it back on.
		foreach (bool on in new[] { false, true })
		{
			GameObject switcher = null;
			GameHost.Open("NewMainMenu", () =>
			{
				new GameObject("Sound").AddComponent<MainMenuSoundControl>();
				// The legacy path uses a MainMenuButton of type SOUND, which is tapped; the other
				// uses NMMMusicButton, which is clicked.
				if (legacyMenu)
					GameHost.Button<MainMenuButton>("SoundButton", new Vector3(500, 500, 0))._type = MainMenuButton.eType.SOUND;
				else
					new GameObject("SoundButton").AddComponent<NMMMusicButton>().Cross = new GameObject("Cross").AddComponent<UISprite>();
				switcher = GameObject.Find("SoundButton");
			});
			Assert.Equal(!on, AudioController.IsPlaying("MenuMusic"));
			if (legacyMenu)
				GameHost.Tap(switcher);
			else
				Click(switcher);
			Assert.Equal(new[] { on, on }, new[] { RunTimeData.SoundActivate, AudioController.IsPlaying("MenuMusic") });

			GameHost.Launch(save);
			Assert.Equal(on, RunTimeData.SoundActivate);
		}
		// With the setting back on, opening a menu starts MenuMusic again.
		GameHost.Open("NewMainMenu", () => new GameObject("Sound").AddComponent<MainMenuSoundControl>());
		Assert.True(AudioController.IsPlaying("MenuMusic"));
	}

	[Fact]
	public void CreditsGoBackToTheMainMenuOnATapOrEscape()
	{
		GameHost.Launch();
		// The credits are left once by a mouse press and once by Escape.
		foreach (Action touch in new Action[] { () => Input.SetMouseButton(0, true), () => Input.SetKey(KeyCode.Escape, true) })
		{
			GameHost.Open("Credits", () => new GameObject("Credits").AddComponent<TouchToMain>());
			Assert.Equal("Credits", Application.loadedLevelName);
			touch();
			GameHost.Frames(3);
			Assert.Equal("NewMainMenu", Application.loadedLevelName);
			// Both inputs are released after each pass so the next Credits scene does not open
			// with them still held.
			Input.SetMouseButton(0, false);
			Input.SetKey(KeyCode.Escape, false);
			GameHost.Frames(1);
		}
	}
}
