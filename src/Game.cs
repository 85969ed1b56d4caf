/*
 * Runs the card battle scene. Start builds the managers and player list, lays out the board and
 * picks who starts. Update then waits each frame for animations before switching turn or letting
 * the current player act through doTurn, and autoPlay covers a local turn whose timer runs out. In
 * network games the peers trade Photon RPCs: both announce readiness, the master sends the board
 * and the starting side, and each move is encoded by SendAttacks and replayed by
 * Network_DistantPlayerPlayed. switchTurn ends a round by reloading the scene or closing the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : Entity {

    /// <summary>
    /// Values double as indexes into _players: the RealPlayer is always at 0, and the IAPlayer at 1
    /// is added only offline, which is why doTurn skips ENNEMY in network games.
    /// </summary>
    public enum ePlayer {
        LOCAL		= 0,
        ENNEMY		= 1,
    }

    /// <summary>
    /// When true, the next doTurn records a player win and loads the EndGame scene.
    /// </summary>
    public bool                 SkipParty = false;
    private List<IPlayer>       _players = null;
    private AnimationManager    _animManager = null;
    private ConflictManager     _conflictManager = null;
    private SlotManager         _slots = null;
    private RoundManager        _roundManager = null;
    /// <summary>
    /// True while the local player may act; it is static so other classes can read it through
    /// playerTurn.
    /// </summary>
    private static bool         _playerTurn = false;
    /// <summary>
    /// Set when a placed card leaves conflicts to resolve; doTurn then asks the current player for
    /// ChooseConflict instead of Play.
    /// </summary>
    private bool                _chooseConflict = false;
    private bool                _soundInit = false;
    private TimeManager         _time;
    /// <summary>
    /// Set once a move has been resolved; Update calls switchTurn when animations finish, and the
    /// flag stays set through the end-of-round pause.
    /// </summary>
    private bool                _needSwitchTurn;
    /// <summary>
    /// Ensures the result effect and sound start only once when the round ends.
    /// </summary>
    private bool                _animEndingDone = false;
    /// <summary>
    /// Accumulates frame time over repeated switchTurn calls after the result effect; the round
    /// closes once it passes 2 seconds.
    /// </summary>
    private float               _timeToEndGame = 0f;
    public Transform            _cacheMisere;

    // network params
    private PhotonConnection    _network;
    /// <summary>
    /// Set by the peer's Network_Ready; until then Start stops after caching the PhotonView, and
    /// Update returns early.
    /// </summary>
    private bool                _networkReady = false;

    /// <summary>
    /// Whether this side has already told the peer that its animations are done for the current
    /// move.
    /// </summary>
    private bool                _animationSync = false;
    /// <summary>
    /// Set when the peer reports its animations done; in network games switchTurn is held back
    /// until it is true.
    /// </summary>
    private bool                _distantAnimationSync = false;
    /// <summary>
    /// Next entry of RunTimeData.IADeck to receive a card played by the remote player.
    /// </summary>
    private int                 _currentDistantCardIndex = 0;

    private PhotonView          _photonView;
    /// <summary>
    /// Seconds since the last turn switch; going past _timeBeforeTimeOut sends the player back to
    /// the lobby.
    /// </summary>
    private float               _timerTimeOut = 0;
    private float               _timeBeforeTimeOut = 55;
    /// <summary>
    /// Counts up to 2 seconds after the scene starts, then InitNetwork announces readiness.
    /// </summary>
    private float               _timerNetworkDelay = 0;

    public SlotManager SlotsManager { get { return _slots; } }

    /// <summary>
    /// Casts the first player, which Start always adds as a RealPlayer.
    /// </summary>
    public RealPlayer RPlayer { get { return (RealPlayer)_players[0]; } }
    public static bool playerTurn { get { return _playerTurn; } }

    //------------------------------------------------
    // RPC network messages
    //------------------------------------------------

    [RPC]
    void Network_Ready(PhotonMessageInfo info)
    {
        Debug.LogWarning("Network_Ready");
        // Running Start again lets the common setup finish, since it was skipped while the peer
        // was not ready.
        _networkReady = true;
        Start();
    }

    /// <summary>
    /// Receives the starting side already inverted by the master, so true means the local player
    /// begins, and only then are the scroller and card dragging unlocked. The animation manager is
    /// created here if Start has not made it yet.
    /// </summary>
    [RPC]
    void Network_PlayRoll(bool playerTurn, PhotonMessageInfo info)
    {
        Debug.LogWarning("Network_PlayRoll : " + playerTurn);
        _playerTurn = playerTurn;
        if (!_playerTurn)
        {
            GameObject.Find("Cards").GetComponent<Scroller>().Lock(true);
            InGameDragableCard.Lock = true;
        }
        else
        {
            GameObject.Find("Cards").GetComponent<Scroller>().Lock(false);
            InGameDragableCard.Lock = false;
        }

        if (_animManager == null)
            _animManager = new AnimationManager();
        _animManager.PlayRoll(playerTurn);
    }

    /// <summary>
    /// The non-master side rebuilds the board from the resource value and the state string sent by
    /// InitSlotsForNetwork.
    /// </summary>
    [RPC]
    void Network_InitSlots(int resource, string slots, PhotonMessageInfo info)
    {
        _slots.initSlots(resource, slots);
    }

    /// <summary>
    /// The peer signals that its move animations are over, which lets this side's Update call
    /// switchTurn.
    /// </summary>
    [RPC]
    void Network_DistantAnimationSync(bool sync, PhotonMessageInfo info)
    {
        _distantAnimationSync = sync;
    }

    /// <summary>
    /// Replays the opponent's move. card is "cardIndex:lvl:x:y", so "3:12:1:2" places card data 3
    /// at level 12 on cell (1,2). A missing, unparsable or off-board value, an unknown card index
    /// or a full IADeck drops the whole message. data holds "x:y:win:cardIndex;" entries, where win
    /// is true unless the field is "0".
    /// </summary>
    [RPC]
    void Network_DistantPlayerPlayed(string card, string data, int multipleConflictIndex, PhotonMessageInfo info)
    {
        if (card == null || data == null)
            return;

        string[] cardInfo = card.Split(new char[] { ':' });
        int cardIndex, lvl, x, y;
        if (cardInfo.Length < 4
            || !int.TryParse(cardInfo[0], out cardIndex)
            || !int.TryParse(cardInfo[1], out lvl)
            || !int.TryParse(cardInfo[2], out x)
            || !int.TryParse(cardInfo[3], out y))
            return;

        if (!IsOnBoard(x, y))
            return;

        if (RunTimeData.IADeck == null || _currentDistantCardIndex < 0 || _currentDistantCardIndex >= RunTimeData.IADeck.Length)
            return;

        sCardData baseData;
        try
        {
            baseData = RunTimeData.CardData[cardIndex];
        }
        catch
        {
            return;
        }
        if (baseData == null)
            return;

        Dictionary<Vector2, KeyValuePair<bool, int>> conflicts = new Dictionary<Vector2,KeyValuePair<bool,int>>();
        // Empty entries, such as the one after a trailing ';', are skipped, and a repeated
        // position keeps its first outcome, but any malformed entry discards the entire move.
        if (data.Length > 0)
        {
            string[] conflictsData = data.Split(new char[] { ';' });
            foreach (string conflictData in conflictsData)
            {
                if (conflictData.Length == 0)
                    continue;
                string[] infos = conflictData.Split(new char[] { ':' });
                int posX, posY, cardIndexConflict;
                if (infos.Length < 4
                    || !int.TryParse(infos[0], out posX)
                    || !int.TryParse(infos[1], out posY)
                    || !int.TryParse(infos[3], out cardIndexConflict))
                    return;
                if (!IsOnBoard(posX, posY))
                    return;
                Vector2 position = new Vector2(posX, posY);
                bool win = infos[2] == "0" ? false : true;
                if (conflicts.ContainsKey(position))
                    continue;
                conflicts.Add(position, new KeyValuePair<bool, int>(win, cardIndexConflict));
            }
        }

        // The multiple-conflict direction, the card on board and the received outcomes are all
        // handed to ConflictManager before launchAttacks runs.
        ConflictManager.CardDirectionForMultipleConflict = multipleConflictIndex;

        Slot slot = _slots.getThisSlot(x, y);
        // The cell is marked as the opponent's before its card data is set.
        slot.PlayerOwn = false;

        sCardData sData = baseData.Clone();
        // The card gains its level above level_min: a level_min of 10 and a lvl of 12 add 2 to
        // attack and defense.
        int diff = lvl - sData.level_min;
        sData.attack += diff;
        sData.defense += diff;

        // Received cards are recorded in order into IADeck; once the index passes the array
        // length, the bounds check above ignores later messages.
        RunTimeData.IADeck[_currentDistantCardIndex] = sData;
        _currentDistantCardIndex++;

        _conflictManager.CardOnBoard = slot;

        slot.setData(sData); 

        _roundManager.putCardJ2();

        ConflictManager.NetworkConflicts = conflicts;
        ConflictManager.IsNetworkConflicts = true;
        
        _conflictManager.launchAttacks();

        // Clearing _animationSync makes the next Update send a fresh sync message before
        // switchTurn can run.
        _needSwitchTurn = true;

        _animationSync = false;
    }

    //------------------------------------------------
    // Network
    //------------------------------------------------

    private static bool IsOnBoard(int x, int y)
    {
        // x is checked against ROWS and y against COLUMNS, the same order getThisSlot(x, y) is
        // called with.
        return x >= 0 && x < SlotManager.ROWS && y >= 0 && y < SlotManager.COLUMNS;
    }

    /// <summary>
    /// Runs on the master only. It generates the board locally, then sends the resource value and a
    /// state number for each of 16 cells so the peer can rebuild the same layout.
    /// </summary>
    void InitSlotsForNetwork()
    {
        _slots.initSlots();
        string slotStates = string.Empty;
        for (int i = 0; i < 16; i++)
        {
            int x = i / SlotManager.ROWS;
            int y = i % SlotManager.COLUMNS;
            slotStates += ((int)_slots.Slots[x, y].State).ToString();
        }
        _photonView.RPC("Network_InitSlots", PhotonTargets.Others, _slots.iRessources, slotStates);
    }

    /// <summary>
    /// Runs once, 2 seconds into a network game. It tells the peer this side is ready and gives
    /// IADeck five empty entries for the opponent's cards.
    /// </summary>
    void InitNetwork()
    {
        Debug.LogWarning("initNetwork");
        _network = GameObject.FindGameObjectWithTag("Network").GetComponent<PhotonConnection>();
        _photonView.RPC("Network_Ready", PhotonTargets.Others);
        RunTimeData.IADeck = new sCardData[5];
    }

    /// <summary>
    /// Encodes the last local move in the format that Network_DistantPlayerPlayed parses. Positions
    /// are rounded by adding 0.5 before truncation, so 1.9999 becomes 2.
    /// </summary>
    void SendAttacks()
    {
        string cardInfo = string.Empty;
        cardInfo += ConflictManager.LastCard.Key;           // card index
        cardInfo += ":";
        cardInfo += ConflictManager.LastCard.Value;         // lvl
        cardInfo += ":";
        cardInfo += (int)(ConflictManager.LastCardPosition.x + 0.5f);            // x
        cardInfo += ":";
        cardInfo += (int)(ConflictManager.LastCardPosition.y + 0.5f);            // y

        // serialize conflicts
        string conflictData = string.Empty;
        foreach (KeyValuePair<Vector2, KeyValuePair<bool, int>> conflict in ConflictManager.LastConflicts)
        {
            conflictData += (int)(conflict.Key.x + 0.5f);
            conflictData += ":";
            conflictData += (int)(conflict.Key.y + 0.5f);
            conflictData += ":";
            conflictData += conflict.Value.Key ? "1" : "0";
            conflictData += ":";
            conflictData += conflict.Value.Value;
            conflictData += ";";
        }

        _photonView.RPC("Network_DistantPlayerPlayed", PhotonTargets.Others, cardInfo, conflictData, ConflictManager.CardDirectionForMultipleConflict);
        // The multiple-conflict direction is reset after sending, so the next move starts without
        // one.
        ConflictManager.CardDirectionForMultipleConflict = -1;
        _needSwitchTurn = true;
    }

    //------------------------------------------------
    // INIT
    //------------------------------------------------
    override protected void Start()
    {
        #region Common
        // Offline, the common setup runs on the first call; in a network game it runs only on the
        // call made from Network_Ready, because the first call returns early below.
        RunTimeData.InPopup = false;
        if (_slots == null)       
            _slots = new SlotManager(_cacheMisere);
        if (!RunTimeData.NetworkGame || (RunTimeData.NetworkGame && _networkReady))
        {
            // A RoundManager saved by switchTurn before the scene reload is reused so the scores
            // carry across rounds; only a new one gets init.
            _roundManager = RunTimeData.RoundManagerExist ? RunTimeData.RoundManagerSave : new RoundManager ();

            if (_roundManager.NbRoundDone > 1)
                AdManager.Instance.FetchInterstitial();

            if (!RunTimeData.RoundManagerExist)
                _roundManager.init();
            else
                _roundManager.initGameObject();

            launchRoundParticle(_roundManager.NbRoundDone);
            _roundManager.commitNewScore();

            if (_animManager == null)
                _animManager = new AnimationManager();
            
            _conflictManager = new ConflictManager();

            _players = new List<IPlayer>();
            _players.Add(new RealPlayer());
            // Offline games add the AI as player 1, while network games keep only the local
            // player.
            if (!RunTimeData.NetworkGame)
                _players.Add(new IAPlayer());

            _time = new TimeManager();
        }
        #endregion


        #region network or dial
        if (RunTimeData.NetworkGame)
        {
            if (GameObject.Find("DialBox") != null)
                GameObject.Find("DialBox").SetActive(false);

            // switchTurn pauses the message queue while the scene reloads between rounds, and it
            // is resumed here.
            PhotonNetwork.isMessageQueueRunning = true;
            if (!_networkReady)
            {
                _photonView = PhotonView.Get(this);
                return;
            }
        }
        #endregion


        #region Slots
        // The tutorial uses a fixed layout. In network games only the master builds the board, and
        // the other side waits for Network_InitSlots. Missions whose current phase sets
        // boardPredef use a predefined board.
        if (RunTimeData.InTuto)
            _slots.initSlotForTuto();
        else if (RunTimeData.NetworkGame)
        {
            if (RunTimeData.IsMaster)
                InitSlotsForNetwork();
        }
        else
        {
            if (RunTimeData.InMission && RunTimeData.NumMission != -1 && RunTimeData.MissionAction[RunTimeData.NumMission].phases[RunTimeData.NumPhase].boardPredef)
                _slots.initBoardPredef();
            else
                _slots.initSlots();
        }
        #endregion


        #region Player turn            
        if (RunTimeData.InTuto)
        {
            // The tutorial always lets the opponent start, with the card scroller locked.
            _playerTurn = false;
            GameObject.Find("Cards").GetComponent<Scroller>().Lock(true);
        }
        else if (RunTimeData.NetworkGame)
        {
            if (RunTimeData.IsMaster)
            {
                // A draw of 0 gives the first turn to the opponent and locks the scroller and
                // dragging; a draw of 1 gives it to the local player.
                int player = Random.Range(0, 2) == 0 ? 0 : 1;
                _playerTurn = player != 0;
                if (player == 0)
                {
                    GameObject.Find("Cards").GetComponent<Scroller>().Lock(true);
                    InGameDragableCard.Lock = true;
                }
                else
                {
                    GameObject.Find("Cards").GetComponent<Scroller>().Lock(false);
                    InGameDragableCard.Lock = false;
                }
                _animManager.PlayRoll(_playerTurn);
                // The peer receives the inverse flag because its local player is this side's
                // opponent; the non-master side sets its turn only from that message.
                _photonView.RPC("Network_PlayRoll", PhotonTargets.Others, !_playerTurn);
            }
        }
        else
        {
            int player = Random.Range(0, 2) == 0 ? 0 : 1;
            _playerTurn = player != 0;
            if (player == 0)
            {
                GameObject.Find("Cards").GetComponent<Scroller>().Lock(true);
                InGameDragableCard.Lock = true;
            }
            else
            {
                GameObject.Find("Cards").GetComponent<Scroller>().Lock(false);
                InGameDragableCard.Lock = false;
            }
            _animManager.PlayRoll(_playerTurn);
        }
        #endregion

        // timeBar
        _time.init();
    }

    protected override void Update()
    {
        // This runs before the ready check, so the delayed InitNetwork call and the inactivity
        // timeout work even while the peer is not ready.
        if (RunTimeData.NetworkGame)
        {
            if (_timerNetworkDelay < 2)
            {
                _timerNetworkDelay += Time.deltaTime;

                if (_timerNetworkDelay >= 2)
                {
                    InitNetwork();
                    return;
                }
            }

            // Only switchTurn resets the timeout, so 55 seconds without a turn switch returns to
            // the lobby with an error message.
            _timerTimeOut += Time.deltaTime;
            if (_timerTimeOut > _timeBeforeTimeOut)
            {
                PhotonConnection.LastError = "Sorry, your opponent\ndoes not respond";
                RunTimeData.LoadLevel("MultiplayerLobby");
            }
        }

        if (!_networkReady && RunTimeData.NetworkGame)
                return;

        // Maps the turn flag to a player index: the local turn is 0 and the opponent's turn is 1.
        int nPlayer = _playerTurn ? (int) ePlayer.LOCAL : (int) ePlayer.ENNEMY;

        #region Audio
        if (!_soundInit)
        {
            _soundInit = true;
            // Music starts only on the match's first round, with one of two tracks picked at
            // random.
            if (RoundManager.Instance.NbRoundTotalDone == 0)
                SoundManager.Instance.playMusic("inGameMusic" + (Random.Range(0, 2) == 0 ? string.Empty : "2"));
        }
        #endregion

        // Turn logic runs only on frames where the animation manager's Update returns false.
        if (!_animManager.Update())
        {
            if (_needSwitchTurn)
            {
                if (RunTimeData.NetworkGame)
                {
                    // The sync message is sent once per move, and switchTurn waits until the peer
                    // has sent its own.
                    if (!_animationSync)
                    {
                        _photonView.RPC("Network_DistantAnimationSync", PhotonTargets.Others, true);
                        _animationSync = true;
                    }

                    if (!_distantAnimationSync)
                        return;
                }

                switchTurn();
            }
            else
            {
                // When the turn time runs out, the local player's card is placed automatically.
                // Offline the switch is forced here, while in network games SendAttacks inside
                // autoPlay sets the flag.
                if (_time.turnOver())
                {
                    if (_playerTurn)
                        autoPlay();
                    if (!RunTimeData.NetworkGame)
                        _needSwitchTurn = true;
                }
                // Exceptions from a player's turn are swallowed, and the turn logic simply runs
                // again on the next frame.
                try
                {
                doTurn(nPlayer);
                }
                catch
                {
                }
            }
        }
    }

    void doTurn(int nPlayer)
    {
        // In network games the opponent's moves arrive through Network_DistantPlayerPlayed, so
        // nothing is done on its turn.
        if (nPlayer == (int) ePlayer.ENNEMY && RunTimeData.NetworkGame)
            return;

        if (SkipParty)
        {
            RunTimeData.PlayerWin = true;
            RunTimeData.LoadLevel("EndGame");
        }

        if (!_chooseConflict)
        {
            // Play returns true once a card has been placed; until then this branch runs again
            // each frame.
            if (_players[nPlayer].Play()) // attacker
            {
                InGameDragableCard.Lock = true;
                if (nPlayer == (int) ePlayer.LOCAL && !RunTimeData.InTuto)
                    GameObject.Find("Cards").GetComponent<Scroller>().Lock(true);

                // In the tutorial, the opponent's placement ends its turn without launching
                // attacks.
                if (RunTimeData.InTuto && !_playerTurn)
                {
                    _needSwitchTurn = true;
                    return;
                }

                // With nothing to choose, attacks launch at once; otherwise the same player is
                // asked to pick a conflict on the following frames.
                if (!(_conflictManager.needToResolve()))
                {
                    _conflictManager.launchAttacks();
                    if (RunTimeData.NetworkGame)
                        SendAttacks();
                    _needSwitchTurn = true;
                }
                else
                {
                    _chooseConflict = true;
                    _time.played();
                }
            }
        }
        else
        {
            // ChooseConflict returns true once a target has been picked; attacks then launch and
            // the move is sent to the peer.
            if (_players[nPlayer].ChooseConflict()) // attacked
            {
                _chooseConflict = false;
                _conflictManager.launchAttacks();
                if (RunTimeData.NetworkGame)
                    SendAttacks();
                _needSwitchTurn = true;
            }
        }
    }

    //------------------------------------------------
    // Switch turn
    //------------------------------------------------
    void switchTurn()
    {
        // The inactivity timeout is cleared at every switch.
        if (RunTimeData.NetworkGame)
            _timerTimeOut = 0;

        _time.played();
        SlotManager.Instance.CardDragOnThisTurn = false;

        _playerTurn = !_playerTurn;
        
        // Outside the tutorial, the scroller is unlocked only for the local player's turn.
        if (!RunTimeData.InTuto)
            GameObject.Find("Cards").GetComponent<Scroller>().Lock(_playerTurn ? false : true);

        // While the round is over, Update keeps calling this each frame because _needSwitchTurn is
        // not cleared. The first call plays the result effect, later calls add frame time, and
        // after more than 2 seconds the round is closed.
        if (_roundManager.isRoundEnd())
        {
            if (_timeToEndGame > 2)
            {
                _roundManager.roundFinished();
                if (!_roundManager.isGameEnd())
                {
                    // The RoundManager is kept in RunTimeData so the reloaded scene's Start
                    // resumes with it, and the Photon queue is paused for the reload.
                    RunTimeData.RoundManagerSave = _roundManager;
                    RunTimeData.RoundManagerExist = true;
                    if (RunTimeData.NetworkGame)
                        PhotonNetwork.isMessageQueueRunning = false;
                    RunTimeData.LoadLevel("Game");
                }
                else
                {
                    RunTimeData.RoundManagerExist = false;
                    RunTimeData.PlayerWin = _roundManager.playerWin();
                    RunTimeData.StartMission = false;

                    // A mission counts as completed on a win, or at mission 12 phase 2 whatever
                    // the result.
                    if (RunTimeData.InMission && (RunTimeData.PlayerWin || (RunTimeData.NumMission == 12 && RunTimeData.NumPhase == 2)))
                    {
                        RunTimeData.InMission = false;
                        RunTimeData.CurrentBoardResource = -1;
                        // NumMission -1 marks the daily challenge, which advances DailyPhase and
                        // goes back to the missions scene through EndGame.
                        if (RunTimeData.NumMission == -1) // is daily
                        {
                            RunTimeData.DailyPhase++;
                            SaveManager.saveDaily();
                            RunTimeData.NextScene = "Missions_2";
                            RunTimeData.LoadLevel("EndGame");
                        }
                        else
                        {
                            RunTimeData.IncrementMission();
                            RunTimeData.LoadLevel("MissionDial");
                        }
                        return;
                    }
                    else if (RunTimeData.InMission) // mission defaite
                    {
                        RunTimeData.InMission = false;
                        RunTimeData.InTuto = false;
                        RunTimeData.NextScene = "Missions_2";
                    }
                    else if (RunTimeData.NetworkGame || RunTimeData.FakeIA)
                    {
                        // Network and FakeIA games add 8 to MultiGame for a win and 5 for a loss.
                        RunTimeData.MultiGame += RunTimeData.PlayerWin ? 8 : 5;
                        SaveManager.saveMultiGame();
                    }
                    else if (RunTimeData.PlayerWin && RunTimeData.BattleParam != null && RunTimeData.OppUnlocked == returnOppLvlDeck())
                    {
                        // A battle win unlocks the next opponent only when the beaten deck level
                        // maps to the highest opponent already unlocked.
                        RunTimeData.OppUnlocked++;
                        SaveManager.saveOppUnlocked();
                        AchievementManager.battleFinished();
                    }

                    RunTimeData.CurrentBoardResource = -1;
                    RunTimeData.LoadLevel("EndGame");
                }
            }
            else
            {
                if (!_animEndingDone)
                {
                    _animEndingDone = true;
                    string soundID;
                    // A ValueScoreJ1 above 5 plays Win, below 5 plays Loose, and exactly 5 plays
                    // Draw.
                    if (RoundManager.Instance.ValueScoreJ1 > 5)
                        soundID = "Win";
                    else if (RoundManager.Instance.ValueScoreJ1 < 5)
                        soundID = "Loose";
                    else
                        soundID = "Draw";
                    ParticuleManager.Instance.createEffect(soundID, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -9.5f));
                    SoundManager.Instance.playSFX(soundID);
                }
                else
                    _timeToEndGame += Time.deltaTime;
            }
        }
        else
        {
            // Resets the move and sync flags and the turn timer for the next player; only the
            // local player's turn unlocks dragging and shows the YourTurn effect.
            _needSwitchTurn = false;
            _distantAnimationSync = false;
            _animationSync = false;
            _time.init();
            if (_playerTurn)
            {
                InGameDragableCard.Lock = false;
                ParticuleManager.Instance.createEffect("YourTurn", new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -9.5f));
                SoundManager.Instance.playSFX("YourTurn");
            }
        }
    }

    /// <summary>
    /// Maps the battle deck level to an opponent index, so 33 gives 6; any level not listed gives
    /// 0.
    /// </summary>
    int returnOppLvlDeck()
    {
        switch (RunTimeData.BattleParam.lvlDeck)
        {
            case 5:
                return 0;
            case 10:
                return 1;
            case 15:
                return 2;
            case 20:
                return 3;
            case 25:
                return 4;
            case 30:
                return 5;
            case 33:
                return 6;
            case 36:
                return 7;
            case 39:
                return 8;
            case 41:
                return 9;
            case 43:
                return 10;
            case 45:
                return 11;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Called when the local turn timer expires. A pending conflict choice is settled first, and
    /// nothing happens if a card was already dragged this turn. Otherwise the scroller's next free
    /// card goes on the first free or bonus cell, scanning rows then columns.
    /// </summary>
    void autoPlay()
    {
        Scroller scroller = GameObject.Find("Cards").GetComponent<Scroller>();
        GameObject go = scroller.getNextFreeCard();

        if (_chooseConflict)
        {
            EndingChooseConflict();
            return;
        }

        if (SlotManager.Instance.CardDragOnThisTurn)
                return;

        for (int j = 0; j < SlotManager.ROWS; j++)
        {
            for (int i = 0; i < SlotManager.COLUMNS; i++)
            {
                Slot slot = _slots.getThisSlot(j, i);

                if (slot.State == Slot.eStatus.FREE || slot.State == Slot.eStatus.BONUS_ATT
                    || slot.State == Slot.eStatus.BONUS_DEF)
                {
                    InGameDragableCard.Lock = true;
                    // The card is placed, removed from the scroller and counted for player 1
                    // before its attacks launch.
                    slot.setData(go.GetComponent<InGameDragableCard>().Data);
                    go.GetComponent<InGameDragableCard>().autoPlay();
                    go.SetActive(false);
                    _roundManager.putCardJ1();
                    Scroller s = GameObject.Find("Cards").GetComponent<Scroller>();
                    s.repositionScroller();
                    s.razAllEffect();
                    _conflictManager.CardOnBoard = slot;
                    _conflictManager.launchAttacks();
                    if (RunTimeData.NetworkGame)
                        SendAttacks();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Settles a pending conflict with the first clickable slot, in row-then-column order.
    /// </summary>
    void EndingChooseConflict()
    {
        _chooseConflict = false;
        for (int j = 0; j < SlotManager.ROWS; j++)
        {
            for (int i = 0; i < SlotManager.COLUMNS; i++)
            {
                Slot slot = SlotManager.Instance.getThisSlot(j, i);
                if (slot._clicable)
                {
                    SlotManager.Instance.disableConflictImg();
                    ConflictManager.Instance.CardChooseForConflict = slot;
                    ConflictManager.Instance.launchAttacks();
                    if (RunTimeData.NetworkGame)
                        SendAttacks();
                    return;
                }
            }
        }
    }

    //------------------------------------------------
    // Particule
    void launchRoundParticle(int nbRoundDone)
    {
        // NbRoundDone counts finished rounds, so the first round shows Round1.
        nbRoundDone++;
        string soundID = "Round" + nbRoundDone.ToString();
        ParticuleManager.Instance.createEffect(soundID, new Vector3(Screen.width * 0.5f, Screen.height * 0.6f, -9.5f));
        SoundManager.Instance.playSFX(soundID);
    }

    /// <summary>
    /// Leaves the network session, returns to the lobby and clears the stored board resource.
    /// </summary>
    public void PlayerDisconnected()
    {
        _network.Disconnect();
        RunTimeData.LoadLevel("MultiplayerLobby");
        RunTimeData.CurrentBoardResource = -1;
    }
}
