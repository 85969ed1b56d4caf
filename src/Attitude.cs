/*
 * Base for AI play attitudes: it holds the five-card AI deck, a played flag for each card and a
 * list of candidate moves that subclasses fill. Play builds the deck through the overridable
 * createDeck when the deck's last entry is null. saveDeck and restaureDeckFromPreviousRound copy
 * the deck to and from RunTimeData.IADeck so it carries across rounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attitude : IAttitude
{
    protected struct sPossibility
    {
        public int percent;
        public Slot slot;
        public int direction;
        public int cardIndex;
    }

    protected List<sPossibility> _tabPossib;
    protected sCardData[]        _deck;
    protected bool[]             _playedCards;

    public Attitude()
    {
        _playedCards = new bool[5];
        for (int i = 0; i < 5; i++)
            _playedCards[i] = false;
        _tabPossib = new List<sPossibility>();
        _deck = new sCardData[5];
        // The stored AI deck is cleared only on the match's first round, so later rounds can
        // restore it.
        if (RoundManager.Instance.NbRoundTotalDone == 0)
            RunTimeData.IADeck = new sCardData[5];
    }

    protected bool ThisIdIsInDeck(int id, int iMax)
    {
        for (int i = 0; i < iMax; i++)
        {
            if (_deck[i].id == id)
                return true;
        }
        return false;
    }

    protected int getPlayerDeckLvl(bool rand = true)
    {
        int moy = 0;
        foreach (sCardData deckCard in RunTimeData.PlayerDeck)
        {
            sPlayerCard card = RunTimeData.GetPlayerCardFromCardData(deckCard);
            moy += card.Level;
        }
        // Averages the player deck's card levels over five and, by default, adds a Unity integer
        // offset from -7 to 6, so a level total of 50 gives 10 and a result from 3 to 16.
        return moy / 5 + (rand ? Random.Range(-7, 7) : 0);
    }

    protected void restaureDeckFromPreviousRound()
    {
        for (int i = 0; i < 5; i++)
            _deck[i] = RunTimeData.IADeck[i];
    }

    protected void saveDeck()
    {
        for (int i = 0; i < 5; i++)
            RunTimeData.IADeck[i] = _deck[i];
    }

    protected int GetRandomCardIndex()
    {
        int index = -1;
        // Draws until an unplayed index turns up, so it must only be called while a card is left.
        do
        {
            int candidate = Random.Range(0, 5);
            if (!_playedCards[candidate])
                index = candidate;
        }
        while (index == -1);
        return index;
    }

    protected bool checkAutoWin(Slot baseCard, int iDirection)
    {
        if (!baseCard.Card.directions[iDirection].attack && !baseCard.Card.directions[iDirection].attackPlus)
            return true;
        return false;
    }

    /// <summary>
    /// Counts the cards not yet played.
    /// </summary>
    protected int getNbCardLeft()
    {
        int nb = 0;
        for (int i = 0; i < 5; i++)
        {
            if (!_playedCards[i])
                nb++;
        }
        return nb;
    }

    public virtual bool Play()
    {
        if (_deck[4] == null)
            createDeck();
        return false;
    }

    public virtual void ChooseConflict() { }

    public virtual void createDeck() {}
}
