/*
 * A base for draggable cards that fills their child objects from card data. Children are found by
 * exact name: "MonsterImg", "AttackValue", "DefenseValue" and "Elemvalue". One overload takes an
 * sPlayerCard and reads its Card. The other takes an sCardData directly. Both choose the sprite by
 * card name, write and commit the three numbers, and pass the card to DirectionDisplay. onDrop is
 * an empty hook for subclasses.
 */
using UnityEngine;

public abstract class CardDragable : Dragable {

    public virtual void setData(sPlayerCard cardInfo) {
        // The sprite id is looked up by the card's name in the same clipped sprite's collection,
        // then assigned back to that sprite.
        transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().spriteId = transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().GetSpriteIdByName(cardInfo.Card.name);
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().text = cardInfo.Card.attack.ToString();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().text = cardInfo.Card.defense.ToString();
        transform.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().text = cardInfo.Card.elem.ToString();
        // Each text is committed after all three texts are set.
        transform.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().Commit();

        // Gives the inner card data to DirectionDisplay.selectDisplay.
        this.transform.FindChild("MonsterImg").GetComponent<DirectionDisplay>().selectDisplay(cardInfo.Card);
    }

    public virtual void setData(sCardData cardInfo) {
        transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().spriteId = transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().GetSpriteIdByName(cardInfo.name);
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().text = cardInfo.attack.ToString();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().text = cardInfo.defense.ToString();
        transform.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().text = cardInfo.elem.ToString();
        transform.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().Commit();

        this.transform.FindChild("MonsterImg").GetComponent<DirectionDisplay>().selectDisplay(cardInfo);
    }
    /// <summary>
    /// Does nothing here. Subclasses override it to react when a card is dropped on them.
    /// </summary>
    public virtual void onDrop(CardDragable card) { }



}
