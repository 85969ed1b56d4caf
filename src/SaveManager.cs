/*
 * Restores and persists player state through ES2 keys into the static RunTimeData fields.
 * InitLoader must run before LoadData, because LoadData branches on the existence flags it
 * records; when a key is missing, LoadData falls back to the bundled XML deck and collection or to
 * fixed defaults. The deck and collection loaders look cards up in RunTimeData.CardData, so card
 * definitions must already be loaded. Each static Save method writes one slice of state under the
 * same key its loader reads.
 */
using System;
using UnityEngine;

public class SaveManager : ILoader
{
	public void InitLoader()
	{
		// Each flag records whether its key is present, so LoadData can choose saved data or a
		// default. FriendCard is the presence itself, since SaveFriendCard only ever writes true.
		RunTimeData.SaveFileExist = new sSaveFileExist();
		RunTimeData.SaveFileExist.deck			 = ES2.Exists("SaveDeck");
		RunTimeData.SaveFileExist.collection	 = ES2.Exists("SaveCollection");
		RunTimeData.SaveFileExist.money			 = ES2.Exists("SaveMoney");
		RunTimeData.SaveFileExist.products		 = ES2.Exists("SaveProducts");
		RunTimeData.SaveFileExist.nonConsumables = ES2.Exists("SaveNonConsumables");
		RunTimeData.SaveFileExist.timers 		 = ES2.Exists("Timers");
		RunTimeData.SaveFileExist.cardBuyable	 = ES2.Exists("CardBuyable");
		RunTimeData.SaveFileExist.token			 = ES2.Exists("SaveToken");
		RunTimeData.FriendCard 					 = ES2.Exists("FriendCard");
	}

	public void LoadData()
	{
		if (RunTimeData.SaveFileExist.deck)
			loadDeckFromSave();
		else
			loadDeckFromXML();
		if (RunTimeData.SaveFileExist.collection)
			loadCollectionFromSave();
		else
			loadCollectionFromXML();
		if (RunTimeData.SaveFileExist.money)
			LoadMoney();
		else
			RunTimeData.Money = 0;
		if (RunTimeData.SaveFileExist.products)
			LoadProducts();
		if (RunTimeData.SaveFileExist.nonConsumables)
			LoadNonConsumables();
		if (RunTimeData.SaveFileExist.timers)
			LoadTimers();
		else
		{
			// With no timer save, the token and card-reset clocks start at the current time rather
			// than at zero.
			RunTimeData.dateManager.LastToken = DateTime.Now.Ticks;
			RunTimeData.dateManager.LastCardReset = DateTime.Now.Ticks;
		}
		if (RunTimeData.SaveFileExist.cardBuyable)
			LoadCardBuyable();
		loadCurrentMission();
		if (ES2.Exists("SaveFirstLaunch"))
			RunTimeData.FirstLaunch = false;
		if (RunTimeData.SaveFileExist.token)
			LoadToken();
		else
			RunTimeData.Token = 3;
		if (ES2.Exists("MultiGame"))
			loadMultiGame();
		if (ES2.Exists("SaveMusicEnabled"))
			RunTimeData.SoundActivate = ES2.Load<bool>("SaveMusicEnabled");
		if (ES2.Exists("Plusoumoins"))
			RunTimeData.Plusoumoins = ES2.Load<int>("Plusoumoins");
		// With no saved codes the promo code list starts empty rather than unassigned.
		if (ES2.Exists("PCD"))
			RunTimeData.Promocode = ES2.LoadList<string>("PCD");
		else
			RunTimeData.Promocode = new System.Collections.Generic.List<string>();
		if (ES2.Exists("OUL"))
			RunTimeData.OppUnlocked = ES2.Load<int>("OUL");
		if (ES2.Exists("email"))
			RunTimeData.Email = ES2.Load<string>("email");
		loadTotalBattle();
		MascotteInit();
		// init runs before LoadAchievement, which copies saved progress into the arrays
		// AchievementManager holds.
		AchievementManager.init();
		LoadAchievement();
		// loadDaily runs after the timers are loaded, because it reads and may rewrite LastDaily
		// and then saves all four timers.
		loadDaily();
		if (ES2.Exists("SaveCloudCardTick"))
			RunTimeData.CloudCardTick = ES2.Load<string>("SaveCloudCardTick");
	}

