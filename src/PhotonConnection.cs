/*
 * Photon matchmaking. Init starts the search, and the room-list callbacks then try to join a
 * waiting one-player room. In random mode the room's level must be close to the local average deck
 * level; in friend mode it must carry the friend's name. If no room has been joined after 10
 * seconds of connection, the player creates a two-player room and waits as master. The game scene
 * loads for the joiner when it enters the room, and for the host when a second player connects.
 */
using UnityEngine;
using System.Collections;

public class PhotonConnection : Photon.MonoBehaviour {
  public static string LastError = string.Empty;

  float 					_timer;
  int 						LocalPlayerAverageLevel;
  bool						_init;
  eMultiplayerMode			_mode;
  string					_friend;

  public GameObject 		BasePopup;
  public GameObject		SearchingFriendPopup;
  public GameObject		SearchingOppenentPopup;
  public GameObject		NoOpponentPopup;
	
  void Start()
  {
    RunTimeData.IsMaster = false;
    if (GameObject.FindGameObjectsWithTag("Network").Length > 1)
    {
      // A copy that starts while another object tagged Network exists destroys itself, so the
      // first instance keeps the state.
      DestroyImmediate(gameObject);
      return ;
    }
    DontDestroyOnLoad(this);
    int levelSum = 0;
    // Reads exactly the first five deck entries, so PlayerDeck needs at least five; integer
    // division floors the average, for example levels 3, 4, 4, 5, 5 sum to 21 and give 4.
    for (int n = 0 ; n < 5 ; ++n) {
      levelSum += RunTimeData.GetPlayerCardFromCardData(RunTimeData.PlayerDeck[n]).Level;
    }
    LocalPlayerAverageLevel = levelSum / 5;
  }

  public void Init() {
    RunTimeData.IsMaster = false;
    _joining = false;
    _timerTimeOut = 0.0f;
    _timer = 0.0f;
    _init = true;
    _mode = eMultiplayerMode.RANDOM;
    Instantiate(BasePopup);
    // This popup is kept so that the timeout in Update can destroy it.
    _popupToDestroy = (GameObject)Instantiate(SearchingOppenentPopup);
  }

  public void Init(string friend) {
    RunTimeData.IsMaster = false;
    _joining = false;
    _timerTimeOut = 0.0f;
    _timer = 0.0f;
    // A blank name returns before _init is set, so Update stays idle and no popup appears; the
    // name is lower-cased to match rooms created under a lower-cased public name.
    if (friend.Trim() == string.Empty) return ;
    _init = true;
    _mode = eMultiplayerMode.FRIENDS;
    _friend = friend.ToLower();
    Instantiate(BasePopup);
    _popupToDestroy = (GameObject)Instantiate(SearchingFriendPopup);
  }

  float	_timerBeforeCreateOwnRoom = 10.0f;
  float	_timeBeforeTimeOut = 30.0f;
  float _timerTimeOut = 0.0f;
  GameObject	_popupToDestroy = null;
  bool _joining;

  void Update() {
    // Runs only after an Init and while no popup is open.
    if (RunTimeData.InPopup == false && _init == true) {
      if (RunTimeData.NetworkGame == false) {
        _timerTimeOut += Time.deltaTime;
        // After 30 seconds without a network game, random mode loads a game against the computer;
        // friend mode only stops. Both stay disconnected: the connection below is not run again.
        if (_timerTimeOut > _timeBeforeTimeOut) {
          Destroy(_popupToDestroy);
          _init = false;
          Disconnect();
          if (_mode == eMultiplayerMode.RANDOM) {
            RunTimeData.BattleParam = null;
            RunTimeData.FakeIA = true;
            Debug.Log("Fake IA");
            RunTimeData.LoadLevel("Game");
          }
          return ;
        }
      }
	    // ConnectionToPhoton checks connected again before calling ConnectUsingSettings.
	    if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
	    {
        ConnectionToPhoton();
	    }
      else if (_timer < _timerBeforeCreateOwnRoom && PhotonNetwork.connected == true) {
        _timer += Time.deltaTime;
        if (_timer >= _timerBeforeCreateOwnRoom) {
          PhotonNetwork.playerName = RunTimeData.PublicName;
          SearchingTimedOut();
        }
      }
    }
  }

