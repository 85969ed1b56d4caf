/*
 * Drives eight arrow sprites around a card image, children named after compass directions.
 * selectDisplay shows a double arrow where a direction has attackPlus, a single arrow where it has
 * plain attack, and hides the rest. setRed, setGreen and razColor recolour arrows, with yellow as
 * the neutral colour.
 */
using System;
using UnityEngine;

/// <summary>
/// Select arrow and display them
/// </summary>
public class DirectionDisplay : Entity
{
    protected override void Start()
    {

    }

    public void selectDisplay(sCardData card)
    {
        // Index 0 is Up and runs clockwise to 7, UpLeft, as mapped by getElemById; card.directions
        // is read at indexes 0 to 7.
        for (int i = 0; i < 8; ++i)
        {
            if (card.directions[i].attackPlus)
            {
                activateFleche(i, true);
            }
            else if (card.directions[i].attack)
            {
                activateFleche(i, false);
            }
            else
                getElemById(i).renderer.enabled = false;
        }
    }

    public void unSetAll()
    {
        for (int i = 0; i < 8; ++i)
        {
                getElemById(i).renderer.enabled = false;
        }
    }

    /// <summary>
    /// Passing false restores yellow. The renderer ends enabled either way, so this also shows a
    /// hidden arrow; setGreen works the same with green.
    /// </summary>
    public void setRed(int num, bool activate)
    {
        Transform elem = getElemById(num);
        elem.renderer.enabled = false;
        elem.GetComponent<tk2dSprite>().color = activate == true ? Color.red : Color.yellow;
        elem.renderer.enabled = true;
    }

    public void setGreen(int num, bool activate)
    {
        Transform elem = getElemById(num);
        elem.renderer.enabled = false;
        elem.GetComponent<tk2dSprite>().color = activate == true ? Color.green : Color.yellow;
        elem.renderer.enabled = true;
    }

    /// <summary>
    /// Only visible arrows are reset to yellow; hidden ones stay hidden.
    /// </summary>
    public void razColor()
    {
        for (int i = 0; i < 8; ++i)
        {
            Transform elem = getElemById(i);
            if (elem.renderer.enabled)
                setRed(i, false);
        }
    }


    private void activateFleche(int i, bool plus)
    {
        tk2dSprite elem = getElemById(i).GetComponent<tk2dSprite>();
        getElemById(i).renderer.enabled = true;
        elem.spriteId = elem.GetSpriteIdByName(plus ? "fleche_double" : "fleche");
        elem.color = Color.yellow;
    }

    /// <summary>
    /// An index outside 0 to 7 leaves the name empty before it is passed to FindChild.
    /// </summary>
    private Transform getElemById(int i)
    {
        string name = String.Empty;
        
        switch (i)
        {
            case 0:
            name = "Up";
            break;
            case 1:
            name = "UpRight";
            break;
            case 2:
            name = "Right";
            break;
            case 3:
            name = "DownRight";
            break;
            case 4:
            name = "Down";
            break;
            case 5:
            name = "DownLeft";
            break;
            case 6:
            name = "Left";
            break;
            case 7:
            name = "UpLeft";
            break;
        }
        return (transform.FindChild(name));
    }
}