	private static void loadDaily()
	{
		// Saved daily progress is kept only while no reset is due; otherwise the daily clock
		// restarts now, the phase goes back to 0, and both are saved at once.
		if (!RunTimeData.dateManager.dailyResetNeeded() && ES2.Exists("Daily"))
			RunTimeData.DailyPhase = ES2.Load<int>("Daily");
		else
		{
			RunTimeData.dateManager.LastDaily = DateTime.Now.Ticks;
			// SaveTimers writes the fresh LastDaily together with the other three timers, so the
			// next launch sees the restarted daily clock.
			SaveTimers();
			RunTimeData.DailyPhase = 0;
			saveDaily();
		}
	}
	
	public static void saveDaily()
	{
		ES2.Save(RunTimeData.DailyPhase, "Daily");
	}

	public static void saveEmail(string email)
	{
		ES2.Save(email, "email");
	}

	public static void saveOppUnlocked()
	{
		ES2.Save(RunTimeData.OppUnlocked, "OUL");
	}

	public static void savePromoCode()
	{
		ES2.Save<string>(RunTimeData.Promocode, "PCD");
	}

	/// <summary>
	/// Element 8 of the saved nine-slot state is copied into RunTimeData.Mascotte. With no save the
	/// state is nine zeroes and Mascotte keeps its current value.
	/// </summary>
	private void MascotteInit()
	{
		if (ES2.Exists("Mascotte"))
		{
			RunTimeData.MascotteState = ES2.LoadArray<int>("Mascotte");
			RunTimeData.Mascotte = RunTimeData.MascotteState[8];
		}
		else
			RunTimeData.MascotteState = new int[9];
	}

	public static void saveMascotte()
	{
		ES2.Save(RunTimeData.MascotteState, "Mascotte");
	}

	private void loadMultiGame()
	{
		RunTimeData.MultiGame = ES2.Load<int>("MultiGame");
	}
	
	public static void saveMultiGame()
	{
		ES2.Save(RunTimeData.MultiGame, "MultiGame");
	}

	public static void SaveFriendCard()
	{
		ES2.Save(true, "FriendCard");
	}

	public static void SavePlusOuMoins()
	{
		ES2.Save(RunTimeData.Plusoumoins, "Plusoumoins");
	}

	public void LoadMoney()
	{
		RunTimeData.Money = ES2.Load<uint>("SaveMoney");
	}
	
	public static void SaveMoney()
	{
		ES2.Save(RunTimeData.Money, "SaveMoney");
	}

	/// <summary>
	/// The mission and phase indices are stored as the pair [mission, phase], which
	/// loadCurrentMission reads back by position.
	/// </summary>
	public static void SaveCurrentMission()
	{
		int[] tmp = new int[2];
		tmp[0] = RunTimeData.CurrentMissionIndex;
		tmp[1] = RunTimeData.CurrentPhaseIndex;
		ES2.Save(tmp, "SaveCurrentMission");
	}

	/// <summary>
	/// With no saved key, both indices keep their current values.
	/// </summary>
	private void loadCurrentMission()
	{
		int[] tab;
		if (ES2.Exists("SaveCurrentMission"))
		{
			tab = ES2.LoadArray<int>("SaveCurrentMission");
			RunTimeData.CurrentMissionIndex = tab[0];
			RunTimeData.CurrentPhaseIndex = tab[1];
		}
	}

	/// <summary>
	/// Only the first five deck entries are saved, as card ids.
	/// </summary>
	public static void SaveDeck()
	{
		int[] tabId = new int[5];
		for (int i = 0;i < 5;++i)
			tabId[i] = RunTimeData.PlayerDeck[i].id;
		ES2.Save(tabId, "SaveDeck");
	}
	

	/// <summary>
	/// Walks CardData in order and adds each card whose id is among the five saved ids, so the
	/// rebuilt deck follows CardData order rather than saved order. It stops once five cards are
	/// added, and a card whose id was saved twice is added once per match.
	/// </summary>
	private void loadDeckFromSave()
	{
		int[] tabsave = ES2.LoadArray<int>("SaveDeck");
		int nbDeckPresent = 0;
		foreach (sCardData item in RunTimeData.CardData)
		{
			for (int i = 0;i < 5;++i)
				if (item != null && item.id == tabsave[i])
				{
					RunTimeData.PlayerDeck.Add(item);
					if (++nbDeckPresent == 5)
						return;
				}
		}
	}

	private void loadDeckFromXML()
	{
		XMLLoadDeck xmlLdck = new XMLLoadDeck();
		xmlLdck.Load();
	}

