/*
 * Shows one card as a clickable slot. setData works out the displayed stats from a player card,
 * fills the monster sprite and stat texts, and sets the owned-count badge according to the loaded
 * scene. Activating the slot moves the scene's SlotOverlay onto it in the card and market menus.
 * It then publishes the card through RunTimeData.PlayerCard and the NewPlayerCardSelect flag,
 * which LeftPanel.Update polls to refresh its detail view.
 */
using UnityEngine;

public class CardButton : Button
{
    private sPlayerCard _data;
    private sCardData _cardData;

    public sCardData Card
    {
        get { return _cardData; }
    }

    public void setData(sPlayerCard cardInfo)
    {
        if (cardInfo == null)
            return ;
        _data = cardInfo;
        // Each level above level_min adds one point to both attack and defense. The bonus goes
        // onto the result of CloneAll rather than onto cardInfo.Card. Example: level 5 with
        // level_min 3 adds 2 to each.
        if (cardInfo.Level > cardInfo.Card.level_min)
        {
            int diff = cardInfo.Level - cardInfo.Card.level_min;
            _cardData = cardInfo.Card.CloneAll();
            _cardData.attack += diff;
            _cardData.defense += diff;
        }
        else
            _cardData = cardInfo.Card;
        // The monster sprite is looked up by the card's name.
        transform.FindChild("MonsterImg").GetComponent<tk2dSprite>().spriteId = transform.FindChild("MonsterImg").GetComponent<tk2dSprite>().GetSpriteIdByName(_cardData.name);

        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().text = _cardData.attack.ToString();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().text = _cardData.defense.ToString();
        transform.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().text = _cardData.elem.ToString();

        // In the market the badge shows how many copies of this card id the player owns, and is
        // hidden when they own none. The NbCard child is null-checked here because a slot may not
        // have one.
        if (Application.loadedLevelName.Equals("MarketMenu"))
        {
            sPlayerCard ownedCard = RunTimeData.GetPlayerCardFromCardData(cardInfo.Card.id);
            if (ownedCard == null)
            {
                if (transform.FindChild("NbCard") != null)
                {
                    transform.FindChild("NbCard").FindChild("Value").renderer.enabled = false;
                    transform.FindChild("NbCard").renderer.enabled = false;
                }
            }
            else
            {
                if (transform.FindChild("NbCard") != null)
                {
                    tk2dTextMesh text = transform.FindChild("NbCard").FindChild("Value").GetComponent<tk2dTextMesh>();
                    transform.FindChild("NbCard").FindChild("Value").renderer.enabled = true;
                    transform.FindChild("NbCard").renderer.enabled = true;
                    text.text = ownedCard.Nb.ToString();
                    text.Commit();
                }
            }
        }
        else if (!Application.loadedLevelName.Equals("CardsEvolution")
           && !Application.loadedLevelName.Equals("Community")
            && !Application.loadedLevelName.Equals("ShogiWheel"))
        {
            transform.FindChild("NbCard").FindChild("Value").GetComponent<tk2dTextMesh>().text = cardInfo.Nb.ToString();
            transform.FindChild("NbCard").FindChild("Value").GetComponent<tk2dTextMesh>().Commit();
        }

        // tk2dTextMesh text changes are applied only on Commit.
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("Elemvalue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("MonsterImg").GetComponent<DirectionDisplay>().selectDisplay(_cardData);
        // Special cards use the white template background; others use "Fond Card".
        GetComponent<tk2dSprite>().spriteId = GetComponent<tk2dSprite>().GetSpriteIdByName(cardInfo.Card.special == true ? "template_base_blanc" : "Fond Card");
    }

	/// <summary>
	/// This overload only stores the card data: nothing is redrawn and _data keeps its previous
	/// player card.
	/// </summary>
	public void setData(sCardData card){
		_cardData = card;
	}

    protected override void ActivateButton()
    {
        // SlotOverlay is only handled in these two scenes; it keeps its own z so its layering is
        // unchanged.
        if (Application.loadedLevelName.Equals("CardsMenu") || Application.loadedLevelName.Equals("MarketMenu"))
        {
            GameObject overlay = GameObject.Find("SlotOverlay");
            if (!overlay.renderer.enabled)
                overlay.renderer.enabled = true;
            overlay.transform.position = new Vector3(this.transform.position.x,
                                                    this.transform.position.y,
                                                    overlay.transform.position.z);
        }
        // LeftPanel.Update checks this flag, clears it and then reads PlayerCard to fill the
        // detail panel.
        RunTimeData.NewPlayerCardSelect = true;
        RunTimeData.PlayerCard = _data;
    }

    /// <summary>
    /// Lets other code select a slot without a click; CardsSelector uses it to select the first
    /// card on its first Update.
    /// </summary>
    public void activateButtonFromOutside()
    {
        ActivateButton();
    }
}
