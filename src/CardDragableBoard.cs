/*
 * A card on the collection board that can be dropped onto one of five deck slots. It keeps its
 * player card and how many copies of it are in RunTimeData.PlayerDeck; available copies are Nb
 * minus that count, shown in the badge and greyed out at zero. When copies remain,
 * otherCardProcess loads this card into the shared "CardSelection" board object and flags it as
 * dragging. Releasing over a deck slot updates the counts on board cards Card1 to Card9, changes
 * the runtime deck through modifyRunTimeData and puts the card in the slot.
 */
using UnityEngine;

public class CardDragableBoard : CardDragable
{
    private sPlayerCard _data;
    private int _nbOfThisCard;

    public sPlayerCard Data
    {
        get { return (_data); }
    }

    public int NbOfThisCardInDeck
    {
        set { _nbOfThisCard = value; }
        get { return (_nbOfThisCard); }
    }

    public override void setData(sPlayerCard cardInfo)
    {
        setDataBase(cardInfo);
        int nbCardAvailable = getNbCardAvailable();
        transform.FindChild("NbCard").FindChild("Value").GetComponent<tk2dTextMesh>().text = nbCardAvailable.ToString();
        transform.FindChild("NbCard").FindChild("Value").GetComponent<tk2dTextMesh>().Commit();
        // Both the frame and the clipped monster image turn grey when no copy is left to place in
        // the deck.
        GetComponent<tk2dSprite>().color = nbCardAvailable == 0 ? Color.grey : Color.white;
        transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = nbCardAvailable == 0 ? Color.grey : Color.white;
    }

    /// <summary>
    /// Resets and recounts the deck copies from scratch each call, and applies the same level bonus
    /// as CardButton before passing the data to the base class.
    /// </summary>
    public void setDataBase(sPlayerCard cardInfo)
    {
        _nbOfThisCard = 0;
        _data = cardInfo;
        if (cardInfo.Level > cardInfo.Card.level_min)
        {
            sCardData card = cardInfo.Card.CloneAll();
            int diff = cardInfo.Level - cardInfo.Card.level_min;
            card.attack += diff;
            card.defense += diff;
            base.setData(card);
        }
        else
            base.setData(cardInfo);
        // Every deck entry with the same card id counts, so duplicates each add one. Example: Nb 3
        // with two copies in the deck leaves 1 available.
        foreach (sCardData card in RunTimeData.PlayerDeck)
        {
            if (card.id == cardInfo.Card.id)
                _nbOfThisCard++;
        }
    }

    public override void onDrop(CardDragable card)
    {
    }

    public int getNbCardAvailable()
    {
        return (_data.Nb - _nbOfThisCard);
    }

    protected override void mouseDownProcess()
    {
    }

    protected override void mouseUpProcess()
    {
        // Deck slots are the objects DeckCard1 to DeckCard5.
        for (int i = 1; i < 6; ++i)
        {
            GameObject deckSlot = GameObject.Find("DeckCard" + i.ToString());
            if (deckSlot != null && deckSlot.GetComponent<CardDragableScroller>().IsMouseOver())
            {
                transform.position = new Vector3(-1000f, -1000f, transform.position.z);
                // Dropping onto a slot that already holds the same card id changes nothing beyond
                // hiding the dragged card.
                if (deckSlot.GetComponent<CardDragableScroller>().Data.id == _data.Card.id)
                    break;
                // commitNewText and modifyRunTimeData read the slot's old id before setData
                // replaces the slot's card with this one.
                commitNewText(deckSlot.GetComponent<CardDragableScroller>().Data.id);
                modifyRunTimeData(deckSlot.GetComponent<CardDragableScroller>().Data.id, _data);
                deckSlot.GetComponent<CardDragableScroller>().setData(_data);
                break;
            }
        }
        // Whether or not a slot was hit, the dragged card ends parked off screen at (-1000,
        // -1000).
        transform.position = new Vector3(-1000f, -1000f, transform.position.z);
    }
    protected override void otherCardProcess()
    {
        // Only a card with a free copy is copied into the shared CardSelection object, which is
        // then marked as dragging.
        if (getNbCardAvailable() > 0)
        {
            GameObject.Find("CardSelection").GetComponent<CardDragableBoard>().DragInProcess = true;
            GameObject.Find("CardSelection").GetComponent<CardDragableBoard>().setDataBase(_data);
        }
    }

    /// <summary>
    /// Scans board cards Card1 to Card9: the card being placed gains one deck copy and the card it
    /// replaces loses one.
    /// </summary>
    private void commitNewText(int oldId)
    {
        for (int i = 1; i < 10; ++i)
        {
            GameObject boardCard = GameObject.Find("Card" + i.ToString());
            if (boardCard != null && boardCard.GetComponent<CardDragableBoard>().Data.Card.id == _data.Card.id)
            {
                modifyNbCardAndCommit(boardCard, 1);
            }
            else if (boardCard != null && boardCard.GetComponent<CardDragableBoard>().Data.Card.id == oldId)
            {
                modifyNbCardAndCommit(boardCard, -1);
            }
        }
    }
    
    /// <summary>
    /// Colour changes only when the count crosses zero: it goes grey on reaching 0 and back to
    /// white when leaving 0. Example: 1 available, val +1 gives 0 and greys the card.
    /// </summary>
    private void modifyNbCardAndCommit(GameObject boardCard, int val)
    {
        int oldValue = boardCard.GetComponent<CardDragableBoard>().getNbCardAvailable();
        boardCard.GetComponent<CardDragableBoard>().NbOfThisCardInDeck += val;
        int newValue = boardCard.GetComponent<CardDragableBoard>().getNbCardAvailable();
        boardCard.transform.FindChild("NbCard").transform.FindChild("Value").GetComponent<tk2dTextMesh>().text = newValue.ToString();
        boardCard.transform.FindChild("NbCard").transform.FindChild("Value").GetComponent<tk2dTextMesh>().Commit();
        if (newValue == 0)
        {
            boardCard.GetComponent<tk2dSprite>().color = Color.grey;
            boardCard.transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = Color.grey;
        }
        else if (oldValue == 0)
        {
            boardCard.GetComponent<tk2dSprite>().color = Color.white;
            boardCard.transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = Color.white;
        }
    }
}
