/*
 * Implements an attacking AI opponent. Play waits out a delay and builds the deck on its first
 * turn. It then lists each placement where an unplayed card can attack a neighbouring player card
 * with at least 50, then 40, percent chance to win. It plays one of them through
 * placeCardAtBestPlace, or falls back to cantAttack on the most covered free cell. The deck comes
 * from mission data, a daily level or the battle level, and is saved so later rounds restore it.
 * ChooseConflict aims using the _tabPossib and _bestPossibility that Play leaves behind.
 */
using UnityEngine;

public class Offensive : Attitude
{
    /// <summary>
    /// Highest win percent found in the current search, or -1 when no attack was found or
    /// cantAttack played.
    /// </summary>
    private int _bestPossibility;
    /// <summary>
    /// Seconds waited this turn; Play acts once this reaches _stackMax.
    /// </summary>
    private float _stackTime = 0;
    private float _stackMax = 3;
    /// <summary>
    /// Flips on each placement in the easier modes, so every other turn plays without attacking.
    /// </summary>
    private bool _random = false;
    bool _fakeIA = false;

    public Offensive()
    {
        GameObject.Find("DialBox").SetActive(false);
        _fakeIA = RunTimeData.FakeIA;
    }


    public override bool Play()
    {
        // Play is polled each frame and returns false until the delay has passed.
        if (_stackTime < _stackMax)
        {
            _stackTime += Time.deltaTime;
            return false;
        }

        // With FakeIA, the next delay is a whole number of seconds from 2 to 9.
        if (_fakeIA)
            _stackMax = Random.Range(2, 10);

        _stackTime = 0;
        base.Play();
        _bestPossibility = -1;
        // A second search at 40 percent runs only when no attack reached 50.
        getAllPossibilityFor(50);
        if (_bestPossibility == -1)
            getAllPossibilityFor(40);
        SoundManager.Instance.playSFX("CartePosee");
        if (_bestPossibility == -1)
            cantAttack();
        else
            placeCardAtBestPlace();
        SlotManager.Instance.disableConflictImg();
        // Once the delay has passed a card is always placed, so the turn ends with true.
        return true;
    }

    public override void createDeck()
    {
        if (RunTimeData.InMission)
        {
            // NumMission -1 stands for the daily challenge.
            if (RunTimeData.NumMission == -1)
                createDeckForDaily();
            else
                createDeckForMission();
        }
        else
            createDeckForBattle();
    }
    
    /// <summary>
    /// Targets the neighbour of the possibility played. If none was played, it uses the cell below,
    /// or above when the card is on row y = 0.
    /// </summary>
    public override void ChooseConflict()
    {
        SlotManager.Instance.disableConflictImg();

        foreach (sPossibility possibility in _tabPossib)
        {
            if (possibility.percent == _bestPossibility)
            {
                int x = (int)(possibility.slot.Position.x + ConflictManager.Instance.TabCoord[possibility.direction].x);
                int y = (int)(possibility.slot.Position.y + ConflictManager.Instance.TabCoord[possibility.direction].y);
                ConflictManager.Instance.CardChooseForConflict = SlotManager.Instance.getThisSlot(x, y);
                return;
            }
        }

        Slot card = ConflictManager.Instance.CardOnBoard;
        if (card.Position.y == 0)
          ConflictManager.Instance.CardChooseForConflict = SlotManager.Instance.getThisSlot((int)(card.Position.x + 0.1), (int)(card.Position.y + 1 + 0.1));
        else
          ConflictManager.Instance.CardChooseForConflict = SlotManager.Instance.getThisSlot((int)(card.Position.x + 0.1), (int)(card.Position.y - 1 + 0.1));
    }

    /// <summary>
    /// Uses the five card indices of the mission phase whose id equals NumPhase; if no phase
    /// matches, the deck is left unchanged.
    /// </summary>
    void createDeckForMission()
    {
        sMissionAction action = RunTimeData.MissionAction[RunTimeData.NumMission];
        foreach (sMissionDetails details in action.phases)
        {
            if (details.id == RunTimeData.NumPhase)
            {
                for (int i = 0; i < 5; i++)
                    _deck[i] = RunTimeData.CardData[details.IAdeck[i]];
                saveDeck();
                return;
            }
        }
    }