  void ConnectionToPhoton()
  {
    if (!PhotonNetwork.connected) PhotonNetwork.ConnectUsingSettings("v1.0");
  }

  void LaunchGame()
  {
    Debug.LogWarning("LAUNCH GAME !");
    // Stops dispatching incoming Photon messages while the Game scene loads.
    PhotonNetwork.isMessageQueueRunning = false;
    RunTimeData.InTuto = false;
    RunTimeData.InMission = false;
    RunTimeData.NetworkGame = true;
    RunTimeData.LoadLevel("Game");
  }

  void SearchingTimedOut() {
    // Skipped once a join has started.
    if (_joining == true) return ;
    // IsMaster true makes OnJoinedRoom skip launching, so the host waits for
    // OnPhotonPlayerConnected instead.
    RunTimeData.IsMaster = true;
    Hashtable props = null;
    string[] filter = null;
    if (_mode == eMultiplayerMode.FRIENDS) {
      props = new Hashtable();
      // A friend room carries the creator's own lower-cased name, which is what the friend
      // searches for, while a random room carries the average level; each filter lists that key as
      // visible in the lobby.
      props.Add("friend", RunTimeData.PublicName.ToLower());
      filter = new string[] { "friend" };
    }
    else {
      props = new Hashtable();
      props.Add("level", LocalPlayerAverageLevel);
      filter = new string[] { "level" };
    }
    // The room is named after the player and is visible, open and limited to two players.
    PhotonNetwork.CreateRoom(PhotonNetwork.playerName, true, true, 2, props, filter);
  }
  
	void CheckRoomRandom() {
    if (_joining == true) return ;
    RoomInfo[] rooms = PhotonNetwork.GetRoomList();
    if (rooms.Length > 0) {
      // Widens the accepted level gap one step at a time from 0 to 15, so the closest level wins:
      // with an average of 10, a room at 10 is taken before one at 9 or 11, and a room at 26 is
      // never joined.
      for (int n = 0 ; n <= 15; ++n) {
        if (TryConnectToBestFittingRoom(rooms, n)) return ;
      }
    }
	}

  void CheckFriendsRoom() {
    if (_joining == true) return ;
    RoomInfo[] rooms = PhotonNetwork.GetRoomList();
    if (rooms.Length == 0) {
      Debug.Log("No rooms");
    }
    else {
      TryConnectToFriendRoom(rooms);
    }
  }

  void CheckRoom() {
    if (_mode == eMultiplayerMode.RANDOM) CheckRoomRandom();
    else CheckFriendsRoom();
  }

  bool TryConnectToBestFittingRoom(RoomInfo[] rooms, int range) {
	  foreach(RoomInfo room in rooms)
			{
				// The level is read with a cast, so every one-player room without a friend key
				// must hold an int level property.
				if (room.playerCount == 1 && 
            !room.customProperties.Contains("friend") && 
             (int)room.customProperties["level"] >= (LocalPlayerAverageLevel - range) &&
             (int)room.customProperties["level"] <= (LocalPlayerAverageLevel + range)) {
          _joining = true;
					PhotonNetwork.JoinRoom(room);
          // Pushing _timer past the limit keeps Update from creating its own room while the join
          // completes.
          _timer = _timerBeforeCreateOwnRoom + 1.0f;
          return true;
        }
			}
    return false;
  }

  void TryConnectToFriendRoom(RoomInfo[] rooms) {
    foreach(RoomInfo room in rooms)
    {
      if (room.playerCount == 1 && 
          room.customProperties.Contains("friend") && 
          (string)room.customProperties["friend"] == _friend) {
        _joining = true;
        PhotonNetwork.JoinRoom(room);
        _timer = _timerBeforeCreateOwnRoom + 1.0f;
        return ;
      }
    }
  }