	/// <summary>
	/// With ifNotExist set, an existing save is left untouched. Titles become dictionary keys, so
	/// for duplicate titles the last price wins.
	/// </summary>
	public static void SaveProducts(bool ifNotExist)
	{
		if (ifNotExist && ES2.Exists("SaveProducts"))
			return;
		if (RunTimeData.ProductsManager.Products != null)
		{
			System.Collections.Generic.Dictionary<string, string> tmpdic = new System.Collections.Generic.Dictionary<string, string>();
			foreach (ProductsManager.Product item in RunTimeData.ProductsManager.Products)
				tmpdic[item.title] = item.price;
			ES2.Save(tmpdic, "SaveProducts");
		}
	}

	/// <summary>
	/// Rebuilds the product list from the saved title-to-price pairs and marks the manager active.
	/// Any exception is caught and ignored, so startup continues without saved products.
	/// </summary>
	public void LoadProducts()
	{
		try
		{
			System.Collections.Generic.Dictionary<string, string> tmpdic = ES2.LoadDictionary<string, string>("SaveProducts");
			if (tmpdic != null)
			{
				RunTimeData.ProductsManager.Products = new System.Collections.Generic.List<ProductsManager.Product>();
				foreach (System.Collections.Generic.KeyValuePair<string, string> item in tmpdic)
				{
					ProductsManager.Product prod;
					prod.title = item.Key;
					prod.price = item.Value;
					RunTimeData.ProductsManager.Products.Add(prod);
				}
				RunTimeData.ProductsManager.Active = true;
			}
		}
		catch {}
	}

	public void loadCollectionFromSave()
	{
		// Each Vector4 packs one owned card as (card id, count, XP, level). The id is used
		// directly as an index into CardData, which relies on that list being padded so that index
		// equals id.
		Vector4[] tabsave = ES2.LoadArray<Vector4>("SaveCollection");
		foreach (Vector4 item in tabsave)
		{
			sPlayerCard playerCard = new sPlayerCard();
			playerCard.Card = RunTimeData.CardData[(int)item.x];
			playerCard.Nb = (int)item.y;
			playerCard.XP = (int)item.z;
			playerCard.Level = (int)item.w;
			RunTimeData.PlayerCollection.Add(playerCard);
		}
		RunTimeData.sortCollection();
	}

	public void loadCollectionFromXML()
	{
		XMLLoadPlayerCollection xmlLpc = new XMLLoadPlayerCollection();
		xmlLpc.Load();
		RunTimeData.sortCollection();
	}

	public static void SaveCollection()
	{
		Vector4[] tmpTab = new Vector4[RunTimeData.PlayerCollection.Count];
		int i = 0;
		RunTimeData.sortCollection();
		foreach (sPlayerCard item in RunTimeData.PlayerCollection)
			tmpTab[i++] = new Vector4(item.Card.id + .1f, item.Nb + .1f, item.XP + .1f, item.Level + .1f);
		ES2.Save(tmpTab, "SaveCollection");
	}
	
	public void LoadNonConsumables()
	{
		// Each component is a purchase flag. SaveNonConsumables writes 10 when owned and leaves 0
		// otherwise, and the > 1 test turns 10 back into true.
		Vector4 tmpvect = ES2.Load<Vector4>("SaveNonConsumables");
		if (tmpvect.x > 1f)
			RunTimeData.ProductsManager.Alchemistpotion = true;
		if (tmpvect.y > 1f)
			RunTimeData.ProductsManager.Brainteaser = true;
		if (tmpvect.z > 1f)
			RunTimeData.ProductsManager.Demonessence = true;
		if (tmpvect.w > 1f)
			RunTimeData.ProductsManager.Luckycharm = true;
		// A missing noAdSave key clears Visuallifter, while a saved false leaves its current
		// value.
		if (ES2.Exists("noAdSave"))
		{
			bool ad = ES2.Load<bool>("noAdSave");
			if (ad)
				RunTimeData.ProductsManager.Visuallifter = true;
		}
		else RunTimeData.ProductsManager.Visuallifter = false;
	}
	
	public static void SaveNonConsumables()
	{
		Vector4 tmpvect;
		
		tmpvect = new Vector4();
		if (RunTimeData.ProductsManager.Alchemistpotion)
			tmpvect.x = 10;
		if (RunTimeData.ProductsManager.Brainteaser)
			tmpvect.y = 10;
		if (RunTimeData.ProductsManager.Demonessence)
			tmpvect.z = 10;
		if (RunTimeData.ProductsManager.Luckycharm)
			tmpvect.w = 10;
		
		ES2.Save(RunTimeData.ProductsManager.Visuallifter, "noAdSave");
		ES2.Save(tmpvect, "SaveNonConsumables");
	}
	