    /// <summary>
    /// Derives a battle level from the player's unrandomized average: phase 0 lowers it by 5, phase
    /// 2 raises it by 2, and the result is clamped to 5..45. An average of 20 in phase 0 gives 15.
    /// The level is stored in BattleParam, and the deck is then built as for a battle.
    /// </summary>
    void createDeckForDaily()
    {
        int lvlDeck = getPlayerDeckLvl(false);
        switch (RunTimeData.NumPhase)
        {
            case 0:
                lvlDeck -= 5;
                break;
            case 2:
                lvlDeck += 2;
                break;
        }

        if (RunTimeData.BattleParam == null)
            RunTimeData.BattleParam = new sBattleParam();
        RunTimeData.BattleParam.board = -1;
        RunTimeData.BattleParam.difficulty = 0;
        RunTimeData.BattleParam.gameMod = 0;
        if (lvlDeck < 5)
            lvlDeck = 5;
        else if (lvlDeck > 45)
            lvlDeck = 45;
        RunTimeData.BattleParam.lvlDeck = lvlDeck;
        createDeckForBattle();
    }

    void createDeckForBattle()
    {
        int lvlDeck;
        if (RunTimeData.BattleParam != null)
            lvlDeck = RunTimeData.BattleParam.lvlDeck;
        else
            lvlDeck = getPlayerDeckLvl();

        // In later rounds of a match, the deck saved in the first round is restored instead of
        // being rebuilt.
        if (RoundManager.Instance.NbRoundTotalDone > 0)
        {
            restaureDeckFromPreviousRound();
            return;
        }

        if (lvlDeck < 5)
            lvlDeck = 5;

        for (int i = 0; i < 5; i++)
        {
            // With FakeIA, each card's level varies by -3 to 3 around the deck level and never
            // goes below 5.
            int tmplvlDeck = lvlDeck + (RunTimeData.FakeIA ? Random.Range(-3, 4) : 0);
            if (tmplvlDeck < 5)
                tmplvlDeck = 5;
            sCardData data = RunTimeData.CardData[CardManager.Instance.getRandomCardForThisLevel(tmplvlDeck)];
            // The minimum of 7 applies after the first draw, so it affects only re-draws for
            // duplicates and the stat bonus.
            if (RunTimeData.FakeIA && tmplvlDeck < 7)
                tmplvlDeck = 7;
            // Cards are drawn again until the id is not among those already in the deck.
            while (i > 0 && ThisIdIsInDeck(data.id, i))
                data = RunTimeData.CardData[CardManager.Instance.getRandomCardForThisLevel(tmplvlDeck)];
            // A card above its minimum level gains the difference on attack and defense, so level
            // 12 with level_min 9 gives +3 to a clone. Otherwise the card data is used as it is.
            int lvl = tmplvlDeck - data.level_min;
            if (lvl > 0)
            {
                _deck[i] = data.Clone();
                _deck[i].attack += lvl;
                _deck[i].defense += lvl;
            }
            else
                _deck[i] = data;
        }
        saveDeck();
    }

    
    //-------------------------------------------------
    // IA test
    //-------------------------------------------------

    void getAllPossibilityFor(int percent)
    {
        // Rebuilds the possibility list by pairing each unplayed card with each cell holding a
        // player-owned card, using the given minimum win percent.
        _tabPossib.Clear();
        for (int idCard = 0; idCard < 5; idCard++)
        {
            if (_playedCards[idCard])
                continue;
            for (int j = 0; j < SlotManager.ROWS; j++)
            {
                for (int i = 0; i < SlotManager.COLUMNS; i++)
                {
                    Slot slot = SlotManager.Instance.getThisSlot(j, i);

                    if (slot.PlayerOwn && slot.State == Slot.eStatus.CARD)
                        checkForPossibility(slot, percent, idCard);
                }
            }
        }
    }

