/*
 * Owns the 4x4 board of Slot components, which it finds by the scene names "Slot11" to "Slot44".
 * It sets each slot's state and a board resource id that selects the slot art and the border bar
 * sprites. The constructor registers the static Instance, frees and hides the guetto ground,
 * fetches the slots and redraws them. One of the initializers then fills the states: a random
 * layout, a 16-digit string, a mission phase board or a tutorial board. Flat indices run row by
 * row as row*4+column.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotManager
{

#region attribute

    public const int ROWS = 4;
    public const int COLUMNS = 4;

    /// <summary>
    /// Flat indices already used by the current random layout, so getRand never puts two features
    /// on one slot.
    /// </summary>
    List<int>   _listNb;
    bool        _cardDragOnThisTurn;
    /// <summary>
    /// Board theme id from 0 to 6; reDrawAll maps 1 to 6 to themed bars and anything else to the
    /// plain border.
    /// </summary>
    int         _iResources;


    Slot[,]     _slots;
    Transform   _guettoGround;

#endregion

#region singleton

    /// <summary>
    /// Each constructor call overwrites this, so the most recently built manager is the one
    /// Instance returns.
    /// </summary>
    private static SlotManager _instance;

#endregion


#region public method

    public SlotManager(Transform guetto)
    {
        _instance = this;
        _guettoGround = guetto;

        _guettoGround.GetComponent<Slot>().State = Slot.eStatus.FREE;


        // getSlots must fill _slots before reDrawAll indexes it.
        getSlots();
        reDrawAll();

        _guettoGround.renderer.enabled = false;
    }

#endregion


#region properties

    public static SlotManager Instance
    {
        get { return _instance; }
    }

    public Slot[,] Slots
    {
        get { return _slots; }
    }
    public int iRessources
    {
        get { return _iResources; }
    }

    public bool CardDragOnThisTurn
    {
        get { return _cardDragOnThisTurn; }
        set { _cardDragOnThisTurn = value; }
        
    }


    public Transform GuettoGround
    {
        get { return _guettoGround; }
    }

#endregion


#region public method

    public void initSlots()
    {
        int nb;

        int nbBlock = Random.Range(3, 6);   // de 3 à 5 casse bloquée
        int nbCassé = Random.Range(0, 2);   // 0 ou 1 case en block destruction
        int nbAtt   = Random.Range(0, 2);   // 0 ou 1 case en bonus att
        int nbDef   = Random.Range(0, 2);   // 0 ou 1 case en bonus def

        // -1 means this board has no resource yet; the chosen value is cached in RunTimeData so
        // later calls reuse it until it is reset to -1.
        if (RunTimeData.CurrentBoardResource == -1)
        {
            // Priority order: the mission phase resource, then an offline battle's board parameter
            // when it is 0 or more, then a random id from 0 to 6.
            if (RunTimeData.InMission && RunTimeData.NumMission != -1)
            {
                _iResources = RunTimeData.MissionAction[RunTimeData.NumMission].phases[RunTimeData.NumPhase].idResource;
            }
            else if (!RunTimeData.NetworkGame && RunTimeData.BattleParam != null && RunTimeData.BattleParam.board >= 0)
            {
                _iResources = RunTimeData.BattleParam.board;
            }
            else
            {
                _iResources = Random.Range(0, 7);
            } 
            RunTimeData.CurrentBoardResource = _iResources;
        }
        else
        {
            _iResources = RunTimeData.CurrentBoardResource;
        }
        _guettoGround.GetComponent<Slot>().displayBlock(_iResources);

        getSlots();
        // Reset on each random layout, so picks from an earlier layout do not block slots.
        _listNb = new List<int>();

        // Random.Range excludes its int upper bound, so at most 5+1+1+1 = 8 of the 16 slots are
        // picked and getRand always finds a free one. Slots that are not picked keep their
        // previous state; this method does not set them to FREE.
        for (int i = 0; i < nbBlock; ++i)
        {
            nb = getRand();
            modifySlotState(Slot.eStatus.BLOCK, nb);
        }

        if (nbCassé > 0)
        {
            nb = getRand();
            modifySlotState(Slot.eStatus.DESTRU_BLOCK, nb);
        }

        if (nbAtt > 0)
        {
            nb = getRand();
            modifySlotState(Slot.eStatus.BONUS_ATT, nb);
        }

        if (nbDef > 0)
        {
            nb = getRand();
            modifySlotState(Slot.eStatus.BONUS_DEF, nb);
        }


        reDrawAll();
    }

    /// <summary>
    /// slots needs at least 16 characters, each one decimal digit cast to eStatus in row order; the
    /// character at index 6 sets row 1, column 2. A non-digit makes int.Parse throw
    /// FormatException, and a shorter string throws IndexOutOfRangeException.
    /// </summary>
    public void initSlots(int resource, string slots)
    {
        _iResources = resource;
        _guettoGround.GetComponent<Slot>().displayBlock(_iResources);

        getSlots();

        for (int i = 0; i < 16; ++i)
        {
            Slot.eStatus status = (Slot.eStatus)int.Parse(slots[i].ToString());
            modifySlotState(status, i);
        }

        reDrawAll();
    }

    /// <summary>
    /// Unlike the other initializers this does not call getSlots, so it relies on _slots being
    /// filled already, as the constructor does.
    /// </summary>
    public void initBoardPredef()
    {
        List<sMissionDetails> phases = RunTimeData.MissionAction[RunTimeData.NumMission].phases;

        int[,] board = phases[RunTimeData.NumPhase].board;
        _iResources = phases[RunTimeData.NumPhase].idResource;

        for (int i = 0; i < ROWS; i++)
        {
            for (int j = 0; j < COLUMNS; j++)
            {
                // The phase board values are cast straight to eStatus with no range check.
                modifySlotState((Slot.eStatus)board[i, j], i * COLUMNS + j);
            }
        }
        
        _guettoGround.GetComponent<Slot>().displayBlock(_iResources);
        reDrawAll();
    }

    public void initSlotForTuto()
    {
        // The tutorial always uses resource 0, which takes the default border in reDrawAll.
        int[,] board = RunTimeData.TutoList[RunTimeData.NumPhase].board;
        _iResources = 0;
        getSlots();
        for (int i = 0; i < ROWS; i++)
        {
            for (int j = 0; j < COLUMNS; j++)
            {
                // Each slot's card display is cleared and hidden before its state is set, so a
                // repeated tutorial phase starts from empty slots.
                _slots[i, j].transform.FindChild("CardBG").FindChild("MonsterImg").GetComponent<DirectionDisplay>().unSetAll();
                _slots[i, j].initObjectTransform();

                _slots[i, j].setChildVisible(false);
                // The values 1 and 2 both give BLOCK; every other value gives FREE.
                if (board[i, j] == 1)
                    modifySlotState(Slot.eStatus.BLOCK, i * COLUMNS + j);
                else if (board[i, j] == 2)
                    modifySlotState(Slot.eStatus.BLOCK, i * COLUMNS + j);
                else
                    modifySlotState(Slot.eStatus.FREE, i* COLUMNS + j);
                        
            }
        }
        reDrawAll();
    }

    public Slot getThisSlot(int i, int j)
    {
        return _slots[i, j];
    }

    public void putThisGlowSlot(int x, int y)
    {
        _slots[x, y].glow();
    }

    /// <summary>
    /// Both overloads always return false. The two-argument form ignores player and marks the cards
    /// of the side given by good.
    /// </summary>
    public bool applyBonusBlock(bool player)
    {
        applyBonusTo(player);
        return false;
    }

    public bool applyBonusBlock(bool player, bool good)
    {
        applyBonusTo(good);
        return false;
    }

    /// <summary>
    /// This hides every conflict marker and makes all 16 slots unclickable.
    /// </summary>
    public void disableConflictImg()
    {
        for (int i = 0; i < ROWS; ++i)
        {
            for (int j = 0; j < COLUMNS; ++j)
            {
                _slots[i, j].transform.FindChild("Conflict").renderer.enabled = false;
                _slots[i, j].GetComponent<Button>()._clicable = false;
            }
        }
    }

#endregion

#region private method

    /// <summary>
    /// Only slots holding a card owned by the given side get BonusBlock; the flag is never cleared
    /// here.
    /// </summary>
    void applyBonusTo(bool player)
    {
        for (int i = 0; i < ROWS; ++i)
        {
            for (int j = 0; j < COLUMNS; ++j)
            {
                if (_slots[i, j].State == Slot.eStatus.CARD && _slots[i, j].PlayerOwn == player)
                {
                    _slots[i, j].BonusBlock = true;
                }
            }
        }        
    }

    /// <summary>
    /// Scene names are 1-based, so array cell [0,2] is "Slot13". A missing object makes
    /// GetComponent fail with a NullReferenceException. Position stores the 0-based (row, column).
    /// </summary>
    void getSlots()
    {
       _slots = new Slot[ROWS, COLUMNS];
        for (int i = 0; i < ROWS; ++i)
        {
            for (int j = 0; j < COLUMNS; ++j)
            {
                int rowNumber = i + 1;
                int columnNumber = j + 1;
                _slots[i, j] = GameObject.Find("Slot" + rowNumber.ToString() + columnNumber.ToString()).GetComponent<Slot>();
                _slots[i, j].Position = new Vector2 (i, j);
                _slots[i, j].transform.FindChild("Conflict").renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// This draws from 0 to 15 and redraws until it finds an unused index. If all 16 were used it
    /// would never return, so callers must pick no more than 16.
    /// </summary>
    int getRand()
    {
        int nb;

        do
        {
            nb = Random.Range(0, 16);
        } while (alreadyUse(nb));

        _listNb.Add(nb);
        return nb;
    }

    bool alreadyUse(int nb)
    {        
        foreach (int item in _listNb)
        {
            if (item == nb)
                return true;
        }

        return false;
    }

    void modifySlotState(Slot.eStatus newState, int index)
    {       
        // Index 6 maps to row 6/4 = 1 and column 6%4 = 2.
        int row = index / COLUMNS;
        int column = index % COLUMNS;

        _slots[row, column].State =  newState;
        
               
    }

    void reDrawAll()
    {
        string H = string.Empty;
        string V = string.Empty;

        for (int i = 0; i < ROWS; ++i)
        {
            for (int j = 0; j < COLUMNS; ++j)
            {               
                _slots[i, j].displayBlock(_iResources);          
            }
        }

        switch (_iResources)
        {
            case 1: // grass
                H = "grassHoriz";
                V = "grassVert";
                break;
            case 2: // ice
                H = "iceHoriz";
                V = "iceVert";
                break;
            case 3: // sand
                H = "sandHoriz";
                V = "sandVert";
                break;
            case 4: // volcano
                H = "feuHoriz";
                V = "feuVert";
                break;
            case 5: // stone
                H = "stonehoriz";
                V = "stonevert";
                break;
            case 6: // azadar
                H = "azadarHoriz";
                V = "azadarVert";
                break;
            default: // vide
                H = "bordureH";
                V = "bordureV";
                break;
        }

        // A 4x4 grid has five lines in each direction, so the bars HBar1 to HBar5 and VBar1 to
        // VBar5 all get the theme sprite.
        for (int i = 1; i < 6; ++i)
        {
            GameObject.Find("HBar" + i.ToString()).GetComponent<tk2dSprite>().spriteId = GameObject.Find("HBar" + i.ToString()).GetComponent<tk2dSprite>().GetSpriteIdByName(H);
            GameObject.Find("VBar" + i.ToString()).GetComponent<tk2dSprite>().spriteId = GameObject.Find("VBar" + i.ToString()).GetComponent<tk2dSprite>().GetSpriteIdByName(V);
        }
       
}

#endregion

}
