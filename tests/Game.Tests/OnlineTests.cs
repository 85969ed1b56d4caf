using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Online battles (J10, J11): the MultiplayerLobby's search through the Photon stand-in, and the
/// other player played through its host API with the messages the other side's Game would send.
/// </summary>
public class OnlineTests
{
	/// <summary>
	/// Every RPC the game sent, in order, as Other drained them from the outbox.
	/// </summary>
	static readonly List<PhotonRpc> Sent = new List<PhotonRpc>();
	/// <summary>
	/// toPlay means the remote side owes a move. idle, set by JoinMatch, keeps it from ever playing
	/// one.
	/// </summary>
	static bool toPlay, idle;
	/// <summary>
	/// Moves the remote side has sent since the last Ready; Other stops at five.
	/// </summary>
	static int played;

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		// Registered under Prefab/Popup/ so the game can load it by path. It is also returned so
		// the lobby can wire it.
		Resources.Register("Prefab/Popup/" + name, go);
		return go;
	}

	/// <summary>
	/// The MultiplayerLobby scene: the network logic (tag "Network") and its popups (a searching
	/// popup marks the super popup and holds the cancel button), the random and friend buttons, the
	/// friend's name, the error line, and DisconnectNetwork, that ends the session a match leaves open
	/// when it comes back here (ContinueMission, the time-out).
	/// </summary>
	static void Lobby()
	{
		GameObject net = new GameObject("PhotonNetworkLogic");
		net.tag = "Network";
		PhotonConnection network = net.AddComponent<PhotonConnection>();
		network.BasePopup = Prefab("BasePopup");
		network.SearchingOppenentPopup = Prefab("SearchingOppenentPopup");
		network.SearchingFriendPopup = Prefab("SearchingFriendPopup");
		foreach (GameObject popup in new[] { network.SearchingOppenentPopup, network.SearchingFriendPopup })
		{
			popup.AddComponent<ActivateSuperPopup>();
			// Cancel has GameHost's default 100-unit renderer at a point clear of the launch
			// buttons, so Tap(GameObject.Find("Cancel")) hits it.
			GameObject cancel = GameHost.Object("Cancel", new Vector3(1000, 500, 0), popup);
			cancel.AddComponent<tk2dSprite>();
			cancel.AddComponent<CancelFindRoom>()._superPopupButton = true;
		}
		GameObject name = new GameObject("Name");
		name.AddComponent<UIInput>();
		foreach (LaunchOnlineGame.eType type in new[] { LaunchOnlineGame.eType.RANDOM, LaunchOnlineGame.eType.FRIEND })
		{
			// The x position is 500 plus 500 × the enum value, so the two buttons sit 500 apart
			// and their 100-unit renderers do not overlap.
			LaunchOnlineGame launch = GameHost.Button<LaunchOnlineGame>(type.ToString(), new Vector3(500 + 500 * (int)type, 800, 0));
			launch._type = type;
			launch._boxName = name.transform;
		}
		new GameObject("Disconnect").AddComponent<DisconnectNetwork>();
		new GameObject("Error").AddComponent<tk2dTextMesh>().gameObject.AddComponent<ApplyLastNetworkErrorToTextMesh>();
	}

	/// <summary>A launch with a deck of level 10, the player's name "Me", rooms listed by the host, and the lobby open.</summary>
	static void OpenLobby(string save = null, params (string name, Hashtable props, int players)[] rooms)
	{
		GameHost.Launch(save);
		// Every deck card is set to level 10, the level the room searches are measured against.
		foreach (sCardData card in RunTimeData.PlayerDeck)
			RunTimeData.GetPlayerCardFromCardData(card).Level = 10;
		RunTimeData.PublicName = "Me";
		Sent.Clear();
		toPlay = idle = false;
		// The Game builder also gives GameCore a PhotonView, as the online match requires.
		EngineHost.Scenes["Game"] = () => { BattleScene.Build(); GameObject.Find("GameCore").AddComponent<PhotonView>(); };
		EngineHost.Scenes["EndGame"] = BattleScene.EndGame;
		GameHost.Open("MultiplayerLobby", Lobby);
		// Rooms are listed only once the lobby is open.
		foreach (var room in rooms)
			PhotonHost.ListRoom(room.name, room.props, room.players);
	}

	static Hashtable Level(int level) { return new Hashtable { { "level", level } }; }

	/// <summary>
	/// A frame of the other player: it answers Ready with Ready (and, when the local player joined its
	/// room, the empty board and the roll), each animation sync with a sync, and on its turn plays
	/// card 1 on the first free cell, winning each fight (a block is sent as the sender sends it).
	/// </summary>
	static void Other(bool playerFirst)
	{
		foreach (PhotonRpc rpc in PhotonHost.TakeOutbox())
		{
			Sent.Add(rpc);
			// On Ready, the remote side answers Ready. When the local player joined, the remote
			// side acts as master: it sends an empty board of sixteen zeros and the roll, and owes
			// the first move only if the local player does not go first.
			if (rpc.Method == "Network_Ready")
			{
				PhotonHost.DeliverRpc("Network_Ready");
				toPlay = !RunTimeData.IsMaster && !playerFirst;
				played = 0;
				if (!RunTimeData.IsMaster)
				{
					PhotonHost.DeliverRpc("Network_InitSlots", 0, new string('0', 16));
					PhotonHost.DeliverRpc("Network_PlayRoll", playerFirst);
				}
			}
			// From a local master, the roll's first argument says whether the remote side moves
			// first.
			if (rpc.Method == "Network_PlayRoll")
				toPlay = (bool)rpc.Args[0];
			if (rpc.Method == "Network_DistantPlayerPlayed")
				toPlay = true;
			// Each animation sync is echoed back with true, so the local side does not wait.
			if (rpc.Method == "Network_DistantAnimationSync")
				PhotonHost.DeliverRpc(rpc.Method, true);
		}
		// A move is sent only when one is owed, idle is off, it is not the local turn, fewer than
		// five moves have been sent and Game is loaded.
		if (toPlay && !idle && !Game.playerTurn && played < 5 && Application.loadedLevelName == "Game")
		{
			Slot free = SlotManager.Instance.Slots.Cast<Slot>().First(s => s.State == Slot.eStatus.FREE);
			Vector2 at = free.Position;
			// Each neighbouring cell within one step that holds a block or a player's card becomes
			// a fight. A card is sent as x:y:1:id, meaning the remote side wins it, and a block as
			// x:y:0:0. For example, a player's card 7 at (1,0) gives "1:0:1:7;".
			string fights = string.Concat(SlotManager.Instance.Slots.Cast<Slot>()
				.Where(s => (s.State == Slot.eStatus.DESTRU_BLOCK || s.State == Slot.eStatus.CARD && s.PlayerOwn) && Math.Abs(s.Position.x - at.x) <= 1 && Math.Abs(s.Position.y - at.y) <= 1)
				.Select(s => s.Position.x + ":" + s.Position.y + (s.State == Slot.eStatus.CARD ? ":1:" + s.Card.id : ":0:0") + ";"));
			// The move is card 1 at its level_min on the free cell, followed by the fights and
			// direction 0.
			PhotonHost.DeliverRpc("Network_DistantPlayerPlayed", "1:" + RunTimeData.CardData[1].level_min + ":" + at.x + ":" + at.y, fights, 0);
			toPlay = false;
			played++;
		}
	}

	/// <summary>Plays the match, the player's moves as BattleScene.PlayMatch makes them, until it leaves the Game scene.</summary>
	static void PlayOnline(bool playerFirst)
	{
		// The loop also continues while Game is still pending in LevelToLoad. 20000 iterations
		// bound a match that never ends. The last three frames finish the load of EndGame.
		for (int f = 0; f < 20000 && (Application.loadedLevelName == "Game" || RunTimeData.LevelToLoad == "Game"); f++)
		{
			Other(playerFirst);
			BattleScene.PlayMatch(1);
		}
		GameHost.Frames(3);
	}

	/// <summary>Joins the other player's room from the lobby and runs the first seconds of the match with it (idle: it plays no card).</summary>
	static void JoinMatch(bool playerFirst, string save = null, bool idle = false)
	{
		// A single room "Rival" at level 10 with one waiting player, which the random search
		// joins.
		OpenLobby(save, ("Rival", Level(10), 1));
		OnlineTests.idle = idle;
		GameHost.Tap(GameObject.Find("RANDOM"));
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "Game", 100));
		// A hundred frames of the remote side carry the Ready and roll exchange through the start
		// of the match.
		for (int f = 0; f < 100; f++)
		{
			Other(playerFirst);
			GameHost.Frames(1);
		}
	}

	static string ErrorLine() { return GameObject.Find("Error").GetComponent<tk2dTextMesh>().ShownText; }

	[Fact]
	public void J10_ARandomSearchJoinsTheRoomOfTheOtherPlayerAndTheNetworkMatchCountsForTheRank()
	{
		string save = GameHost.NewSaveFolder();
		JoinMatch(true, save);
		Assert.Equal("Rival", PhotonHost.LocalRoom.name);
		Assert.True(RunTimeData.NetworkGame);
		Assert.True(BattleScene.PlayerMayPlay());
		PlayOnline(true);
		Assert.Equal("EndGame", Application.loadedLevelName);
		// Only these three methods were ever sent, compared after Distinct and ordering by length.
		Assert.Equal(new[] { "Network_Ready", "Network_DistantPlayerPlayed", "Network_DistantAnimationSync" }, Sent.Select(r => r.Method).Distinct().OrderBy(m => m.Length));
		Assert.True(Sent.Count(r => r.Method == "Network_DistantPlayerPlayed") >= 10);
		// Points are read now because the relaunch resets PlayerWin. A win saves 8 and a loss 5.
		int points = RunTimeData.PlayerWin ? 8 : 5;
		GameHost.Launch(save);
		Assert.Equal(points, RunTimeData.MultiGame);
	}

	[Fact]
	public void J11_AFriendSearchHostsARoomCarryingThePlayersNameAndAsMasterSendsTheBoardAndTheRoll()
	{
		OpenLobby();
		GameObject.Find("Name").GetComponent<UIInput>().text = "Bob";
		GameHost.Tap(GameObject.Find("FRIEND"));
		// 310 frames are a little over ten seconds. The hosted room's friend property is the
		// player's own name in lower case, so "Me" becomes "me".
		GameHost.Frames(310);
		Assert.Equal("me", PhotonHost.LocalRoom.customProperties["friend"]);
		// JoinLocalRoom stands for the friend arriving in the hosted room.
		Assert.True(PhotonHost.JoinLocalRoom());
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "Game", 100));
		Assert.True(BattleScene.Until(() => { Other(false); return Sent.Any(r => r.Method == "Network_InitSlots"); }, 100));
		Assert.True(RunTimeData.IsMaster);
		// The master's board is sent as the theme followed by every slot's state number
		// concatenated in slot order.
		object[] board = Sent.Single(r => r.Method == "Network_InitSlots").Args;
		Assert.Equal(SlotManager.Instance.iRessources, board[0]);
		Assert.Equal(string.Concat(SlotManager.Instance.Slots.Cast<Slot>().Select(s => (int)s.State)), board[1]);
		// The roll's argument is the opposite of the local player's turn, that is, whether the
		// other side moves first.
		Assert.Equal(!Game.playerTurn, Sent.Single(r => r.Method == "Network_PlayRoll").Args[0]);
		PlayOnline(false);
		Assert.Equal("EndGame", Application.loadedLevelName);
		Assert.Equal(RunTimeData.PlayerWin ? 8 : 5, RunTimeData.MultiGame);
	}

	static Hashtable Room(string spec)
	{
		// "10f" gives level 10 with friend "me". A trailing x marks a room that already has two
		// players (see the theory's room list).
		Hashtable props = Level(int.Parse(spec.TrimEnd('f', 'x')));
		if (spec.EndsWith("f"))
			props.Add("friend", "me");
		return props;
	}

	[Theory]
	[InlineData("13,8", "8")]
	[InlineData("10f,10x,25", "25")]
	[InlineData("10f,10x,26", "Me")]
	public void TheRandomSearchJoinsTheNearestLevelWithinFifteenAmongRoomsWithOneWaitingPlayerElseHostsItsOwnAfterTenSeconds(string rooms, string joined)
	{
		// Against the player's level of 10, "13,8" joins 8, which is 2 away rather than 3.
		// "10f,10x,25" skips the friend room and the full room and joins 25, which is 15 away. 26
		// is 16 away, so the player hosts "Me".
		OpenLobby(null, rooms.Split(',').Select(r => (r, Room(r), r.EndsWith("x") ? 2 : 1)).ToArray());
		GameHost.Tap(GameObject.Find("RANDOM"));
		// 270 frames are nine seconds: no room yet when hosting. 60 more reach eleven seconds, by
		// which time the player hosts its own room.
		GameHost.Frames(270);
		Assert.Equal(joined == "Me" ? null : joined, PhotonHost.LocalRoom?.name);
		GameHost.Frames(60);
		Assert.Equal(joined, PhotonHost.LocalRoom.name);
		Assert.Equal(joined == "Me" ? 10 : int.Parse(joined), PhotonHost.LocalRoom.customProperties["level"]);
		Assert.Equal(joined == "Me", RunTimeData.IsMaster);
	}

	[Theory]
	[InlineData("Bob", "bob", "bob")]
	[InlineData("Tom", "Me", "me")]
	[InlineData(" ", null, null)]
	public void TheFriendSearchJoinsTheRoomCarryingTheTypedNameElseHostsOneCarryingThePlayersOwnAndABlankNameStartsNothing(string typed, string joined, string friend)
	{
		// "Bob" joins "bob" regardless of case. "Tom" finds no match and hosts "Me". A blank name
		// starts nothing and leaves the player disconnected.
		OpenLobby(null, ("Level", Level(10), 1), ("bob", new Hashtable { { "friend", "bob" } }, 1));
		GameObject.Find("Name").GetComponent<UIInput>().text = typed;
		GameHost.Tap(GameObject.Find("FRIEND"));
		GameHost.Frames(330);
		Assert.Equal(joined, PhotonHost.LocalRoom?.name);
		Assert.Equal(friend, PhotonHost.LocalRoom?.customProperties["friend"]);
		Assert.Equal(joined != null, PhotonNetwork.connected);
	}

	[Theory]
	[InlineData("00100000", "1:2:1:0;", 0)]
	[InlineData("00100010", "1:0:1:0;1:2:1:0;", 6)]
	public void AMoveIsSentAsCardLevelAndCellThenEachFightsCellOutcomeAndCardThenTheChosenDirection(string arrows, string fights, int direction)
	{
		JoinMatch(true);
		// Two enemy cards sit at (1,0) and (1,2). With arrows reaching both, a choice appears and
		// the tap picks (1,0), which the last argument reports as 6. With one arrow it is 0.
		BattleScene.Place(1, 0, BattleTests.Card("00100000", 1, 1), false);
		BattleScene.Place(1, 2, BattleTests.Card("00000010", 1, 1), false);
		BattleScene.Drag(BattleScene.Hand(BattleTests.Card(arrows, 10, 1)), BattleScene.Slot(1, 1));
		if (BattleScene.ConflictToChoose() != null)
			GameHost.Tap(BattleScene.Cell(1, 0));
		Assert.True(BattleScene.Until(() => { Other(true); return Sent.Any(r => r.Method == "Network_DistantPlayerPlayed"); }, 30));
		// The move reads card 0, level 10, cell 1:1, followed by a fight per cell the card
		// reached.
		Assert.Equal(new object[] { "0:10:1:1", fights, direction }, Sent.Single(r => r.Method == "Network_DistantPlayerPlayed").Args);
	}

	[Theory]
	[InlineData("1:{0}:1:1", "{1}:{2}:1:{3};", false, true, false)]
	[InlineData("1:{0}:1:1", "{1}:{2}:0:{3};", false, true, true)]
	[InlineData("1:2:1:1", "{1}:{2}:0:{3};", true, true, true)]
	[InlineData("1:{0}:4:1", "", false, false, true)]
	[InlineData("1:{0}:1", "", false, false, true)]
	[InlineData("999:{0}:1:1", "", false, false, true)]
	[InlineData("1:{0}:1:1", "{1}:{2}:1;", false, false, true)]
	public void AReceivedMoveIsReplayedWithTheSendersOutcomesAndAMalformedOneIsIgnored(string card, string fights, bool charm, bool placed, bool kept)
	{
		JoinMatch(false, null, true);
		// At level 2 the other player's card has 75% odds here: a fight the lucky charm makes sure locally.
		if (charm)
			GameHost.Buy(ProductsManager.LuckyStr);
		sCardData other = RunTimeData.CardData[1];
		// d is card 1's first attacking direction. The two arrays map it to a neighbour of (1,1):
		// for example, d = 2 gives (1,2). The player's card placed there has every arrow, level 1,
		// and card 1's attack and element.
		int d = Enumerable.Range(0, 8).First(i => other.directions[i].attack);
		Slot mine = BattleScene.Place(1 + new[] { -1, -1, 0, 1, 1, 1, 0, -1 }[d], 1 + new[] { 0, 1, 1, 1, 0, -1, -1, -1 }[d], BattleTests.Card("11111111", 1, other.attack, other.elem_type, other.elem), true);
		object[] values = { other.level_min, mine.Position.x, mine.Position.y, mine.Card.id };
		// values fill the formats as level, x, y and card id. Outcome 1 means the sender won, so
		// the player's card is lost. Outcome 0 keeps it, and with the charm a kept card survives
		// even a claimed win at level 2. The last four rows are each malformed in one part, and
		// nothing is placed.
		PhotonHost.DeliverRpc("Network_DistantPlayerPlayed", string.Format(card, values), string.Format(fights, values), d);
		GameHost.Frames(2);
		Slot played = BattleScene.Slot(1, 1);
		Assert.Equal(new[] { placed, kept, placed && kept }, new[] { played.State == Slot.eStatus.CARD, mine.PlayerOwn, played.State == Slot.eStatus.CARD && played.PlayerOwn });
	}

	[Theory]
	[InlineData("RANDOM", true)]
	[InlineData("FRIEND", false)]
	public void WithNoOpponentAfterThirtySecondsTheRandomSearchPlaysTheComputerAsAnOnlineMatchAndTheFriendSearchStops(string button, bool computer)
	{
		string save = GameHost.NewSaveFolder();
		OpenLobby(save);
		GameObject.Find("Name").GetComponent<UIInput>().text = "bob";
		GameHost.Tap(GameObject.Find(button));
		// Frames of one second: after 29 the searching popup is still up, and after 34 it is gone.
		GameHost.Frames(29, 1f);
		Assert.NotNull(GameObject.Find("Searching" + (computer ? "Oppenent" : "Friend") + "Popup(Clone)"));
		GameHost.Frames(5, 1f);
		Assert.Null(GameObject.Find("Searching" + (computer ? "Oppenent" : "Friend") + "Popup(Clone)"));
		Assert.False(PhotonNetwork.connected);
		Assert.Equal(computer ? "Game" : "MultiplayerLobby", Application.loadedLevelName);
		if (!computer)
			return;
		// The random search ends in a computer game that counts for the online points but is not a
		// network game.
		Assert.True(RunTimeData.FakeIA && !RunTimeData.NetworkGame);
		BattleScene.PlayMatch();
		Assert.Equal("EndGame", Application.loadedLevelName);
		int points = RunTimeData.PlayerWin ? 8 : 5;
		GameHost.Launch(save);
		Assert.Equal(points, RunTimeData.MultiGame);
	}

	[Fact]
	public void AfterQuittingTheComputerGameTheNextBattleHasNoTurnTimer()
	{
		OpenLobby();
		GameHost.Tap(GameObject.Find("RANDOM"));
		// 35 seconds into the computer game, HomeButton is tapped and then the point (800,80).
		GameHost.Frames(35, 1f);
		GameHost.Tap(GameObject.Find("HomeButton"));
		GameHost.Tap(new Vector3(800, 80, 0));
		GameHost.Frames(2);
		BattleScene.FreeBattle(0);
		Assert.True(BattleScene.Until(BattleScene.PlayerMayPlay));
		Func<int> cards = () => SlotManager.Instance.Slots.Cast<Slot>().Count(s => s.State == Slot.eStatus.CARD);
		int before = cards();
		// 35 seconds with no new card on the board shows that no timer plays for the player.
		GameHost.Frames(35, 1f);
		Assert.Equal(before, cards());
	}

	[Theory]
	[InlineData(false, "Sorry, your opponent\ndoes not respond")]
	[InlineData(true, "Your opponent has left")]
	public void ASilentOpponentFor55SecondsOrOneWhoLeavesEndsTheMatchInTheLobbyWithItsError(bool leaves, string error)
	{
		JoinMatch(false, null, true);
		if (leaves)
			PhotonHost.OtherPlayerLeaves();
		else
		{
			// 1500 frames are 50 seconds. With JoinMatch's 100 frames added, the match has run
			// about 53 seconds and is still in Game. The wait that follows passes the 55-second
			// limit.
			GameHost.Frames(1500);
			Assert.Equal("Game", Application.loadedLevelName);
		}
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "MultiplayerLobby", 200));
		Assert.Equal(error, ErrorLine());
		Assert.False(PhotonNetwork.connected || RunTimeData.NetworkGame);
	}

	[Fact]
	public void CancellingTheSearchDisconnectsAndReopensTheLobbyWithNoComputerGameAfter()
	{
		OpenLobby();
		GameHost.Tap(GameObject.Find("RANDOM"));
		GameHost.Frames(3);
		// The search connects within three frames, so Cancel has a session to end.
		Assert.True(PhotonNetwork.connected);
		GameHost.Tap(GameObject.Find("Cancel"));
		GameHost.Frames(3);
		Assert.Equal("MultiplayerLobby", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected);
		// 35 seconds later the lobby is still open and no room exists, so no computer game
		// followed the cancel.
		GameHost.Frames(35, 1f);
		Assert.Equal("MultiplayerLobby", Application.loadedLevelName);
		Assert.Null(PhotonHost.LocalRoom);
	}
}