    void checkForPossibility(Slot slotToTest, int percent, int cardIndex)
    {
        // Tries the 8 neighbours of the player's card. An on-board free or bonus cell is kept when
        // the candidate card attacks in the direction index TabCorresp gives for that neighbour.
        for (int i = 0; i < 8; i++)
        {
            int x = (int)(slotToTest.Position.x + ConflictManager.Instance.TabCoord[i].x);
            int y = (int)(slotToTest.Position.y + ConflictManager.Instance.TabCoord[i].y);

            if (x < SlotManager.ROWS && x > -1
                && y < SlotManager.COLUMNS && y > -1)
            {
                if (_deck[cardIndex].directions[ConflictManager.Instance.TabCorresp[i]].attack || _deck[cardIndex].directions[ConflictManager.Instance.TabCorresp[i]].attackPlus)
                {
                    Slot emptySlot = SlotManager.Instance.getThisSlot(x, y);
                    if (emptySlot.State == Slot.eStatus.FREE || emptySlot.State == Slot.eStatus.BONUS_ATT
                        || emptySlot.State == Slot.eStatus.BONUS_DEF)
                        registerPossibility(slotToTest, emptySlot, percent, i, cardIndex);
                }
            }
        }
    }

    void registerPossibility(Slot baseCard, Slot emptySlot, int percent, int iDirection, int cardIndex)
    {
        int defense = baseCard.Card.defense;
        int halfDefense = baseCard.Card.defense / 2;

        // A defense bonus adds half the defense rounded up, so a defense of 7 becomes 7 + 3 + 1 =
        // 11.
        if (baseCard.BonusDef)
        {
            defense += halfDefense;
            if (halfDefense * 2 != baseCard.Card.defense)
                defense++;
        }

        // If the player's card has no attack in that direction, the move is stored as a sure 100
        // percent; otherwise the percent from getPourcentOfWin must meet the threshold.
        if (checkAutoWin(baseCard, iDirection))
            addNewPossibility(emptySlot, 100, ConflictManager.Instance.TabCorresp[iDirection], cardIndex);
        else
        {
            int pourcent = ConflictManager.getPourcentOfWin(_deck[cardIndex].attack, defense);
            if (pourcent >= percent)
                addNewPossibility(emptySlot, pourcent, ConflictManager.Instance.TabCorresp[iDirection], cardIndex);
        }
    }

    void placeCardAtBestPlace()
    {
        var achi = AchievementManager.getThisCategory(sAchievementCategory.eCategory.BATTLES);

        // Outside FakeIA, missions below 7 and battles played before achievement 6 has resolved
        // value -2 alternate turns, and every second one goes to cantAttack.
        if (!RunTimeData.FakeIA)
        { 
            if ((RunTimeData.InMission && RunTimeData.NumMission < 7) 
             || (!RunTimeData.InMission && achi.achievementList[6].resolved != -2))
            { 
                if (_random)
                {
                    cantAttack();
                    _random = !_random;
                    return;
                }
                _random = !_random;
            }
        }

        // For FakeIA, for missions where the best is a sure win and a card was already played, and
        // for battles with difficulty or game mode 1, the first possibility above 75 and below 100
        // percent is taken instead of the best.
        if (_fakeIA 
            || (RunTimeData.InMission && achi.achievementList[6].resolved == -2 && _bestPossibility == 100 && !firstCardToPlay()) 
            || (!RunTimeData.InMission && RunTimeData.BattleParam != null && (RunTimeData.BattleParam.difficulty == 1 || RunTimeData.BattleParam.gameMod == 1)))
        {
            foreach (sPossibility possibility in _tabPossib)
            {
                if (possibility.percent > 75 && possibility.percent < 100)
                {
                    putCardForThisPossibility(possibility);
                    return;
                }
            }
        }
        // Otherwise the first possibility that matches the best percent is played.
        foreach (sPossibility possibility in _tabPossib)
        {
            if (possibility.percent == _bestPossibility)
            {
                putCardForThisPossibility(possibility);
                return;
            }
        }
    }

