/// <summary>
/// Achievement progress: one array per category, one entry per achievement in the XML order, that
/// holds its progress toward its val, or -2 once done. Each event advances its achievements and
/// saves their category; one it completes is saved as Unshown until the unlock screen shows it,
/// so that it is still shown, and paid, after a restart.
/// </summary>
public static class AchievementManager
{
	public const string UnlockScene = "AchievementUnlocked";

	// Done but not shown yet; the achievement list reads it as -2.
	private const int Unshown = -3;

	// The indexes, in its category's XML list, of the achievements each event advances; the data
	// files follow them. BATTLES:
	private static readonly int[] BattleWon = { 0, 4, 6 };
	private static readonly int[] PerfectFight = { 1 };
	private static readonly int[] CardTurned = { 2, 5 };
	private static readonly int[] MultiPlayerBattle = { 3 };
	// MISSIONS:
	private static readonly int[] MissionCompleted = { 0 };
	private static readonly int[] DailyQuest = { 1 };
	// SHOP:
	private static readonly int[] BoosterBought = { 0 };
	private static readonly int[] CoinBought = { 1 };
	private static readonly int[] FirstPurchase = { 2 };
	private static readonly int[] CardSold = { 3 };
	private static readonly int[] WheelSpun = { 4 };
	// CARDS:
	private static readonly int[] NewCard = { 0 };
	private static readonly int[] CardMaxLevel = { 1 };
	// SOCIAL:
	private static readonly int[] Tweet = { 0 };
	private static readonly int[] EmailSent = { 1 };
	private static readonly int[] Facebook = { 2 };
	private static readonly int[] Review = { 3 };
	private static readonly int[] Friends = { 4 };

	public static int[] BattleDone = new int[0];
	public static int[] CardDone = new int[0];
	public static int[] MissionDone = new int[0];
	public static int[] ShopDone = new int[0];
	public static int[] SocialDone = new int[0];

	/// <summary>
	/// Sizes the arrays from the loaded XML, before the saved progress is copied into them.
	/// </summary>
	public static void init()
	{
		BattleDone = new int[count(sAchievementCategory.eCategory.BATTLES)];
		CardDone = new int[count(sAchievementCategory.eCategory.CARDS)];
		MissionDone = new int[count(sAchievementCategory.eCategory.MISSIONS)];
		ShopDone = new int[count(sAchievementCategory.eCategory.SHOP)];
		SocialDone = new int[count(sAchievementCategory.eCategory.SOCIAL)];
	}

	public static void copyToRunTimeData()
	{
		foreach (sAchievementCategory category in RunTimeData.AchievementList)
		{
			int[] done = getDone(category.category);
			for (int i = 0; i < done.Length && i < category.achievementList.Count; ++i)
				category.achievementList[i].resolved = done[i] == Unshown ? -2 : done[i];
		}
	}

	public static sAchievementCategory getThisCategory(sAchievementCategory.eCategory category)
	{
		return RunTimeData.AchievementList.Find(c => c.category == category);
	}

	/// <summary>
	/// When an achievement of the category was done and not shown yet, saves it as shown, opens the
	/// unlock screen on it and returns true; the caller then leaves the scene change to that screen.
	/// </summary>
	public static bool checkAchievementChange(sAchievementCategory.eCategory category)
	{
		int[] done = getDone(category);
		int i = System.Array.IndexOf(done, Unshown);
		if (i < 0)
			return false;
		done[i] = -2;
		SaveManager.saveAchievement(category);
		RunTimeData.CategoryUnlock = category;
		RunTimeData.IdUnlock = i;
		RunTimeData.LoadLevel(UnlockScene);
		return true;
	}

	public static bool isReviewUnlocked()
	{
		return SocialDone.Length > Review[0] && SocialDone[Review[0]] < 0;
	}

	public static void battleFinished() { advance(sAchievementCategory.eCategory.BATTLES, BattleWon, 1); }
	public static void perfectFight() { advance(sAchievementCategory.eCategory.BATTLES, PerfectFight, 1); }
	public static void addCardTurned() { advance(sAchievementCategory.eCategory.BATTLES, CardTurned, 1); }
	public static void addMultiPlayerBattle() { advance(sAchievementCategory.eCategory.BATTLES, MultiPlayerBattle, 1); }
	public static void completeDailyQuest() { advance(sAchievementCategory.eCategory.MISSIONS, DailyQuest, 1); }
	public static void makeFirstPurchase() { advance(sAchievementCategory.eCategory.SHOP, FirstPurchase, 1); }
	public static void buyBooster() { advance(sAchievementCategory.eCategory.SHOP, BoosterBought, 1); }
	public static void coinBought(int amount) { advance(sAchievementCategory.eCategory.SHOP, CoinBought, amount); }
	public static void sellCard(int earned) { advance(sAchievementCategory.eCategory.SHOP, CardSold, earned); }
	public static void spinTheWheel() { advance(sAchievementCategory.eCategory.SHOP, WheelSpun, 1); }
	public static void getNewCard() { advance(sAchievementCategory.eCategory.CARDS, NewCard, 1); }
	public static void addCardMaxLvl() { advance(sAchievementCategory.eCategory.CARDS, CardMaxLevel, 1); }
	public static void emailFriend() { advance(sAchievementCategory.eCategory.SOCIAL, EmailSent, 1); }
	public static void tweet() { advance(sAchievementCategory.eCategory.SOCIAL, Tweet, 1); }
	public static void facebook() { advance(sAchievementCategory.eCategory.SOCIAL, Facebook, 1); }
	public static void review() { advance(sAchievementCategory.eCategory.SOCIAL, Review, 1); }

	/// <summary>
	/// Called on every ending of a mission battle: only a win counts.
	/// </summary>
	public static void completeMission()
	{
		if (RunTimeData.PlayerWin)
			advance(sAchievementCategory.eCategory.MISSIONS, MissionCompleted, 1);
	}

	/// <summary>
	/// nbFriends is the player's whole count of friends, not a gain.
	/// </summary>
	public static void friendAddMe(int nbFriends)
	{
		advance(sAchievementCategory.eCategory.SOCIAL, Friends, nbFriends, true);
	}

	/// <summary>
	/// Adds amount to the progress of each achievement not done yet, or raises it to amount when
	/// absolute; one that reaches its val is done.
	/// </summary>
	private static void advance(sAchievementCategory.eCategory category, int[] ids, int amount, bool absolute = false)
	{
		int[] done = getDone(category);
		foreach (int i in ids)
		{
			if (i >= done.Length || done[i] < 0)
				continue;
			sAchievement achievement = getThisCategory(category).achievementList[i];
			done[i] = absolute ? System.Math.Max(done[i], amount) : done[i] + amount;
			achievement.resolved = done[i];
			if (done[i] >= achievement.val)
			{
				done[i] = Unshown;
				achievement.resolved = -2;
			}
		}
		SaveManager.saveAchievement(category);
	}

	private static int count(sAchievementCategory.eCategory category)
	{
		sAchievementCategory loaded = getThisCategory(category);
		return loaded == null ? 0 : loaded.achievementList.Count;
	}

	private static int[] getDone(sAchievementCategory.eCategory category)
	{
		switch (category)
		{
		case sAchievementCategory.eCategory.BATTLES:
			return BattleDone;
		case sAchievementCategory.eCategory.CARDS:
			return CardDone;
		case sAchievementCategory.eCategory.MISSIONS:
			return MissionDone;
		case sAchievementCategory.eCategory.SHOP:
			return ShopDone;
		default:
			return SocialDone;
		}
	}
}
