/*
 * A deck slot card. Dragging it onto a board card swaps in that card when it has a free copy. The
 * board counts are adjusted: the new card gains a deck copy and the slot's old card loses one. The
 * runtime deck is then updated and the deck saved through setData. Pressing lifts the slot by -3
 * on z and releasing restores it.
 */
using UnityEngine;

public class CardDragableScroller : CardDragable
{
    private sCardData _data;

    public sCardData Data
    {
        get { return (_data); }
        set { _data = value; }
    }

    public override void setData(sPlayerCard cardInfo)
    {
        // Same +1 attack and defense per level above level_min, here applied to a Clone of the
        // card definition.
        if (cardInfo.Level > cardInfo.Card.level_min)
        {
            int diff = cardInfo.Level - cardInfo.Card.level_min;
            _data = cardInfo.Card.Clone();
            _data.attack += diff;
            _data.defense += diff;
            base.setData(_data);
        }
        else
        {
            _data = cardInfo.Card;
            base.setData(cardInfo);
        }

        GetComponent<tk2dClippedSpriteSample>().spriteId = GetComponent<tk2dClippedSpriteSample>().GetSpriteIdByName(cardInfo.Card.special == true ? "template_base_blanc": "Fond Card");
        // Every setData call saves the deck, including the one made when a drop succeeds.
        SaveManager.SaveDeck();
    }

    public override void onDrop(CardDragable card)
    {
    }
    protected override void mouseUpProcess()
    {
        // Undoes the -3 z offset added in mouseDownProcess.
        transform.position += new Vector3(0f, 0f, 3f);
        for (int i = 1; i < 10; ++i)
        {
            GameObject boardCard = GameObject.Find("Card" + i.ToString());
            if (boardCard != null && boardCard.GetComponent<Button>().IsMouseOver())
            {
                CardDragableBoard box = boardCard.GetComponent<CardDragableBoard>();
                // A board card with no free copy refuses the drop.
                if (box.getNbCardAvailable() < 1)
                    break;
                // For the target card, commitNewText with -1 adds a deck copy, since it subtracts
                // val. For the slot's current card, modifyThisCurrentCard removes one.
                foreach (sPlayerCard card in RunTimeData.PlayerCollection)
                {
                    if (card.Card.id == box.Data.Card.id)
                        commitNewText(GameObject.Find("Card" + i.ToString()), card, -1);
                    if (card.Card.id == _data.id)
                        modifyThisCurrentCard(card);
                }
                // modifyRunTimeData gets the slot's old id, which must be read before setData
                // replaces _data with the board card.
                modifyRunTimeData(_data.id, box.Data);
                setData(box.Data);
                GameObject.Find("Cards").GetComponent<Scroller>().reinitializePosition();
                break;
            }
        }
        // The scroller reset and the return to z 0 run on every release, hit or not.
        GameObject.Find("Cards").GetComponent<Scroller>().reinitializePosition();
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
    }

    protected override void mouseDownProcess()
    {
        transform.position += new Vector3(0f, 0f, -3f);
    }

    /// <summary>
    /// NbOfThisCardInDeck is reduced by val, so -1 adds a deck copy and +1 removes one; colours
    /// follow the same zero-crossing rule as the board.
    /// </summary>
    private void commitNewText(GameObject toModify, sPlayerCard cardInfo,int val)
    {
        int oldValue = toModify.GetComponent<CardDragableBoard>().getNbCardAvailable();
        tk2dTextMesh textComp = toModify.transform.FindChild("NbCard").transform.FindChild("Value").GetComponent<tk2dTextMesh>();
        toModify.GetComponent<CardDragableBoard>().NbOfThisCardInDeck -= val;
        int newValue = toModify.GetComponent<CardDragableBoard>().getNbCardAvailable();
        textComp.text = newValue.ToString();
        textComp.Commit();
        if (newValue == 0)
        {
            toModify.GetComponent<tk2dSprite>().color = Color.grey;
            toModify.transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = Color.grey;
        }
        else if (oldValue == 0)
        {
            toModify.GetComponent<tk2dSprite>().color = Color.white;
            toModify.transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = Color.white;
        }
    }

    /// <summary>
    /// The first board card whose id matches the slot's current card loses one deck copy; names
    /// Card0 to Card9 are tried.
    /// </summary>
    private void modifyThisCurrentCard(sPlayerCard cardInfo)
    {
        for (int i = 0; i < 10; ++i)
        {
            GameObject boardCard = GameObject.Find("Card" + i.ToString());
            if (boardCard != null && boardCard.GetComponent<CardDragableBoard>().Data.Card.id == _data.id)
            {
                commitNewText(boardCard, cardInfo, 1);
                break;
            }
        }
    }
}