    void putCardForThisPossibility(sPossibility possibility)
    {
        // ChooseConflict aims at the first possibility of this percent, which is the one played.
        _bestPossibility = possibility.percent;
        // The cell becomes the opponent's card and the deck entry is marked played before
        // ConflictManager and RoundManager are told about it.
        possibility.slot.PlayerOwn = false;
        possibility.slot.setData(_deck[possibility.cardIndex]);
        _playedCards[possibility.cardIndex] = true;
        ConflictManager.Instance.CardOnBoard = possibility.slot;
        RoundManager.Instance.putCardJ2();
    }

    bool firstCardToPlay()
    {
        // True while none of the five cards is marked played.
        for (int i = 0; i < 5; i++)
        {
            if (_playedCards[i])
                return false;
        }
        return true;
    }

    void addNewPossibility(Slot slotToAdd, int percent, int direction, int cardIndex)
    {
        sPossibility newPossibility;
        newPossibility = new sPossibility();
        newPossibility.slot = slotToAdd;
        newPossibility.percent = percent;
        newPossibility.direction = direction;
        newPossibility.cardIndex = cardIndex;
        // _bestPossibility keeps the highest percent added, and the list keeps insertion order,
        // which decides ties in later scans.
        if (percent > _bestPossibility)
            _bestPossibility = percent;
        _tabPossib.Add(newPossibility);
    }

    /// <summary>
    /// Scores each free or bonus cell by how many of the 8 directions are attacking for the card,
    /// off the board, blocked, or DESTRU_BLOCK where the card does not attack. The first such cell
    /// is taken unscored with a count of 0, and a later cell replaces it only with a strictly
    /// higher count; returns null when no cell is free.
    /// </summary>
    Slot GetMostCoveredSlot(int cardIndex)
    {
        Slot retval = null;
        int countCovered = 0;

        for (int j = 0; j < SlotManager.ROWS; j++)
        {
            for (int i = 0; i < SlotManager.COLUMNS; i++)
            {
                Slot slot = SlotManager.Instance.getThisSlot(j, i);

                if (slot.State == Slot.eStatus.FREE || slot.State == Slot.eStatus.BONUS_ATT
                    || slot.State == Slot.eStatus.BONUS_DEF)
                {
                    if (retval == null)
                        retval = slot;
                    else
                    {
                        int covered = 0;
                        for (int iDirection = 0; iDirection < 8; iDirection++)
                        {
                            if (_deck[cardIndex].directions[iDirection].attack || _deck[cardIndex].directions[iDirection].attackPlus)
                                covered++;
                            else
                            {
                                Vector2 offset = ConflictManager.Instance.TabCoord[iDirection];
                                int x = (int)(slot.Position.x + offset.x);
                                int y = (int)(slot.Position.y + offset.y);
                                
                                if (x > (SlotManager.ROWS - 1) || x < 0
                                    || y > (SlotManager.COLUMNS - 1) || y < 0)
                                    covered++;
                                else
                                {
                                    Slot neighbour = SlotManager.Instance.getThisSlot(x, y);
                                    if (neighbour.State == Slot.eStatus.BLOCK
                                        || (!_deck[cardIndex].directions[iDirection].attack && !_deck[cardIndex].directions[iDirection].attackPlus && neighbour.State == Slot.eStatus.DESTRU_BLOCK))
                                        covered++;
                                }
                            }
                        }
                        if (covered > countCovered)
                        {
                            retval = slot;
                            countCovered = covered;
                        }
                    }
                }
            }
        }
        return retval;
    }
    
    void cantAttack()
    {
        // No possibility is played, so ChooseConflict takes its fallback.
        _bestPossibility = -1;
        Slot mostCoveredSlot = null;
        // A random unplayed card goes on the cell that GetMostCoveredSlot picks for that card.
        int firstIndex = GetRandomCardIndex();
        mostCoveredSlot = GetMostCoveredSlot(firstIndex);

        _playedCards[firstIndex] = true;
        mostCoveredSlot.PlayerOwn = false;
        mostCoveredSlot.setData(_deck[firstIndex]);

        ConflictManager.Instance.CardOnBoard = mostCoveredSlot;
        RoundManager.Instance.putCardJ2();

    }
}
