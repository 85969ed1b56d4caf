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
	static readonly List<PhotonRpc> Sent = new List<PhotonRpc>();
	static bool toPlay;
	static int played;

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Resources.Register("Prefab/Popup/" + name, go);
		return go;
	}

	/// <summary>
	/// The MultiplayerLobby scene: the network logic (tag "Network") and its popups (a searching
	/// popup marks the super popup and holds the cancel button), the random and friend buttons, the
	/// friend's name, the error line.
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
			GameObject cancel = GameHost.Object("Cancel", new Vector3(1000, 500, 0), popup);
			cancel.AddComponent<tk2dSprite>();
			cancel.AddComponent<CancelFindRoom>()._superPopupButton = true;
		}
		GameObject name = new GameObject("Name");
		name.AddComponent<UIInput>();
		foreach (LaunchOnlineGame.eType type in new[] { LaunchOnlineGame.eType.RANDOM, LaunchOnlineGame.eType.FRIEND })
		{
			GameObject button = GameHost.Object(type.ToString(), new Vector3(500 + 500 * (int)type, 800, 0));
			button.AddComponent<tk2dSprite>();
			LaunchOnlineGame launch = button.AddComponent<LaunchOnlineGame>();
			launch._type = type;
			launch._boxName = name.transform;
			launch._clicable = true;
		}
		new GameObject("Error").AddComponent<tk2dTextMesh>().gameObject.AddComponent<ApplyLastNetworkErrorToTextMesh>();
	}

	/// <summary>A launch with a deck of level 10, the player's name "Me", rooms listed by the host, and the lobby open.</summary>
	static void OpenLobby(string save = null, params (string name, Hashtable props, int players)[] rooms)
	{
		GameHost.Launch(save);
		foreach (sCardData card in RunTimeData.PlayerDeck)
			RunTimeData.GetPlayerCardFromCardData(card).Level = 10;
		RunTimeData.PublicName = "Me";
		Sent.Clear();
		toPlay = false;
		EngineHost.Scenes["Game"] = () => { BattleScene.Build(); GameObject.Find("GameCore").AddComponent<PhotonView>(); };
		EngineHost.Scenes["EndGame"] = BattleScene.EndGame;
		GameHost.Open("MultiplayerLobby", Lobby);
		foreach (var room in rooms)
			PhotonHost.ListRoom(room.name, room.props, room.players);
	}

	static Hashtable Level(int level) { return new Hashtable { { "level", level } }; }

	/// <summary>
	/// A frame of the other player: it answers Ready with Ready (and, when the local player joined its
	/// room, the empty board and the roll), each animation sync with a sync, and on its turn plays
	/// card 1 on the first free cell, winning each fight (a block is sent as the sender sends it).
	/// </summary>
	static void Other(bool playerFirst, bool silent = false)
	{
		foreach (PhotonRpc rpc in PhotonHost.TakeOutbox())
		{
			Sent.Add(rpc);
			if (silent)
				continue;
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
			if (rpc.Method == "Network_PlayRoll")
				toPlay = (bool)rpc.Args[0];
			if (rpc.Method == "Network_DistantPlayerPlayed")
				toPlay = true;
			if (rpc.Method == "Network_DistantAnimationSync")
				PhotonHost.DeliverRpc(rpc.Method, true);
		}
		if (toPlay && !Game.playerTurn && played < 5 && Application.loadedLevelName == "Game")
		{
			Slot free = SlotManager.Instance.Slots.Cast<Slot>().First(s => s.State == Slot.eStatus.FREE);
			Vector2 at = free.Position;
			string fights = string.Concat(SlotManager.Instance.Slots.Cast<Slot>()
				.Where(s => (s.State == Slot.eStatus.DESTRU_BLOCK || s.State == Slot.eStatus.CARD && s.PlayerOwn) && Math.Abs(s.Position.x - at.x) <= 1 && Math.Abs(s.Position.y - at.y) <= 1)
				.Select(s => s.Position.x + ":" + s.Position.y + (s.State == Slot.eStatus.CARD ? ":1:" + s.Card.id : ":0:0") + ";"));
			PhotonHost.DeliverRpc("Network_DistantPlayerPlayed", "1:" + RunTimeData.CardData[1].level_min + ":" + at.x + ":" + at.y, fights, 0);
			toPlay = false;
			played++;
		}
	}

	/// <summary>Plays the match, the player's moves as BattleScene.PlayMatch makes them, until it leaves the Game scene.</summary>
	static void PlayOnline(bool playerFirst)
	{
		for (int f = 0; f < 20000 && (Application.loadedLevelName == "Game" || RunTimeData.LevelToLoad == "Game"); f++)
		{
			Other(playerFirst);
			BattleScene.PlayMatch(1);
		}
		GameHost.Frames(3);
	}

	/// <summary>Joins the other player's room from the lobby and runs the first seconds of the match with it.</summary>
	static void JoinMatch(bool playerFirst, string save = null)
	{
		OpenLobby(save, ("Rival", Level(10), 1));
		GameHost.Tap(GameObject.Find("RANDOM"));
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "Game", 100));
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
		Assert.Equal(new[] { "Network_Ready", "Network_DistantPlayerPlayed", "Network_DistantAnimationSync" }, Sent.Select(r => r.Method).Distinct().OrderBy(m => m.Length));
		Assert.True(Sent.Count(r => r.Method == "Network_DistantPlayerPlayed") >= 10);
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
		GameHost.Frames(310);
		Assert.Equal("me", PhotonHost.LocalRoom.customProperties["friend"]);
		Assert.True(PhotonHost.JoinLocalRoom());
		Assert.True(BattleScene.Until(() => Application.loadedLevelName == "Game", 100));
		Assert.True(BattleScene.Until(() => { Other(false); return Sent.Any(r => r.Method == "Network_InitSlots"); }, 100));
		Assert.True(RunTimeData.IsMaster);
		object[] board = Sent.Single(r => r.Method == "Network_InitSlots").Args;
		Assert.Equal(SlotManager.Instance.iRessources, board[0]);
		Assert.Equal(string.Concat(SlotManager.Instance.Slots.Cast<Slot>().Select(s => (int)s.State)), board[1]);
		Assert.Equal(!Game.playerTurn, Sent.Single(r => r.Method == "Network_PlayRoll").Args[0]);
		PlayOnline(false);
		Assert.Equal("EndGame", Application.loadedLevelName);
		Assert.Equal(RunTimeData.PlayerWin ? 8 : 5, RunTimeData.MultiGame);
	}
}
