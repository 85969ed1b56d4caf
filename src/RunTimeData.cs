using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state shared by every scene: loaded data, the player's save and the flags of the screen
/// being played.
/// </summary>
public static class RunTimeData
{
	/// <summary>
	/// The scene holding ZeroLoader, through which LoadLevel opens every scene.
	/// </summary>
	public const string LoadingScene = "Loading";

	// Loaded data. CardData is indexed by card id, with null for missing ids.
	public static List<sCardData> CardData;
	public static List<sMissionIndex> MissionIndex;
	public static List<sMissionAction> MissionAction;
	public static List<sTuto> TutoList;
	public static List<sAchievementCategory> AchievementList;
	public static ProductsManager ProductsManager;
	public static DateManager dateManager;
	public static sSaveFileExist SaveFileExist;

	// The player.
	public static List<sCardData> PlayerDeck;
	public static List<sPlayerCard> PlayerCollection;
	public static sPlayerCard PlayerCard;
	public static bool NewPlayerCardSelect;
	public static uint Token = 3;
	public static int[] CardBuyable;
	public static int PageCard;
	public static BoosterButton.eType BoosterType;
	public static int Mascotte;
	public static int[] MascotteState = new int[9];
	public static List<string> Promocode;
	public static int OppUnlocked;
	public static int MultiGame;
	public static int TotalBattle;
	public static int Plusoumoins;
	public static bool FriendCard;
	public static string PublicName;
	public static string SessionID;
	public static string Email = string.Empty;
	public static string CloudCardTick = "0";
	public static bool FirstLaunch = true;
	public static string FirstLevelLaunched;
	public static bool SoundActivate = true;

	// Missions: the one played, and the saved frontier of progress.
	public static int NumMission;
	public static int NumPhase;
	public static int CurrentMissionIndex;
	public static int CurrentPhaseIndex;
	public static int DailyPhase;
	public static bool InMission;
	public static bool StartMission;
	public static bool BattleToMission;
	public static bool InTuto;

	// The battle.
	public static sBattleParam BattleParam;
	public static sCardData[] IADeck = new sCardData[5];
	public static int CurrentBoardResource = -1;
	public static bool NetworkGame;
	public static bool FakeIA;
	public static bool IsMaster;
	public static bool PlayerWin;
	public static bool RoundManagerExist;
	public static RoundManager RoundManagerSave;

	// Screens.
	public static string NextScene;
	public static string LevelToLoad;
	public static bool InPopup;
	public static bool InSuperPopup;
	public static sAchievementCategory.eCategory CategoryUnlock;
	public static int IdUnlock;

	private static uint _money;

	/// <summary>
	/// Saved at each change.
	/// </summary>
	public static uint Money
	{
		get { return _money; }
		set
		{
			_money = value;
			SaveManager.SaveMoney();
		}
	}

	/// <summary>
	/// Creates the empty containers and the managers, before the loaders fill them.
	/// </summary>
	public static void Init()
	{
		CardData = new List<sCardData>();
		MissionIndex = new List<sMissionIndex>();
		MissionAction = new List<sMissionAction>();
		TutoList = new List<sTuto>();
		AchievementList = new List<sAchievementCategory>();
		PlayerDeck = new List<sCardData>();
		PlayerCollection = new List<sPlayerCard>();
		Promocode = new List<string>();
		ProductsManager = new ProductsManager();
		dateManager = new DateManager();
	}

	/// <summary>
	/// Opens the scene through the loading scene, whose ZeroLoader opens LevelToLoad.
	/// </summary>
	public static void LoadLevel(string levelName)
	{
		LevelToLoad = levelName;
		Application.LoadLevel(LoadingScene);
	}

	/// <summary>
	/// The collection entry of that card, matched by id since callers may pass a clone, or null
	/// when the card is not owned.
	/// </summary>
	public static sPlayerCard GetPlayerCardFromCardData(sCardData card)
	{
		return GetPlayerCardFromCardData(card.id);
	}

	public static sPlayerCard GetPlayerCardFromCardData(int id)
	{
		return ConfirmPopUp.findCardInPlayerCollection(id);
	}

	public static void sortCollection()
	{
		PlayerCollection.Sort((a, b) => a.Card.id.CompareTo(b.Card.id));
	}

	/// <summary>
	/// After the won stage NumMission/NumPhase, moves the saved progress on when that stage was the
	/// frontier; the mission's last stage pays its reward and opens the next mission. NumMission and
	/// NumPhase are kept for the end dialogue.
	/// </summary>
	public static void IncrementMission()
	{
		if (NumMission != CurrentMissionIndex || NumPhase != CurrentPhaseIndex)
			return;
		sMissionIndex mission = MissionIndex[CurrentMissionIndex];
		// After the last mission the phase stays past its last stage, so every stage shows as done.
		if (++CurrentPhaseIndex >= mission.listStage.Count)
		{
			giveReward(mission);
			if (CurrentMissionIndex < MissionIndex.Count - 1)
			{
				CurrentMissionIndex++;
				CurrentPhaseIndex = 0;
			}
		}
		SaveManager.SaveCurrentMission();
	}

	/// <summary>
	/// The reward the mission list shows: nbReward coins or tokens, or the card of id nbReward.
	/// </summary>
	private static void giveReward(sMissionIndex mission)
	{
		switch (mission.typeReward)
		{
		case "coin":
			Money += uint.Parse(mission.nbReward);
			break;
		case "token":
			Token += uint.Parse(mission.nbReward);
			SaveManager.SaveToken();
			break;
		case "card":
			sCardData card = CardData[int.Parse(mission.nbReward)];
			sPlayerCard owned = GetPlayerCardFromCardData(card);
			if (owned != null)
				owned.Nb++;
			else
				PlayerCollection.Add(new sPlayerCard { Card = card, Level = card.level_min, Nb = 1 });
			SaveManager.SaveCollection();
			break;
		}
	}

	/// <summary>
	/// Rebuilds a deck of cards the player owns, when loading the deck failed: the deck cards still
	/// owned are kept (no more copies than owned), then the collection fills the deck up to 5.
	/// </summary>
	public static void saveGameFromDeckCrash()
	{
		List<sCardData> deck = new List<sCardData>();
		foreach (sCardData card in PlayerDeck)
			if (card != null && canJoinDeck(deck, card))
				deck.Add(card);
		foreach (sPlayerCard owned in PlayerCollection)
			while (canJoinDeck(deck, owned.Card))
				deck.Add(owned.Card);
		PlayerDeck = deck;
		// SaveDeck needs five cards.
		if (deck.Count == 5)
			SaveManager.SaveDeck();
	}

	private static bool canJoinDeck(List<sCardData> deck, sCardData card)
	{
		sPlayerCard owned = GetPlayerCardFromCardData(card);
		return deck.Count < 5 && owned != null && deck.FindAll(c => c.id == card.id).Count < owned.Nb;
	}
}
