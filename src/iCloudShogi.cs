/*
 * Copies the player's progress to and from a cloud key-value store reached through
 * ShogiiCloudManager, and shows a popup prefab for each outcome. SendSauce refuses to upload when
 * the cloud tick is newer than the local one. Otherwise it writes the card collection, deck and
 * coins, and SaveAll writes the remaining fields; then it stamps a new tick and synchronizes.
 * GetSauce reads the same keys back: collection, deck, coins and tick replace local data, while
 * LoadAll merges the rest, keeping the larger or unlocked value for progress fields. The tick is
 * also stored locally with ES2 and decides which side is newer.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class iCloudShogi
{
	static void NoSendSauce()
	{
		GhettoDebug.Log ("UPLOAD NO SAUCE", 10f);
		MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icUploadErr"));
	}

	static void NoSendSauceData()
	{
		GhettoDebug.Log ("UPLOAD NO DATA SAUCE", 10f);
		MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icNewData"));
	}

	public static void SendSauce()
	{
		GhettoDebug.Log ("Upload ok1", 10f);
		try
		{
			// A missing tick, or one equal to "0", means nothing has been uploaded yet, so the
			// comparison is skipped.
			if(ShogiiCloudManager.Exists("cloudCardTick") && ShogiiCloudManager.GetString("cloudCardTick")!="0")
			{
				long local = long.Parse(RunTimeData.CloudCardTick);
				long distant = long.Parse(ShogiiCloudManager.GetString("cloudCardTick"));
				
				GhettoDebug.Log("local: "+local.ToString(), 10f);
				GhettoDebug.Log("distant: "+distant.ToString(), 10f);
				
				// Ticks come from DateTime.Now.Ticks, so a smaller local tick means the cloud copy
				// was written later; uploading would overwrite it, so the upload stops with a
				// popup.
				if(local < distant)
				{
					NoSendSauceData();
					return;
				}
			}
			
			string sCloudCollection = string.Empty;
			
			// Each card becomes id,count,xp,level followed by ",;". For example, card 12 with Nb
			// 3, XP 40 and Level 2 adds "12,3,40,2,;". GetSauce splits on ; and then on , and
			// reads the first four fields.
			foreach( sPlayerCard card in RunTimeData.PlayerCollection)
			{
				sCloudCollection = sCloudCollection + card.Card.id.ToString() + ","
				                                    + card.Nb.ToString() + "," 
				                                    + card.XP.ToString() + ","
				                                    + card.Level.ToString() + ",;";
			}
			
			string sDeck = string.Empty;
			
			// The deck is a comma list of card ids with a trailing comma, such as "4,9,12,15,20,".
			foreach( sCardData card in RunTimeData.PlayerDeck )
			{
				sDeck = sDeck + card.id.ToString() + ",";
			}
		
			ShogiiCloudManager.SetString(UnityEngine.SystemInfo.deviceName, "lastDeviceName");
			ShogiiCloudManager.SetString(sCloudCollection, "cloudCollection");
			ShogiiCloudManager.SetString(sDeck, "deck");
			
			ShogiiCloudManager.SetInt((int)(RunTimeData.Money), "money");
			
			GhettoDebug.Log("Cloud Collection exists ? " + ShogiiCloudManager.Exists("cloudCollection"), 10f);
			GhettoDebug.Log(sCloudCollection, 10f);
			
			// The new tick is written to runtime data, the cloud and ES2 together, so the next
			// comparison on this device finds them equal.
			RunTimeData.CloudCardTick = DateTime.Now.Ticks.ToString();
			ShogiiCloudManager.SetString(RunTimeData.CloudCardTick, "cloudCardTick");
			ES2.Save(RunTimeData.CloudCardTick, "SaveCloudCardTick");
			
			SaveAll();
			
			GhettoDebug.Log ("Upload ok2", 10f);
			MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icSendToCloud"));
			
			// A LastSave object must be in the scene; if Find returns null, the exception is
			// caught after the keys are set but before Synchronize runs.
			GameObject.Find("LastSave").SendMessage("UpdateSave");
			
			ShogiiCloudManager.Synchronize();
		}
		catch(Exception e)
		{
			// Any failure, including a tick string that long.Parse rejects, ends in the generic
			// error popup.
			MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icErr"));
			GhettoDebug.Log(e.Message, 10f);
		}
	}
	private static void NoGetSauce()
	{
		GhettoDebug.Log ("DOWNLOAD NO SAUCE", 10f);
		MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icDownloadErr"));
	}

	private static void NoGetSauceData(bool upToDate = false)
	{
		GhettoDebug.Log ("DOWNLOAD NO DATA SAUCE", 10f);
		if(!upToDate)
			MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icNoData"));
		else
			MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icUpToDate"));

	}

	public static void GetSauce()
	{
		// This block only logs both ticks; parse errors, such as from a missing local tick, are
		// swallowed so the download still goes ahead.
		try
		{
			long local = long.Parse(RunTimeData.CloudCardTick);
			long distant = long.Parse(ShogiiCloudManager.GetString("cloudCardTick"));
			
			GhettoDebug.Log("local: "+local.ToString(), 10f);
			GhettoDebug.Log("distant: "+distant.ToString(),10f);
		}
		catch{}
		
		GhettoDebug.Log ("Download ok1", 10f);
		
		if (!ShogiiCloudManager.Exists("cloudCardTick") || ShogiiCloudManager.GetString("cloudCardTick")=="0") // Nothing saved on cloud
		{
			NoGetSauceData();
			return;
		}
		
		// Cards are parsed into a new list that is assigned only after the whole try block
		// succeeds, so a parse error leaves the current collection untouched.
		List<sPlayerCard> newPlayerCards = new List<sPlayerCard>();
		try
		{
			if(!ShogiiCloudManager.Exists("money") || !ShogiiCloudManager.Exists("cloudCardTick"))
			{
				Error();
				return;
			}
			// An identical tick means local data already matches the last upload.
			if(ShogiiCloudManager.GetString("cloudCardTick")==RunTimeData.CloudCardTick)
			{
				NoGetSauceData(true);
				return;
			}
			string sCollection = ShogiiCloudManager.GetString("cloudCollection");
			
			GhettoDebug.Log(sCollection, 10f);
			
			string[] cardEntries = sCollection.Split(";"[0]);
			
			foreach(string playerCard in cardEntries)
			{
				// The trailing ; in the stored string yields an empty final entry, which is
				// skipped here.
				if(playerCard==null || playerCard.Trim().Length==0)
					continue;
				
				GhettoDebug.Log(playerCard, 10f);
				
				string[] dats = playerCard.Split(","[0]);
				sPlayerCard card = new sPlayerCard();
				// dats[0] is a card id used as an index into CardData; a malformed entry or an
				// unknown id throws and is handled by the catch below.
				card.Card = RunTimeData.CardData[int.Parse(dats[0])];
				card.Nb = int.Parse(dats[1]);
				card.XP = int.Parse(dats[2]);
				card.Level = int.Parse(dats[3]);
				
				newPlayerCards.Add(card);
			}
			
			string[] deckIds = ShogiiCloudManager.GetString("deck").Split(","[0]);
			
			List<sCardData> deck = new List<sCardData>();
			
			// Deck cards are added in CardData order, not in stored order. Each card is matched
			// against the first five stored ids, which must parse as integers. PlayerDeck is set
			// to this list once it reaches five cards.
			foreach(sCardData card in RunTimeData.CardData)
			{
				for(int i=0;i<5;i++)
				{
					if(card!=null && card.id==int.Parse(deckIds[i]))
					{
						deck.Add(card);
						if(deck.Count==5)
						{
							RunTimeData.PlayerDeck = deck;
						}
					}
				}
			}
			
			// Coins and the tick are replaced only once the collection and deck have parsed.
			RunTimeData.Money = (uint)ShogiiCloudManager.GetInt("money");
			RunTimeData.CloudCardTick = ShogiiCloudManager.GetString("cloudCardTick");
			
			// This runs after coins and tick are set; a null from Find goes to the catch, so the
			// collection below is then not replaced.
			GameObject.Find("LastSave").SendMessage("UpdateSave", SendMessageOptions.DontRequireReceiver);
		}
		catch(Exception e)
		{
			Debug.LogWarning("SOMETHING REALLY BAD HAPPENED");
			MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icErr"));
			GhettoDebug.Log(e.Message, 10f);
			
			return;
		}
		// The downloaded collection, deck and tick are written to local saves before LoadAll
		// merges the other fields.
		RunTimeData.PlayerCollection = newPlayerCards;
		
		RunTimeData.sortCollection();
		SaveManager.SaveCollection();
		SaveManager.SaveDeck();
		ES2.Save(RunTimeData.CloudCardTick, "SaveCloudCardTick");
		
		LoadAll();
		GhettoDebug.Log ("Download ok2", 10f);
		MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icOk"));
	}
	
	private static void Error()
	{
		Debug.LogWarning("SOMETHING REALLY BAD HAPPENED");
		MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icErr"));
		
		return;
	}
	
	public static void DisclaimerNotAgreed()
	{
		Debug.LogWarning("CHECKBOX KO");
		MonoBehaviour.Instantiate (Resources.Load ("Prefab/Popup/iCloud/icCheckbox"));
		return;
	}

	static void LoadAll()
	{
		// Promo codes form a union: cloud codes missing locally are added, and none are removed.
		if(ShogiiCloudManager.Exists("PCD"))
		{
			foreach(string s in ShogiiCloudManager.GetString("PCD").Split(";"[0]))
			{
				if(s==null || s.Length==0)
					continue;
				if(!RunTimeData.Promocode.Contains(s))
					RunTimeData.Promocode.Add(s);
				SaveManager.savePromoCode();
			}
		}
		SaveManager.savePromoCode();
		
		// OppUnlocked, email, token and total battles take the cloud value whenever the key
		// exists; the save call after each one runs either way.
		if(ShogiiCloudManager.Exists("OUL"))
			RunTimeData.OppUnlocked = ShogiiCloudManager.GetInt("OUL");
		SaveManager.saveOppUnlocked();
		
		if(ShogiiCloudManager.Exists("email"))
			RunTimeData.Email = ShogiiCloudManager.GetString("email");
		
		SaveManager.saveEmail(RunTimeData.Email);
		
		bool updateMascotte = false;
		// Mascots 2 to 7 can only be unlocked from the cloud: a stored 1 sets state 1, and any
		// other value leaves the local state as it is.
		for(int i=2; i<=7; i++)
		{
			if(ShogiiCloudManager.Exists("mascotte"+i.ToString()))
			{
				bool unlocked = ShogiiCloudManager.GetInt("mascotte"+i.ToString()) == 1 ? true : false;
				if(unlocked)
				{
					updateMascotte = true;
					RunTimeData.MascotteState[i] = 1;
				}
			}
		}
		if(updateMascotte)
			SaveManager.saveMascotte();
		
		SaveManager.saveMascotte();
		
		// Multiplayer count, phase and mission keep the larger of the local and cloud values;
		// missionIndex is read only when phaseIndex exists.
		if(ShogiiCloudManager.Exists("multiGame"))
		{
			int multigame = ShogiiCloudManager.GetInt("multiGame");
			if(multigame > RunTimeData.MultiGame)
				RunTimeData.MultiGame = multigame;
		}
		SaveManager.saveMultiGame();
		
		if(ShogiiCloudManager.Exists("phaseIndex"))
		{
			int phaseindex = ShogiiCloudManager.GetInt("phaseIndex");
			if(phaseindex > RunTimeData.CurrentPhaseIndex)
				RunTimeData.CurrentPhaseIndex = phaseindex;
			if(ShogiiCloudManager.Exists("missionIndex"))
			{
				int missionIndex = ShogiiCloudManager.GetInt("missionIndex");
				if(missionIndex > RunTimeData.CurrentMissionIndex)
					RunTimeData.CurrentMissionIndex = missionIndex;
			}
			SaveManager.SaveCurrentMission();
		}
		
		SaveManager.SaveCurrentMission();
		
		updateMascotte = false;
		
		// A cloud flag can only switch a purchase on; a false or missing flag leaves the local one
		// set.
		if(ShogiiCloudManager.Exists("alchemistPotion") && ShogiiCloudManager.GetBool("alchemistPotion")==true)
		{
			RunTimeData.ProductsManager.Alchemistpotion=true;
			updateMascotte = true;
		}
		if(ShogiiCloudManager.Exists("brainTeaser") && ShogiiCloudManager.GetBool("brainTeaser")==true)
		{
			RunTimeData.ProductsManager.Brainteaser=true;
			updateMascotte = true;
		}
		if(ShogiiCloudManager.Exists("demonessence") && ShogiiCloudManager.GetBool("demonessence")==true)
		{
			RunTimeData.ProductsManager.Demonessence=true;
			updateMascotte = true;
			
		}
		if(ShogiiCloudManager.Exists("visualfilter") && ShogiiCloudManager.GetBool("visualfilter")==true)
		{
			RunTimeData.ProductsManager.Visuallifter=true;
			updateMascotte = true;
		}
		if(ShogiiCloudManager.Exists("luckycharm") && ShogiiCloudManager.GetBool("luckycharm")==true)
		{
			RunTimeData.ProductsManager.Luckycharm=true;
			updateMascotte = true;
		}
		
		if(updateMascotte)
			SaveManager.SaveNonConsumables();
		
		SaveManager.SaveNonConsumables();
		
		if(ShogiiCloudManager.Exists("token"))
			RunTimeData.Token = (uint)ShogiiCloudManager.GetInt("token");
		SaveManager.SaveToken();
		
		if(ShogiiCloudManager.Exists("totalBattle"))
			RunTimeData.TotalBattle = ShogiiCloudManager.GetInt("totalBattle");
		SaveManager.SaveTotalBattle();
		
		// Only -2 is copied, and only over a local entry that is not already negative. For
		// example, local 3 and cloud -2 give -2, while local -1 stays -1.
		for(int i=0;i<AchievementManager.BattleDone.Length; i++)
		{
			if(ShogiiCloudManager.Exists("battleAch"+i))
			{
				int t = ShogiiCloudManager.GetInt("battleAch"+i);
				if(t==-2 && AchievementManager.BattleDone[i]>=0)
					AchievementManager.BattleDone[i] = t;
			}
		}
		
		for(int i=0;i<AchievementManager.CardDone.Length; i++)
		{
			if(ShogiiCloudManager.Exists("cardAch"+i))
			{
				int t = ShogiiCloudManager.GetInt("cardAch"+i);
				if(t==-2 && AchievementManager.CardDone[i]>=0)
					AchievementManager.CardDone[i] = t;
			}
		}
		
		for(int i=0;i<AchievementManager.MissionDone.Length; i++)
		{
			if(ShogiiCloudManager.Exists("missionAch"+i))
			{
				int t = ShogiiCloudManager.GetInt("missionAch"+i);
				if(t==-2 && AchievementManager.MissionDone[i]>=0)
					AchievementManager.MissionDone[i] = t;
			}
		}
		
		for(int i=0;i<AchievementManager.ShopDone.Length; i++)
		{
			if(ShogiiCloudManager.Exists("shopAch"+i))
			{
				int t = ShogiiCloudManager.GetInt("shopAch"+i);
				if(t==-2 && AchievementManager.ShopDone[i]>=0)
					AchievementManager.ShopDone[i] = t;
			}
		}
		
		for(int i=0;i<AchievementManager.SocialDone.Length; i++)
		{
			if(ShogiiCloudManager.Exists("socialAch"+i))
			{
				int t = ShogiiCloudManager.GetInt("socialAch"+i);
				if(t==-2 && AchievementManager.SocialDone[i]>=0)
					AchievementManager.SocialDone[i] = t;
			}
		}
		
		AchievementManager.copyToRunTimeData();
		
		SaveManager.saveAchievement(sAchievementCategory.eCategory.BATTLES);
		SaveManager.saveAchievement(sAchievementCategory.eCategory.CARDS);
		SaveManager.saveAchievement(sAchievementCategory.eCategory.SOCIAL);
		SaveManager.saveAchievement(sAchievementCategory.eCategory.SHOP);
		SaveManager.saveAchievement(sAchievementCategory.eCategory.MISSIONS);
		
	}
	
	static void SaveAll()
	{
		// Codes are joined with a trailing ;, as in "A;B;". LoadAll splits them again and skips
		// the empty last piece.
		string promocode = string.Empty;
		foreach(string s in RunTimeData.Promocode)
		{
			promocode = promocode + s + ";";
		}
		ShogiiCloudManager.SetString(promocode, "PCD");
		
		
		ShogiiCloudManager.SetInt(RunTimeData.OppUnlocked, "OUL");
		
		ShogiiCloudManager.SetString(RunTimeData.Email, "email");
		
		ShogiiCloudManager.SetInt(RunTimeData.Mascotte, "mascotte");
		
		for(int i=2;i<=7;i++)
		{
			ShogiiCloudManager.SetInt(RunTimeData.MascotteState[i], "mascotte"+i.ToString());
		}
		
		ShogiiCloudManager.SetInt(RunTimeData.MultiGame, "multiGame");
		
		ShogiiCloudManager.SetInt(RunTimeData.CurrentMissionIndex, "missionIndex");
		ShogiiCloudManager.SetInt(RunTimeData.CurrentPhaseIndex, "phaseIndex");
		
		ShogiiCloudManager.SetBool(RunTimeData.ProductsManager.Alchemistpotion, "alchemistPotion");
		ShogiiCloudManager.SetBool(RunTimeData.ProductsManager.Brainteaser, "brainTeaser");
		ShogiiCloudManager.SetBool(RunTimeData.ProductsManager.Demonessence, "demonessence");
		ShogiiCloudManager.SetBool(RunTimeData.ProductsManager.Visuallifter, "visualfilter");
		ShogiiCloudManager.SetBool(RunTimeData.ProductsManager.Luckycharm, "luckycharm");
		
		ShogiiCloudManager.SetInt((int)RunTimeData.Token, "token");
		
		ShogiiCloudManager.SetInt(RunTimeData.TotalBattle, "totalBattle");
		
		// Only negative local entries are uploaded, each as -2. Non-negative ones write nothing,
		// so a -2 already in the cloud stays.
		for(int i=0;i<AchievementManager.BattleDone.Length; i++)
		{
			if(AchievementManager.BattleDone[i]<0)
			{
				ShogiiCloudManager.SetInt(-2, "battleAch"+i);
			}
		}
		
		for(int i=0;i<AchievementManager.CardDone.Length; i++)
		{
			if(AchievementManager.CardDone[i]<0)
			{
				ShogiiCloudManager.SetInt(-2, "cardAch"+i);
			}
		}
		
		for(int i=0;i<AchievementManager.MissionDone.Length; i++)
		{
			if(AchievementManager.MissionDone[i]<0)
			{
				ShogiiCloudManager.SetInt(-2, "missionAch"+i);
			}
		}
		
		for(int i=0;i<AchievementManager.ShopDone.Length; i++)
		{
			if(AchievementManager.ShopDone[i]<0)
			{
				ShogiiCloudManager.SetInt(-2, "shopAch"+i);
			}
		}
		
		for(int i=0;i<AchievementManager.SocialDone.Length; i++)
		{
			GhettoDebug.Log("socialAch"+i+"$>:"+AchievementManager.SocialDone[i], 10f);
			if(AchievementManager.SocialDone[i]<0)
			{
				ShogiiCloudManager.SetInt(-2, "socialAch"+i);
			}
		}
		
	}
}