	/// <summary>
	/// Timers holds [LastToken, LastCardReset, LastVideo, LastDaily]. With a two-entry array, the
	/// reads of slots 2 and 3 throw, and the catch sets both to 0.
	/// </summary>
	private void LoadTimers()
	{
		long[] tmpTab = ES2.LoadArray<long>("Timers");
		RunTimeData.dateManager.LastToken = tmpTab[0];
		RunTimeData.dateManager.LastCardReset = tmpTab[1];
		try
		{
			RunTimeData.dateManager.LastVideo = tmpTab[2];
			RunTimeData.dateManager.LastDaily = tmpTab[3];
		}
		catch
		{
			RunTimeData.dateManager.LastVideo = 0;
			RunTimeData.dateManager.LastDaily = 0;
		}
	}

	public static void SaveTimers()
	{
		// Always four entries, in the order LoadTimers reads them.
		long[] tmpTab = new long[4];
		tmpTab[0] = RunTimeData.dateManager.LastToken;
		tmpTab[1] = RunTimeData.dateManager.LastCardReset;
		tmpTab[2] = RunTimeData.dateManager.LastVideo;
		tmpTab[3] = RunTimeData.dateManager.LastDaily;
		ES2.Save(tmpTab, "Timers");
	}
	
	private void LoadCardBuyable()
	{
		RunTimeData.CardBuyable = ES2.LoadArray<int>("CardBuyable");
	}
	
	public static void SaveCardBuyable()
	{
		ES2.Save(RunTimeData.CardBuyable, "CardBuyable");
	}

	private void LoadToken()
	{
		RunTimeData.Token = ES2.Load<uint>("SaveToken");
	}
	
	public static void SaveToken()
	{
		ES2.Save(RunTimeData.Token, "SaveToken");
	}

	/// <summary>
	/// Saved progress is copied into the arrays set up by AchievementManager.init, which must be at
	/// least as long as the saved data. After copyToRunTimeData, each achievement whose resolved
	/// value is -2 is logged and reported by its gamecenterid.
	/// </summary>
	private void LoadAchievement() 
	{
		if (ES2.Exists("battleAch"))
			ES2.LoadArray<int>("battleAch").CopyTo(AchievementManager.BattleDone, 0);
		if (ES2.Exists("shopAch"))
			ES2.LoadArray<int>("shopAch").CopyTo(AchievementManager.ShopDone, 0);
		if (ES2.Exists("cardAch"))
			ES2.LoadArray<int>("cardAch").CopyTo(AchievementManager.CardDone, 0);
		if (ES2.Exists("socialAch"))
			ES2.LoadArray<int>("socialAch").CopyTo(AchievementManager.SocialDone, 0);
		if (ES2.Exists("missionAch"))
			ES2.LoadArray<int>("missionAch").CopyTo(AchievementManager.MissionDone, 0);
		AchievementManager.copyToRunTimeData();
		foreach (sAchievementCategory item in RunTimeData.AchievementList)
		{
			foreach (sAchievement achieve in item.achievementList)
				if (achieve.resolved == -2)
				{
					GhettoDebug.Log(achieve.gamecenterid, 10f);
					GameCenterImpl.ReportAchievement(achieve.gamecenterid);
				}
		}
	}

	/// <summary>
	/// Each category is saved under its own key, matching the keys LoadAchievement reads. A
	/// category not listed here writes nothing.
	/// </summary>
	public static void saveAchievement(sAchievementCategory.eCategory category)
	{
		switch (category)
		{
		case sAchievementCategory.eCategory.BATTLES:
			ES2.Save(AchievementManager.BattleDone, "battleAch");
			break;
		case sAchievementCategory.eCategory.CARDS:
			ES2.Save(AchievementManager.CardDone, "cardAch");
			break;
		case sAchievementCategory.eCategory.MISSIONS:
			ES2.Save(AchievementManager.MissionDone, "missionAch");
			break;
		case sAchievementCategory.eCategory.SHOP:
			ES2.Save(AchievementManager.ShopDone, "shopAch");
			break;
		case sAchievementCategory.eCategory.SOCIAL:
			ES2.Save(AchievementManager.SocialDone, "socialAch");
			break;
		}
	}

	public static void SaveMusicSettings()
	{
		ES2.Save(RunTimeData.SoundActivate, "SaveMusicEnabled");
	}

	private void loadTotalBattle()
	{
		if (ES2.Exists("SaveTotalBattle"))
			RunTimeData.TotalBattle = ES2.Load<int>("SaveTotalBattle");
	}

	public static void SaveTotalBattle()
	{
		ES2.Save(RunTimeData.TotalBattle, "SaveTotalBattle");
	}
}
