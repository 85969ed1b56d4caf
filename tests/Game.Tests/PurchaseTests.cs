/*
 * Drives in-app purchases end to end. Helpers register the popup prefabs and build either the
 * coins popup pool or the Items scene in code. Each test then taps through GameHost, advances
 * frames, and checks which popups are live, the money, the ownership flags and the saved keys. A
 * purchase succeeds only when GoogleIAB.MarkPaid names the product before the tap; otherwise the
 * tests expect PurchaseFailPopup. Tests that check persistence create a save folder, launch on it,
 * act, then launch again on the same folder and read the values back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>In-app purchases (J19 coin packs, J20 items) through the billing stand-in.</summary>
public class PurchaseTests
{
	/// <summary>
	/// The order is load-bearing: index i is the item button "Item"+i, DisplayItemPrice.item i and
	/// the On/Off field pair i+1 in OpenItems, so Items[0] is the product checked against the
	/// Alchemistpotion flag.
	/// </summary>
	static readonly string[] Items = { "alchemist_potion", "brain_teaser", "demonessence", "lucky_charm" };

	// The popups the purchase code instantiates; the request spinner's two are tagged SuperPopup.
	static void RegisterPopups()
	{
		// Only BasePopup and RequestPopup get the SuperPopup tag; the other three are Untagged.
		// Each prefab is stored under "Prefab/Popup/" plus its name, the path the purchase code
		// loads it from.
		foreach (string p in new[] { "BasePopup", "RequestPopup", "ProductUnavailablePopup", "PurchaseFailPopup", "PurchaseCompletedPopup" })
			Resources.Register("Prefab/Popup/" + p, new GameObject(p) { tag = p == "BasePopup" || p == "RequestPopup" ? "SuperPopup" : "Untagged" });
	}

	/// <summary>
	/// Instances carry the "(Clone)" suffix, so this looks for a live copy and not the registered
	/// prefab, which has the bare name.
	/// </summary>
	static bool Shown(string popup) { return GameObject.Find(popup + "(Clone)") != null; }

	/// <summary>
	/// Every button built here is marked as a popup button. Callers pass clicable false for the
	/// YES/NO and item buttons and keep the default true for the others.
	/// </summary>
	static T Btn<T>(string name, Vector3 pos, GameObject parent = null, bool clicable = true) where T : Button
	{
		T b = GameHost.Button<T>(name, pos, parent);
		b._clicable = clicable;
		b._popupButton = true;
		return b;
	}

	// The "Popup" pool with GetMoreCoinsPopup: the video background, a MarketButton a pack with its
	// price label, and the back button.
	static void CoinsPool()
	{
		GameObject popup = new GameObject("GetMoreCoinsPopup") { tag = "Popup" };
		Resources.Register("Pool/GetMoreCoinsPopup", popup);
		GetMoreCoinsPopup gm = popup.AddComponent<GetMoreCoinsPopup>();
		GameObject video = GameHost.Object("Video", new Vector3(0, 1000, 0), popup);
		gm._videoTimerBackground = video.AddComponent<tk2dSprite>();
		video.AddComponent<TokenButton>();
		// Six packs named pack_1 to pack_6, placed 200 apart so a tap hits one pack only. Each
		// pack's price label is a child named "Price", which Price(int) reads back.
		for (int i = 1; i <= 6; i++)
		{
			MarketButton m = Btn<MarketButton>("Pack" + i, new Vector3(200 * i, 500, 0), popup);
			m.ProductNameAndroid = "pack_" + i;
			m.Price = GameHost.Object("Price", new Vector3(200 * i, 400, 0), m.gameObject, 10).AddComponent<tk2dTextMesh>();
		}
		Btn<PopupBackButton>("Back", new Vector3(1800, 1400, 0), popup);
		// The prefab is filed in the "Popup" pool under the key "GetMoreCoinsPopup"; the pool has
		// to exist before the GetMoreCoinsButton tap that spawns from it.
		PoolManager.Pools.Create("Popup").prefabs.Add("GetMoreCoinsPopup", popup.transform);
	}

	// Opens a shop scene with the pool and a GetMoreCoinsButton, then opens the popup with it.
	static GameObject OpenCoinsPopup()
	{
		RegisterPopups();
		GameHost.Open("MarketMenu", () =>
		{
			CoinsPool();
			Btn<GetMoreCoinsButton>("GetMoreCoins", new Vector3(100, 100, 0));
		});
		// (100, 100) is where the GetMoreCoinsButton was placed. The one frame lets the popup
		// spawn before Find looks for its clone.
		GameHost.Tap(new Vector3(100, 100, 0));
		GameHost.Frames(1);
		return GameObject.Find("GetMoreCoinsPopup(Clone)");
	}

	static string Price(int pack) { return GameObject.Find("Pack" + pack).transform.FindChild("Price").GetComponent<tk2dTextMesh>().ShownText; }

	[Fact]
	public void GetMoreCoinsShowsThePricesAndAnUnpaidPackFailsThenBackCloses()
	{
		GameHost.Launch();
		GameObject popup = OpenCoinsPopup();
		Assert.NotNull(popup);
		Assert.True(RunTimeData.InPopup);
		Assert.Equal("1.00", Price(6));

		// Pack1 was never marked paid, so after two frames the fail popup is up, neither the
		// spinner nor the completed popup is, and money stays at 0.
		GameHost.Tap(GameObject.Find("Pack1"));
		GameHost.Frames(2);
		Assert.True(Shown("PurchaseFailPopup"));
		Assert.False(Shown("RequestPopup"));
		Assert.False(Shown("PurchaseCompletedPopup"));
		Assert.Equal(0u, RunTimeData.Money);

		// Back leaves the popup object in place but inactive, and clears the InPopup flag.
		GameHost.Tap(GameObject.Find("Back"));
		Assert.False(popup.activeSelf);
		Assert.False(RunTimeData.InPopup);
	}

	[Fact]
	public void NeedMoreCoinsYesOpensGetMoreCoins()
	{
		GameHost.Launch();
		RegisterPopups();
		GameHost.Open("MarketMenu", () =>
		{
			CoinsPool();
			GameObject need = new GameObject("NeedMoreCoinsPopup");
			need.AddComponent<NeedMoreCoinPopup>();
			Btn<Button>("YES", new Vector3(500, 500, 0), need, false);
			Btn<Button>("NO", new Vector3(900, 500, 0), need, false);
		});
		// (500, 500) is the YES button of NeedMoreCoinsPopup. After one frame that popup must be
		// gone and the coins popup open, with pack 1 priced.
		GameHost.Tap(new Vector3(500, 500, 0));
		GameHost.Frames(1);
		Assert.Null(GameObject.Find("NeedMoreCoinsPopup"));
		Assert.NotNull(GameObject.Find("GetMoreCoinsPopup(Clone)"));
		Assert.True(RunTimeData.InPopup);
		Assert.Equal("1.00", Price(1));
	}

	[Fact]
	public void ASpinnerStillWaitingAfterThirtySecondsShowsTheFailureOnce()
	{
		GameHost.Launch();
		// Only the fail popup is registered, tagged "Popup", so the count of Popup-tagged objects
		// counts fail popups alone.
		Resources.Register("Prefab/Popup/PurchaseFailPopup", new GameObject("PurchaseFailPopup") { tag = "Popup" });
		GameHost.Open("Items", () => new GameObject("Spinner").AddComponent<LoadingRotate>());
		// After these 930 frames exactly one Popup-tagged object may exist, so the failure must
		// appear and must not repeat on later frames.
		GameHost.Frames(31 * 30);
		Assert.Single(GameObject.FindGameObjectsWithTag("Popup"));
	}

	[Fact]
	public void BeforeTheProductListArrivesTheProductIsUnavailable()
	{
		GameHost.Launch();
		// With the product list marked as not received, a pack tap gives ProductUnavailablePopup
		// instead of PurchaseFailPopup.
		RunTimeData.ProductsManager.DataReceived = false;
		OpenCoinsPopup();
		GameHost.Tap(GameObject.Find("Pack1"));
		GameHost.Frames(2);
		Assert.True(Shown("ProductUnavailablePopup"));
		Assert.False(Shown("PurchaseFailPopup"));
		Assert.Equal(0u, RunTimeData.Money);
	}

	/// <summary>
	/// Each row pairs a pack index with the coins it adds to a fresh save's zero balance; for
	/// example pack 3 leaves Money at 50000.
	/// </summary>
	[Theory]
	[InlineData(1, 8000u)]
	[InlineData(2, 20000u)]
	[InlineData(3, 50000u)]
	[InlineData(4, 120000u)]
	[InlineData(5, 300000u)]
	[InlineData(6, 1000000u)]
	public void APaidPackAddsItsCoinsSavedAndStopsTheAds(int pack, uint coins)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		GoogleIAB.MarkPaid("pack_" + pack);
		OpenCoinsPopup();
		GameHost.Tap(GameObject.Find("Pack" + pack));
		// Checked right after the tap with no frame in between: the RequestPopup spinner is up,
		// and three frames later it has made way for PurchaseCompletedPopup.
		Assert.True(Shown("RequestPopup"));
		GameHost.Frames(3);
		Assert.True(Shown("PurchaseCompletedPopup"));
		Assert.False(Shown("RequestPopup") || Shown("BasePopup") || Shown("PurchaseFailPopup"));
		Assert.Equal(coins, RunTimeData.Money);
		Assert.False(ES2.Exists("SaveAndroidProducts"));

		// The relaunch on the same folder must restore the coins and report Visuallifter true once
		// any pack has been paid.
		GameHost.Launch(save);
		Assert.Equal(coins, RunTimeData.Money);
		Assert.True(RunTimeData.ProductsManager.Visuallifter);
	}

	// The Items scene: the owned-item switch, the four prices, an item button each and the buy button.
	static void OpenItems()
	{
		RegisterPopups();
		GameHost.Open("Items", () =>
		{
			ItemEventHandler h = new GameObject("Handler").AddComponent<ItemEventHandler>();
			BuyItemButton buy = Btn<BuyItemButton>("Buy", new Vector3(1800, 200, 0));
			buy.CircleOn = new GameObject("CircleOn");
			buy.CircleButtonOff = new GameObject("CircleOff");
			buy.CircleOn.SetActive(false);
			GameObject overlay = new GameObject("Overlay");
			for (int i = 0; i < 4; i++)
			{
				// The handler's fields On1..On4 and Off1..Off4 are set by reflection from 0-based
				// object names, so field On1 holds the object "On0". The On objects start
				// inactive, which makes Owned(i) false until a purchase.
				typeof(ItemEventHandler).GetField("On" + (i + 1)).SetValue(h, new GameObject("On" + i));
				typeof(ItemEventHandler).GetField("Off" + (i + 1)).SetValue(h, new GameObject("Off" + i));
				GameObject.Find("On" + i).SetActive(false);
				ItemButton item = Btn<ItemButton>("Item" + i, new Vector3(300 + 300 * i, 800, 0), null, false);
				item.ItemNameAndroid = Items[i];
				item.Overlay = overlay;
				item.Buy = buy;
				// Each item's price label sits 200 below its button, and its DisplayItemPrice.item
				// holds the same index i.
				GameHost.Object("Price" + i, new Vector3(300 + 300 * i, 600, 0), null, 10).AddComponent<tk2dTextMesh>();
				GameObject.Find("Price" + i).AddComponent<DisplayItemPrice>().item = i;
			}
		});
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so an item counts as owned when its On object
	/// is active and its Off object is not.
	/// </summary>
	static bool Owned(int i) { return GameObject.Find("On" + i) != null && GameObject.Find("Off" + i) == null; }

	[Fact]
	public void ItemsShowPricesAndAnUnpaidItemStaysUnowned()
	{
		GameHost.Launch();
		OpenItems();
		Assert.Equal("1.00", GameObject.Find("Price3").GetComponent<tk2dTextMesh>().ShownText);
		Assert.Null(GameObject.Find("CircleOn"));

		// Selecting an unowned item shows CircleOn on the buy button and moves the overlay to the
		// item's y of 800.
		GameHost.Tap(GameObject.Find("Item0"));
		Assert.NotNull(GameObject.Find("CircleOn"));
		Assert.Equal(800f, GameObject.Find("Overlay").transform.position.y);
		GameHost.Tap(GameObject.Find("Buy"));
		GameHost.Frames(2);
		Assert.True(Shown("PurchaseFailPopup"));
		// The unpaid item leaves its flag false, its Off object showing and nothing saved under
		// SaveNonConsumables.
		Assert.False(RunTimeData.ProductsManager.Alchemistpotion);
		Assert.False(Owned(0));
		Assert.False(ES2.Exists("SaveNonConsumables"));
	}

	// Buys an item through the Items scene, paid by the test's own call.
	static void BuyItem(int i)
	{
		GoogleIAB.MarkPaid(Items[i]);
		OpenItems();
		GameHost.Tap(GameObject.Find("Item" + i));
		GameHost.Tap(GameObject.Find("Buy"));
		GameHost.Frames(3);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void APaidItemIsOwnedSavedAndReadBackAtTheNextStart(int i)
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		BuyItem(i);
		Assert.True(Shown("PurchaseCompletedPopup"));
		Assert.True(Owned(i));
		Assert.True(RunTimeData.ProductsManager.IsItemEnabled(Items[i]));

		GameHost.Launch(save);
		// After the restart only the bought item reads as enabled; the other three stay disabled.
		for (int j = 0; j < 4; j++)
			Assert.Equal(i == j, RunTimeData.ProductsManager.IsItemEnabled(Items[j]));
		Assert.True(RunTimeData.ProductsManager.Visuallifter);
		OpenItems();
		Assert.True(Owned(i));
		// Tapping an owned item leaves CircleOn hidden and sets the overlay's z to -50.
		GameHost.Tap(GameObject.Find("Item" + i));
		Assert.Null(GameObject.Find("CircleOn"));
		Assert.Equal(-50f, GameObject.Find("Overlay").transform.position.z);
	}

	[Fact]
	public void TheFirstProductListIsSavedAndNotOverwritten()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Dictionary<string, string> saved = ES2.LoadDictionary<string, string>("SaveProducts");
		// The first launch writes all 11 prices under SaveProducts.
		Assert.Equal(11, saved.Count);
		Assert.Equal("1.00", saved["pack_6"]);

		// The saved list is replaced with one entry and the game is relaunched. SaveProducts keeps
		// "2.00", so an existing save is not overwritten, while GetPrice still answers "1.00" from
		// the product list it received.
		ES2.Save(new Dictionary<string, string> { { "pack_1", "2.00" } }, "SaveProducts");
		GameHost.Launch(save);
		Assert.Equal("2.00", ES2.LoadDictionary<string, string>("SaveProducts")["pack_1"]);
		Assert.Equal("1.00", RunTimeData.ProductsManager.GetPrice("pack_1"));
	}
}