  public void Disconnect() {
    // Clearing _init first stops Update from driving the search; the room is left only when the
    // player is inside one.
    _init = false;
    if (PhotonNetwork.room != null) PhotonNetwork.LeaveRoom();
    RunTimeData.NetworkGame = false;
    PhotonNetwork.Disconnect();
  }
  /**** RECEIVE PHOTON CALL BACK ***/
  void OnConnectedToMaster()
  {
    Debug.LogWarning("OnConnectedToMaster");
  }

  void OnConnectedToPhoton()
  {
    Debug.LogWarning("OnConnectedToPhoton");
  }

  void OnConnectionFail()
  {
    Debug.LogWarning("OnConnectionFail");
    // LastError is a static string that the failure callbacks set and that nothing in this class
    // clears.
    LastError = "Could not connect to ShogiServer";
  }

  void OnCreatedRoom()
  {
    Debug.LogWarning("OnCreatedRoom");
  }

  void OnDisconnectedFromPhoton()
  {
    Debug.LogWarning("OnDisconnectedFromPhoton");
  }

  void OnFailedToConnectToPhoton()
  {
    Debug.LogWarning("OnFailedToConnectToPhoton");
    LastError = "Could not connect\nto ShogiServer";
  }

  void OnJoinedLobby()
  {
    Debug.LogWarning("OnJoinedLobby");
  }

  void OnJoinedRoom()
  {
    Debug.LogWarning("OnJoinedRoom : " + RunTimeData.IsMaster);
    // Only the joining side launches here.
    if(!RunTimeData.IsMaster)
    {
      Debug.LogWarning("Launch Game");
      LaunchGame();
    }
  }

  void OnLeftLobby()
  {
    Debug.LogWarning("OnLeftLobby");
  }

  void OnLeftRoom()
  {
    Debug.LogWarning("OnLeftRoom");
  }

  void OnMasterClientSwitched()
  {
    Debug.LogWarning("OnMasterClientSwitched");
  }

  void OnPhotonCreateRoomFailed()
  {
    Debug.LogWarning("OnPhotonCreateRoomFailed");
  }

  void OnPhotonInstantiate()
  {
    Debug.LogWarning("OnPhotonInstantiate");
  }

  void OnPhotonJoinRoomFailed()
  {
    // Resets the join flag and _timer so that the search, including own-room creation, can run
    // again after the lobby scene loads.
    _joining = false;
    LastError = "Error while joining\nOpponent room";
    RunTimeData.LoadLevel("MultiplayerLobby");
    Debug.LogWarning("OnPhotonJoinRoomFailed");
    _timer = 0.0f;
  }

  void OnPhotonMaxCccuReached()
  {
    Debug.LogError("OnPhotonMaxCccuReached");
  }

  void OnPhotonPlayerConnected()
  {
    Debug.LogWarning("OnPhotonPlayerConnected : " + RunTimeData.IsMaster);
    LaunchGame();
  }

  void OnPhotonPlayerDisconnected()
  {
    Debug.LogWarning("OnPhotonPlayerDisconnected");
    LastError = "Your opponent has left";
    // The running game is told only if a GameCore-tagged object exists in the current scene.
    GameObject gameCore = GameObject.FindGameObjectWithTag("GameCore");
    if (gameCore != null) {
      gameCore.GetComponent<Game>().PlayerDisconnected();
    }
  }

  void OnPhotonRandomJoinFailed()
  {
    Debug.LogWarning("OnPhotonRandomJoinFailed");
  }

  void OnPhotonSerializeView()
  {
    Debug.LogWarning("OnPhotonSerializeView");
  }

  void OnReceivedRoomList()
  {
    Debug.LogWarning("OnReceivedRoomList");
    // Both room-list callbacks rerun the search for the current mode, so rooms that appear later
    // are still found.
    CheckRoom();
  }

  void OnReceivedRoomListUpdate()
  {
    Debug.LogWarning("OnReceivedRoomListUpdate");
    CheckRoom();
  }

  public enum eMultiplayerMode {
    RANDOM,
    FRIENDS
  }
}
