/*
 * Detail panel for the selected card. Each Update checks RunTimeData.NewPlayerCardSelect, set when
 * a CardButton is activated. It clears the flag and refreshes from RunTimeData.PlayerCard: name,
 * stats with level bonus, element, type, rarity, exclusive and special markers, and the XP bar. In
 * CardsMenu it can also show the sell button and set up the evolution button. Static helpers turn
 * the card's numeric codes into sprite names and labels.
 */
using UnityEngine;

public class LeftPanel : Entity
{
    /// <summary>
    /// Looked up only in CardsMenu, and cardSelectionned uses it only in that scene.
    /// </summary>
    private GameObject _sell;

    protected override void Start()
    {
        base.Start();
        // The exclusive marker starts hidden until a card is shown.
        transform.FindChild("BlueSquare1").FindChild("ExcluTrigger").renderer.enabled = false;
        if (Application.loadedLevelName.Equals("CardsMenu"))
            _sell = GameObject.Find("SellButton");
    }

    protected override void Update()
    {
        if (RunTimeData.NewPlayerCardSelect == true)
        {
            // The flag is cleared before refreshing, so each selection causes one refresh.
            RunTimeData.NewPlayerCardSelect = false;
            cardSelectionned();
        }
    }

    private void setBaseStat()
    {
        int atk = RunTimeData.PlayerCard.Card.attack;
        int def = RunTimeData.PlayerCard.Card.defense;
        // Same +1 per level above level_min rule as the card slots, applied to local values only.
        // Example: attack 5, level 4, level_min 1 shows 8.
        if (RunTimeData.PlayerCard.Level > RunTimeData.PlayerCard.Card.level_min)
        {
            int diff = RunTimeData.PlayerCard.Level - RunTimeData.PlayerCard.Card.level_min;
            atk += diff;
            def += diff;
        }    
        transform.FindChild("NameCard").GetComponent<tk2dTextMesh>().text = RunTimeData.PlayerCard.Card.name.ToUpper();
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().text = atk.ToString();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().text = def.ToString();
        transform.FindChild("ElemValue").GetComponent<tk2dTextMesh>().text = RunTimeData.PlayerCard.Card.elem.ToString();
        transform.FindChild("LevelValue").GetComponent<tk2dTextMesh>().text = RunTimeData.PlayerCard.Level.ToString();
        transform.FindChild("PriceCard").GetComponent<tk2dTextMesh>().text = RunTimeData.PlayerCard.Card.val.ToString();


        transform.FindChild("NameCard").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("ElemValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("LevelValue").GetComponent<tk2dTextMesh>().Commit();
        transform.FindChild("PriceCard").GetComponent<tk2dTextMesh>().Commit();
    }

    private void setTypeStat()
    {
        transform.FindChild("TypeCard").GetComponent<tk2dTextMesh>().text =  getTypeString();
        transform.FindChild("TypeCard").GetComponent<tk2dTextMesh>().Commit();
    }

    private void setRarenessStat()
    {
        transform.FindChild("ValueCard").GetComponent<tk2dTextMesh>().text = getRarenessString();
        transform.FindChild("ValueCard").GetComponent<tk2dTextMesh>().Commit();
    }

    private void setExclusiveSprite()
    {
        transform.FindChild("BlueSquare1").FindChild("ExcluTrigger").renderer.enabled = RunTimeData.PlayerCard.Card.exclusive;
        transform.FindChild("Star").GetComponent<tk2dSprite>().spriteId = transform.FindChild("Star").GetComponent<tk2dSprite>().GetSpriteIdByName(RunTimeData.PlayerCard.Card.exclusive == true ? "Exclusive ON" : "Exclusive OFF");
    }

    private void setSpecialSprite()
    {
        tk2dSprite comp = transform.FindChild("Special").GetComponent<tk2dSprite>();
        comp.spriteId = comp.GetSpriteIdByName(RunTimeData.PlayerCard.Card.special == true ? "symbole_specialon" : "symbole_specialoff");
    }

    private void setXPBar()
    {
        GameObject xpBar = GameObject.Find("XP");
        // Fill ratio is XP over the AddXp level-up threshold (zero at level 1, where the bar is empty).
        float width = AddXp.LevelUpFill(RunTimeData.PlayerCard.XP, RunTimeData.PlayerCard.Level);
        // Only the X scale changes, so the bar's width follows the fill ratio.
        xpBar.transform.localScale = new Vector3(width, 
                                   xpBar.transform.localScale.y, 
                                   xpBar.transform.localScale.z);
        xpBar.transform.position = GameObject.Find("Jauge").transform.position;
        // The bar is centred on Jauge, then shifted by the difference of left edges so both start
        // at the same x. Example: Jauge at 0 with width 4 has left -2, and a bar of width 1 at 0
        // has left -0.5. The shift is -1.5, so the bar spans -2 to -1; it is also moved 0.5 toward
        // negative z.
        float left = GameObject.Find("Jauge").transform.position.x - GameObject.Find("Jauge").renderer.bounds.size.x / 2;
        float childLeft = xpBar.transform.position.x - xpBar.renderer.bounds.size.x / 2;
        xpBar.transform.position += new Vector3(left - childLeft,
                                      0f,
                                      -0.5f);
    }

    private void setElemSymbol()
    {

        transform.FindChild("ElemSymbol").GetComponent<tk2dSprite>().spriteId = transform.FindChild("ElemSymbol").GetComponent<tk2dSprite>().GetSpriteIdByName(getSpriteIdOfElem());
    }

    private void setEvolutionButton()
    {
        Transform button = transform.FindChild("EvolutionButton");
        tk2dTextMesh txt = button.FindChild("Text").GetComponent<tk2dTextMesh>();
        Button comp = button.GetComponent<Button>();
        // Type 4 gets an empty grey label, which EvolutionButton treats as disabled. Otherwise
        // id_mergeable 0 reads "evolution" and any other value reads "fusion", both in the colour
        // (71, 242, 232) out of 255.
        if (RunTimeData.PlayerCard.Card.type == 4)
        {
            txt.text = string.Empty;
            comp.setColor(Color.grey);
        }
        else if (RunTimeData.PlayerCard.Card.id_mergeable == 0)
        {
            txt.text = "evolution";
            comp.setColor(new Color(71F / 255F, 242F / 255F, 232F / 255F));
        }
        else
        {
            txt.text = "fusion";
            comp.setColor(new Color(71F / 255F, 242F / 255F, 232F / 255F));
        }
        txt.Commit();
    }

    private void cardSelectionned()
    {
        // Adds up copies across the collection, stopping once past 5; the sell button is activated
        // only when the total exceeds five.
        int tot = 0;
        if (Application.loadedLevelName.Equals("CardsMenu"))
        {
            foreach (sPlayerCard card in RunTimeData.PlayerCollection)
            {
                tot += card.Nb;
                if (tot > 5)
                    break;
            }
            if (tot > 5)
                _sell.SetActive(true);
        }
        setBaseStat();
        setElemSymbol();
        setTypeStat();
        setRarenessStat();
        setExclusiveSprite();
        setSpecialSprite();
        setXPBar();
        if (Application.loadedLevelName.Equals("CardsMenu"))
            setEvolutionButton();
    }

    public static string getSpriteIdOfElem()
    {
        return getSpriteIdOfElem(RunTimeData.PlayerCard.Card);
    }

    public static string getSpriteIdOfElem(sCardData card)
    {
        // Element codes 1 to 3 map to their sprites; any other value, including 0, falls back to
        // "element_feu".
        switch (card.elem_type)
        {
            case 1:
                return "element_eau";
            case 2:
                return "element_terre";
            case 3:
                return "element_vent";
            default:
                return "element_feu";
        }
    }

    public static string getRarenessString()
    {
        string rareness = string.Empty;
        // A rarity value not listed returns an empty string.
        switch (RunTimeData.PlayerCard.Card.rareness)
        {
            case (int)sCardData.CardRarity.Common:
                rareness = "common";
                break;
            case (int)sCardData.CardRarity.UnCommon:
                rareness = "uncommon";
                break;
            case (int)sCardData.CardRarity.Rare:
                rareness = "rare";
                break;
            case (int)sCardData.CardRarity.Legendary:
                rareness = "legendary";
                break;
            case (int)sCardData.CardRarity.Azadar:
                rareness = "azadar";
                break;
        }
        return (rareness);
    }

    public static string getTypeString()
    {
        string type = string.Empty;
        // Type codes 0 to 4 have labels; any other value returns an empty string.
        switch (RunTimeData.PlayerCard.Card.type)
        {
            case 0:
                type = "fusion";
                break;
            case 1:
                type = "evolution";
                break;
            case 2:
                type = "hero";
                break;
            case 3:
                type = "spirit";
                break;
            case 4:
                type = "ultimate";
                break;
        }
        return (type);
    }
}
