/*
 * Tests the iCloud panel on the main menu: it builds the panel, the save and load popups and six
 * answer popups as registered prototypes, then presses Save or Load and reports which answer popup
 * appeared. Each test's constructor points iCloudKeyValueStore at a new folder, so the devices of
 * one test (each a separate save folder) share one cloud, and tests never share one. The checks
 * cover the last-save and last-device labels, the values restored after a download, the refusal of
 * an upload over newer cloud data, and how a download merges promo codes, mascots and
 * achievements.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Saving to and loading from iCloud (J37) through the key-value store stand-in.</summary>
public class CloudTests
{
	/// <summary>
	/// The answer popups Press looks for, reported in this order.
	/// </summary>
	static readonly string[] Answers = { "icSendToCloud", "icNewData", "icNoData", "icUpToDate", "icOk", "icErr" };

	/// <summary>
	/// Every button made here is marked _superPopupButton; set can fill in fields after creation.
	/// </summary>
	static GameObject Btn<T>(string name, float x, float y, GameObject parent, Action<T> set = null) where T : Button
	{
		T b = GameHost.Button<T>(name, new Vector3(x, y, 0), parent);
		b._superPopupButton = true;
		if (set != null)
			set(b);
		return b.gameObject;
	}

	// The save and load popups: their card and Cancel, as the prefabs hold them.
	static void Popup<T>(string name) where T : Button
	{
		GameObject root = new GameObject(name);
		// Both card types are reached through a public field named Root, set by reflection;
		// without that field GetField gives null and SetValue throws.
		Btn<T>("Card", 900, 500, root, b => typeof(T).GetField("Root").SetValue(b, root));
		Btn<iCloudCancel>("Cancel", 1100, 500, root, b => b.root = root);
		Resources.Register("Prefab/Popup/iCloud/" + name, root);
	}

	// A menu with the iCloud button and its hidden panel: Save, Load, Close and the two labels.
	static void OpenPanel()
	{
		// Answer prototypes are bare objects, found only by their clone names.
		foreach (string a in Answers)
			Resources.Register("Prefab/Popup/iCloud/" + a, new GameObject(a));
		Popup<iCloudUploadCard>("icSave");
		Popup<iCloudDownloadCard>("icLoad");
		GameHost.Open("NewMainMenu", () =>
		{
			GameObject panel = new GameObject("iCloudPanel");
			Btn<iCloudOpen>("iCloud", 100, 100, null, b => b.Root = panel);
			Btn<iCloudSave>("Save", 300, 100, panel);
			Btn<iCloudLoad>("Load", 500, 100, panel);
			Btn<iCloudCloseButton>("Close", 700, 100, panel, b => b.Root = panel);
			GameHost.Object("LastSave", Vector3.zero, panel).AddComponent<tk2dTextMesh>().gameObject.AddComponent<iCloudLastSave>();
			GameHost.Object("LastDevice", Vector3.zero, panel).AddComponent<tk2dTextMesh>().gameObject.AddComponent<iCloudLastDevice>();
			// The panel starts hidden until the iCloud button is tapped.
			panel.SetActive(false);
		});
		GameHost.Tap(GameObject.Find("iCloud"));
		GameHost.Frames(1);
	}

	static string Label(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().ShownText; }

	// Opens the popup with its panel button, taps its card and gives the answer popups shown.
	static string Press(string button)
	{
		// The first tap opens the popup; tapping its card answers it.
		GameHost.Tap(GameObject.Find(button));
		GameHost.Tap(GameObject.Find("Card"));
		GameObject[] shown = Answers.Select(a => GameObject.Find(a + "(Clone)")).Where(g => g != null).ToArray();
		foreach (GameObject g in shown)
			UnityEngine.Object.Destroy(g);
		GameHost.Frames(1);
		Assert.Null(GameObject.Find("Card"));
		// Returns the answer names joined by commas, or an empty string when none appeared.
		return string.Join(",", shown.Select(g => g.name.Replace("(Clone)", "")));
	}

	/// <summary>
	/// A new save folder on the same cloud folder acts as another device.
	/// </summary>
	static string NewDevice()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		OpenPanel();
		return save;
	}

	public CloudTests() { iCloudKeyValueStore.Folder = GameHost.NewSaveFolder(); }

	[Fact]
	public void UploadThenDownloadIntoAFreshSaveFolderRestoresTheGame()
	{
		GameHost.Launch();
		RunTimeData.Money = 500;
		RunTimeData.Token = 7;
		RunTimeData.PlayerCollection[1].XP = 12;
		RunTimeData.PlayerDeck[4] = RunTimeData.CardData[5];
		OpenPanel();
		Assert.True(GameObject.Find("iCloudPanel").activeSelf);
		// Before any upload, the last-save time shows dashes.
		Assert.Contains("--:--:--", Label("LastSave"));
		GameHost.Tap(GameObject.Find("Save"));
		Assert.NotNull(GameObject.Find("icSave(Clone)"));
		// Cancel closes the popup without uploading.
		GameHost.Tap(GameObject.Find("Cancel"));
		Assert.Null(GameObject.Find("icSave(Clone)"));

		Assert.Equal("icSendToCloud", Press("Save"));
		Assert.Contains("/" + DateTime.Now.Year, Label("LastSave"));
		// After the upload, the label shows a date with this year and no dashes.
		Assert.DoesNotContain("--", Label("LastSave"));
		GameHost.Tap(GameObject.Find("Close"));
		Assert.Null(GameObject.Find("iCloudPanel"));

		// The new device starts with 0 coins, yet already shows the cloud's last save and device.
		string other = NewDevice();
		Assert.Equal(0u, RunTimeData.Money);
		Assert.Contains("/" + DateTime.Now.Year, Label("LastSave"));
		Assert.Equal("Last device used: " + Environment.MachineName, Label("LastDevice"));
		Assert.Equal("icOk", Press("Load"));
		GameHost.Launch(other);
		Assert.Equal(500u, RunTimeData.Money);
		Assert.Equal(7u, RunTimeData.Token);
		Assert.Equal(12, RunTimeData.PlayerCollection[1].XP);
		Assert.Equal(new[] { 0, 1, 2, 3, 5 }, RunTimeData.PlayerDeck.ConvertAll(c => c.id));
	}

	[Fact]
	public void ANewerCloudSaveIsRefusedUntilItIsDownloaded()
	{
		NewDevice();
		RunTimeData.Money = 500;
		// Device A uploads 500 coins.
		Assert.Equal("icSendToCloud", Press("Save"));

		string other = NewDevice();
		RunTimeData.Money = 80;
		// Device B has not downloaded A's newer save, so its upload is refused.
		Assert.Equal("icNewData", Press("Save"));
		Assert.Equal("icOk", Press("Load"));
		Assert.Equal(500u, RunTimeData.Money);

		// B, relaunched from its own folder and now up to date, may upload 90, which a third
		// device then loads.
		GameHost.Launch(other);
		OpenPanel();
		RunTimeData.Money = 90;
		Assert.Equal("icSendToCloud", Press("Save"));
		NewDevice();
		Press("Load");
		Assert.Equal(90u, RunTimeData.Money);
	}

	[Fact]
	public void DownloadAnswersNoDataThenUpToDateOnTheDeviceThatUploaded()
	{
		string save = NewDevice();
		RunTimeData.Money = 30;
		// Nothing is in the cloud yet.
		Assert.Equal("icNoData", Press("Load"));
		Assert.Equal("icSendToCloud", Press("Save"));
		RunTimeData.Money = 20;
		GameHost.Launch(save);
		OpenPanel();
		// On the device that uploaded, Load answers up to date and leaves the local 20 instead of
		// restoring 30.
		Assert.Equal("icUpToDate", Press("Load"));
		Assert.Equal(20u, RunTimeData.Money);
	}

	[Fact]
	public void DownloadMergesPromoCodesMascotsProgressAndAchievements()
	{
		NewDevice();
		RunTimeData.Promocode.Add("UP");
		RunTimeData.MascotteState[3] = 1;
		RunTimeData.MultiGame = 5;
		AchievementManager.battleFinished();
		AchievementManager.perfectFight();
		AchievementManager.SocialDone[1] = -2;
		AchievementManager.ShopDone[0] = 3;
		// Device A uploads promo code UP, mascot 3, MultiGame 5, two battle achievements,
		// SocialDone[1] and ShopDone[0].
		Assert.Equal("icSendToCloud", Press("Save"));

		string other = NewDevice();
		RunTimeData.Promocode.Add("DOWN");
		RunTimeData.MascotteState[5] = 1;
		RunTimeData.MultiGame = 9;
		AchievementManager.BattleDone[2] = -2;
		AchievementManager.perfectFight();
		// Device B downloads over its own DOWN, mascot 5, MultiGame 9, BattleDone[2] and a perfect
		// fight.
		Assert.Equal("icOk", Press("Load"));
		GameHost.Launch(other);
		// After the download, both devices' codes and mascots are present, B's MultiGame 9 stays,
		// A's SocialDone[1] arrives, and ShopDone[0] comes back 0, not 3.
		Assert.Equal(new[] { "DOWN", "UP" }, RunTimeData.Promocode.OrderBy(s => s));
		Assert.Equal(new[] { 0, 0, 0, 1, 0, 1, 0, 0, 0 }, RunTimeData.MascotteState);
		Assert.Equal(9, RunTimeData.MultiGame);
		Assert.Equal(new[] { -2, -2 }, new[] { AchievementManager.BattleDone[0], AchievementManager.BattleDone[2] });
		Assert.Equal(-2, AchievementManager.SocialDone[1]);
		Assert.Equal(0, AchievementManager.ShopDone[0]);
		Assert.True(AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.BATTLES));
		Assert.Equal(1, RunTimeData.IdUnlock);
	}
}
