/*
 * Settles fights after a card is placed on the board. Each of eight directions pairs one of the
 * card's arrows with a neighbouring slot. An enemy card that points back, or a destructible block,
 * becomes a rolled conflict, and an enemy card that does not point back flips outright. A caller
 * sets CardOnBoard and calls needToResolve to learn whether the player must pick a first target;
 * if so it sets CardChooseForConflict, then calls launchAttacks. Conflicts are sorted and resolved
 * until one is lost, each captured card runs one combo pass, and every result is queued as
 * AnimationManager phases that play at the end. In network games the results go to static fields
 * so a received move can be replayed with the same outcomes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConflictManager
{	
	/// <summary>
	/// Neighbour offsets indexed by direction 0 to 7; entries i and i+4 are opposite, so a card's
	/// arrow i faces the neighbour's arrow i+4 (mod 8).
	/// </summary>
	private Vector2[] _tabCoord;
	/// <summary>
	/// Holds the same opposite-direction mapping as _tabCorresp, written out entry by entry; this
	/// class only exposes it through InvertDirectionCorresp.
	/// </summary>
	private int[] _invertDirectionCorresp;
	/// <summary>
	/// Maps a direction to its opposite: below 4 it adds 4, otherwise it subtracts 4, so 1 gives 5
	/// and 6 gives 2.
	/// </summary>
	private int[] _tabCorresp;
	
	/// <summary>
	/// Slot of the card just placed; every search in needToResolve and launchAttacks starts from
	/// it.
	/// </summary>
	private Slot _cardOnBoard;
	/// <summary>
	/// Slot the player picked when several conflicts exist; getIndexForLaunchAttack turns its
	/// position into the starting direction.
	/// </summary>
	private Slot _cardChooseForConflict;
	
	private bool _chose = false;
	/// <summary>
	/// Set by needToResolve on more than one conflict; it makes getIndexForLaunchAttack use the
	/// chosen slot and flags that direction's entry as chosen so it sorts first.
	/// </summary>
	private bool _existingConflict = false;
    /// <summary>
    /// Element result of the last getPourcentOfWin(Slot, Slot): 1 for attacker advantage, -1 for
    /// defender advantage, 0 for neither; passed on to FIGHT phases.
    /// </summary>
    private int _animElemVal = 0;
    
    /// <summary>
    /// Set when the last rating gave the attacker the element advantage; the next FIGHT phase then
    /// uses the attacker's animElem and clears it.
    /// </summary>
    private static bool _animElem = false;
	
	private static ConflictManager _instance;
	
	/// <summary>
	/// Results of the local move keyed by target position: (won, target card id) for cards, (false,
	/// 0) for a destroyed block; replaced on each launchAttacks.
	/// </summary>
	public static Dictionary<Vector2, KeyValuePair<bool, int>> LastConflicts;
	/// <summary>
	/// Results received for a replayed move, read by resolveConflict while IsNetworkConflicts is
	/// set.
	/// </summary>
	public static Dictionary<Vector2, KeyValuePair<bool, int>> NetworkConflicts;
	/// <summary>
	/// Card id and level of the last card placed locally in a network game.
	/// </summary>
	public static KeyValuePair<int, int> LastCard;
	public static Vector2 LastCardPosition;
	public static bool IsNetworkConflicts;
	/// <summary>
	/// Direction the conflict order starts from; launchAttacks writes it every time and, during a
	/// network replay, reads it instead of computing one.
	/// </summary>
	public static int CardDirectionForMultipleConflict = -1;

	public ConflictManager()
	{
		// Each construction replaces the static Instance.
		_instance = this;
		
		_tabCoord = new Vector2[8];
		_tabCorresp = new int[8];
		
		_tabCoord[0] = new Vector2(-1,0);
		_tabCoord[1] = new Vector2(-1,1);
		_tabCoord[2] = new Vector2(0,1);
		_tabCoord[3] = new Vector2(1,1);
		_tabCoord[4] = new Vector2(1,0);
		_tabCoord[5] = new Vector2(1,-1);
		_tabCoord[6] = new Vector2(0,-1);
		_tabCoord[7] = new Vector2(-1,-1);
		
		for(int i=0; i<8; i++)
		{
			_tabCorresp[i] = (i < 4) ? i + 4 : i - 4;
		}
		
		_invertDirectionCorresp = new int[8];
		
		_invertDirectionCorresp[0] = 4;
		_invertDirectionCorresp[1] = 5;
		_invertDirectionCorresp[2] = 6;
		_invertDirectionCorresp[3] = 7;
		_invertDirectionCorresp[4] = 0;
		_invertDirectionCorresp[5] = 1;
		_invertDirectionCorresp[6] = 2;
		_invertDirectionCorresp[7] = 3;
	}

	public Slot CardOnBoard
	{
		get { return _cardOnBoard; }
		set { _cardOnBoard = value; }
	}
	
	public Vector2[] TabCoord
	{
		get { return _tabCoord; }
	}
	
	public int[] TabCorresp
	{
		get { return _tabCorresp; }
	}
	
	public int[] InvertDirectionCorresp
	{
		get { return _invertDirectionCorresp; }
	}
	
	public static ConflictManager Instance
	{
		get { return _instance; }
	}
	
	public Slot CardChooseForConflict
	{
		set
		{
            _cardChooseForConflict = value;
			// Setting a choice also sets playerChose, which needToResolve clears again.
			_chose = true;
        }
	}
	
	public bool playerChose
	{
		get{ return _chose; }
		set{ _chose = value; }
	}
	
	/// <summary>
	/// Counts directions where the placed card has an arrow and testIfConflictExist accepts the
	/// neighbour; that test also lights the neighbour's Conflict marker and makes it clickable.
	/// With two or more conflicts the previous choice is cleared and _existingConflict set, so the
	/// player must pick; with one or none SlotManager turns the markers off. Returns whether a pick
	/// is needed.
	/// </summary>
	public bool needToResolve()
	{
        int numConflict = 0;
        for (int c = 0; c < 8; ++c)
        {
            if (_cardOnBoard.Card.directions[c].attack || _cardOnBoard.Card.directions[c].attackPlus)
            {
                if (testIfConflictExist(_cardOnBoard, c))
                {
                    ++numConflict;
                }
            }
        }
        if (numConflict > 1)
        {
            _cardChooseForConflict = null;
            _chose = false;
			_existingConflict = true;
		}
        else
        {
 			SlotManager.Instance.disableConflictImg();
		}
		return (numConflict > 1);
	}
	
	/// <summary>
	/// When needToResolve returned true, CardChooseForConflict must be set before this call, since
	/// getIndexForLaunchAttack reads its position.
	/// </summary>
	public void launchAttacks()
	{
		bool needCombo = true;
        LastConflicts = new Dictionary<Vector2, KeyValuePair<bool, int>>();
		// A local move derives the start direction from the player's pick; only a network replay
		// reuses the stored value.
		int dir = (RunTimeData.NetworkGame && IsNetworkConflicts) == false
            ? getIndexForLaunchAttack() : CardDirectionForMultipleConflict;
		CardDirectionForMultipleConflict = dir;
		// false means a conflict was lost, and then the undefended neighbours are not attacked at
		// all.
		needCombo = attackCardWithConflict(_cardOnBoard, dir);
		
		// si n'existe pas ou remporter l'effet présent sur le plateau.
		if (needCombo)
			attackCardWithoutConflict(_cardOnBoard);

        if (RunTimeData.NetworkGame)
        {
            if (IsNetworkConflicts == false)
            {
                var card = RunTimeData.GetPlayerCardFromCardData(_cardOnBoard.Card);
                LastCard = new KeyValuePair<int, int>(_cardOnBoard.Card.id, card.Level);
                LastCardPosition = _cardOnBoard.Position;
			}
            else IsNetworkConflicts = false;
        }

		// None of the phases queued above run until this call.
		AnimationManager.Instance.Play();
	}
	
	/// <summary>
	/// Accepts only positions 0 to 3 on both axes. An enemy card counts only if its opposite arrow
	/// has attack or attackPlus; a DESTRU_BLOCK always counts, whoever placed the card. A counted
	/// slot gets its Conflict renderer enabled and becomes clickable so the player can pick it.
	/// </summary>
	private bool testIfConflictExist(Slot slotToTest, int i)
	{
		int x = (int)(slotToTest.Position.x + _tabCoord[i].x);
        int y = (int)(slotToTest.Position.y + _tabCoord[i].y);

	    if (x <= 3 && x >= 0 && y <= 3 && y >= 0)
	    {
            Slot slot = SlotManager.Instance.getThisSlot(x, y);
            if (slot.State == Slot.eStatus.CARD)
            {
                if (slot.PlayerOwn != slotToTest.PlayerOwn)
                {
                    if (slot.Card.directions[_tabCorresp[i]].attack ||
                        slot.Card.directions[_tabCorresp[i]].attackPlus)
                    {
                        slot.transform.FindChild("Conflict").renderer.enabled = true;
						slot._clicable = true;
                        return true;
                    }
                    return false;
                }
            }
            else if (slot.State == Slot.eStatus.DESTRU_BLOCK)
            {
				slot._clicable = true;
                slot.transform.FindChild("Conflict").renderer.enabled = true;
                return true;
            }
            return false;
        }
        return false;
	}
	
	/// <summary>
	/// The attack wins when rand is not above valOfWin. A loss turns the attacking slot over to the
	/// defender's owner and returns false; a win captures the card and runs launchCombo from it, or
	/// frees a block and applies its bonus, and returns true.
	/// </summary>
	private bool resolveConflict(int x, int y, Slot slotToTest, Slot targetSlot, bool conflict, int arrowNum)
	{
		// A block rates 100 and rand never exceeds 100, so outside a replay a block is always
		// destroyed.
		int valOfWin = (Slot.eStatus.DESTRU_BLOCK == targetSlot.State) ? 100 : getPourcentOfWin(slotToTest, targetSlot);
		// The int overload of Random.Range excludes its upper bound, so rand is 0 to 100. Example:
		// a 76% chance rises to 100 only with Luckycharm; without it the attack loses for rand 77
		// to 100.
		int rand = UnityEngine.Random.Range(0, 101);
		
		// Luckycharm bonus
		if (!RunTimeData.ProductsManager.Luckycharm && valOfWin >= 80) valOfWin = 100;
		else if (RunTimeData.ProductsManager.Luckycharm && valOfWin >= 75) valOfWin = 100;

        if (IsNetworkConflicts)
        {
            // Any exception in this lookup, such as a null NetworkConflicts, is logged and the
            // local roll stands.
            try
            {
                if (NetworkConflicts.ContainsKey(targetSlot.Position))
                {
                    // A replayed move forces the received outcome: 0 always wins, 101 always
                    // loses, even where valOfWin was raised to 100. A block's flag is its bonus
                    // roll, not an outcome: 100 still destroys it.
                    rand = NetworkConflicts[targetSlot.Position].Key ? 0 : Slot.eStatus.DESTRU_BLOCK == targetSlot.State ? 100 : 101;
                }
            }
            catch
            {
               Debug.LogError("ERREUR 1");
            }
        }
		
		if (rand > valOfWin)
		{
			// on lance rien car deja effectuer
			// la defense remporte la victoire de la case
			slotToTest.PlayerOwn = targetSlot.PlayerOwn;
			
			// attaque
			x = (int) slotToTest.Position.x + 1;            
            y = (int) slotToTest.Position.y + 1;

            // The defender's animation plays on the attacking slot, which has just changed owner.
            AnimationManager.Instance.addPhase(
				targetSlot.Card.anime, slotToTest, sPhase.eType.FIGHT, conflict, true, targetSlot, _animElemVal, arrowNum, false);
			AnimationManager.Instance.addPhase(
				"Reverse_13", slotToTest, sPhase.eType.RETURN, false, false, targetSlot, 0, arrowNum, false);

            if (RunTimeData.NetworkGame && Game.playerTurn)
            {
                LastConflicts.Add(targetSlot.Position, new KeyValuePair<bool, int>(false, targetSlot.Card.id));
            }
			
			return false;
		}
		else
		{
            if (targetSlot.State == Slot.eStatus.CARD)
            {
                // l'attaque remporte le conflit
                targetSlot.PlayerOwn = slotToTest.PlayerOwn;

                AnimationManager.Instance.addPhase(
                    (_animElem) ? slotToTest.Card.animElem : slotToTest.Card.anime,
                    targetSlot, sPhase.eType.FIGHT, conflict, false, slotToTest, _animElemVal, arrowNum, false);
                // The element flag is used up by the first phase that reads it.
                if (_animElem) _animElem = false;

                AnimationManager.Instance.addPhase(
                    "Reverse_13", targetSlot, sPhase.eType.RETURN, false, false, slotToTest, 0, arrowNum, false);

                // The captured card fights its own neighbours once before the next listed conflict
                // is resolved; the caller's loop then skips targets this combo already took.
                launchCombo(targetSlot);

                if (RunTimeData.NetworkGame && Game.playerTurn)
                {
                    LastConflicts.Add(targetSlot.Position, new KeyValuePair<bool, int>(true, targetSlot.Card.id));
                }
            }
			else
			{
                // on remet la bonne étoile dessus.
				targetSlot.State = Slot.eStatus.FREE;
			    // Offline and on a local network move the bonus is applied with the owner alone,
			    // and the local network move records the block as (false, 0); only a replay passes
			    // the received Key as rollResult.
			    if (!RunTimeData.NetworkGame)
			    {
                    SlotManager.Instance.applyBonusBlock(slotToTest.PlayerOwn);
			    }
			    else if (IsNetworkConflicts == false)
			    {
                    SlotManager.Instance.applyBonusBlock(slotToTest.PlayerOwn);
                    LastConflicts.Add(targetSlot.Position, new KeyValuePair<bool, int>(false, 0));
			    }
                else
			    {
			        bool rollResult = NetworkConflicts[targetSlot.Position].Key;
                    SlotManager.Instance.applyBonusBlock(slotToTest.PlayerOwn, rollResult);
			    }
				AnimationManager.Instance.addPhase(
					"Destru", targetSlot, sPhase.eType.DESTRU, false, false, slotToTest, 0, arrowNum, false);
			}
			return true;
		}
	}
	
	/// <summary>
	/// BonusAtt adds half the attack rounded up, then BonusBlock adds a quarter, rounded up, of the
	/// already boosted value. Example: attack 7 with both flags gives 4, then ceil(11/4) = 3, for a
	/// bonus of 7.
	/// </summary>
	public static int getBonusAttack(Slot slot)
	{
		int attack = slot.Card.attack;
		int ret = 0;
		if (slot.BonusAtt == true)
		{
			ret = attack / 2;
			if ((ret * 2) != attack)
				ret += 1;
		}
		
		if (slot.BonusBlock == true)
		{
			int boostedAttack = attack + ret;
			int blockBonus = boostedAttack / 4;
			
			if (blockBonus * 4 != boostedAttack)
				blockBonus += 1;
			
			ret += blockBonus;
		}
		
		return ret;
	}

	/// <summary>
	/// Reads the bonus from the slot's State and the attack from a separately given card. State
	/// holds one value, so at most one bonus applies and the quarter is taken of the base: attack 7
	/// gives 4 on BONUS_ATT and 2 on DESTRU_BLOCK.
	/// </summary>
	public static int getBonusAttack(Slot slot, sCardData card)
	{
		int attack = card.attack;
		int ret = 0;
        int blockBonus = 0;
		if (slot.State == Slot.eStatus.BONUS_ATT)
		{
			ret = attack / 2;
			if ((ret * 2) != attack)
				ret += 1;
		}
		
		if (slot.State == Slot.eStatus.DESTRU_BLOCK)
		{
			blockBonus = attack / 4;
			if (blockBonus * 4 != attack)
				blockBonus++;
		}
		
		return ret + blockBonus;
	}
	
	/// <summary>
	/// Same stacking as the flag-based getBonusAttack, applied to defense: defense 5 with both
	/// flags gives 3, then ceil(8/4) = 2, for a bonus of 5.
	/// </summary>
	public static int getBonusDefense(Slot slot)
	{	
		int def = slot.Card.defense;
		int ret = 0;
		if (slot.BonusDef == true)
		{
			ret = def / 2;
			if ((ret * 2) != def)
				ret += 1;
		}
		
		if (slot.BonusBlock == true)
		{
			int boostedDefense = def + ret;
			int blockBonus = boostedDefense / 4;
			
			if (blockBonus * 4 != boostedDefense)
				blockBonus += 1;
			
			ret += blockBonus;
		}
		
		return ret;
	}
	/// <summary>
	/// Resolves the sorted conflicts in order and stops at the first loss with false; true means
	/// every entry was won or skipped.
	/// </summary>
	private bool attackCardWithConflict(Slot slotToTest, int i)
	{
        List<conflictData> conflict = getConflictInOrder(i, slotToTest);
		Slot targetSlot;
        for (int j = 0; j < conflict.Count; j++)
        {
            conflictData st = conflict[j];

            // Stored coordinates are one above the board position, hence the subtraction.
            targetSlot = SlotManager.Instance.getThisSlot(st.x - 1, st.y - 1);
            // A combo from an earlier win may already have turned this target, so a target now on
            // the attacker's side is skipped.
            if (targetSlot.PlayerOwn != slotToTest.PlayerOwn || Slot.eStatus.DESTRU_BLOCK == targetSlot.State)
            {
                if (resolveConflict(st.x, st.y, slotToTest, targetSlot, true, st.i) == false)
                {
                    return false;
                }
				// Counts toward achievements only when the attacker's PlayerOwn is true.
				if (slotToTest.PlayerOwn == true)
				{
					AchievementManager.addCardTurned();
				}
            }
        }
        return true;
	}
	
	/// <summary>
	/// Walks all eight directions from firstIndex, wrapping past 7, and keeps each in-range
	/// neighbour the card's arrow reaches that is an enemy card pointing back or a block. Each
	/// entry carries the win chance as its sort key, 100 for a block, and the start direction is
	/// flagged as chosen while a multi-conflict is pending.
	/// </summary>
	private List<conflictData> getConflictInOrder(int firstIndex, Slot slotToTest)
	{
		List<conflictData> ret = new List<conflictData>();
		
		int turn = firstIndex;
		conflictData conflict;
		
		do
		{
            int x = (int)(slotToTest.Position.x + _tabCoord[turn].x);
		    int y = (int)(slotToTest.Position.y + _tabCoord[turn].y);
			if (x < SlotManager.ROWS && x > -1 && y < SlotManager.COLUMNS && y > -1)
            {
                if (slotToTest.Card.directions[turn].attack || slotToTest.Card.directions[turn].attackPlus)
                {
                    // The post-increments leave x and y one above the slot's position, and those
                    // values go into the entry.
                    Slot slot = SlotManager.Instance.getThisSlot(x++, y++);
                    if ((slot.State == Slot.eStatus.CARD
						&& slot.PlayerOwn != slotToTest.PlayerOwn
                       && (slot.Card.directions[_tabCorresp[turn]].attack || slot.Card.directions[_tabCorresp[turn]].attackPlus))
						|| slot.State == Slot.eStatus.DESTRU_BLOCK)
                    {
                        {
                            conflict = new conflictData();

							conflict.x = x;
							conflict.y = y;
							conflict.i = turn;
							// Computing the chance also overwrites _animElem and _animElemVal.
							conflict.defense = Slot.eStatus.DESTRU_BLOCK == slot.State ?
								100 : getPourcentOfWin(slotToTest, slot);
							conflict.choose = ((_existingConflict) && (turn == firstIndex)) ? true : false;
							
							//bonus défense
							if (slot.BonusDef == true)
							{
								// Half the slot's base defense, rounded up, is added to the sort
								// key only, e.g. defense 5 adds 3; resolveConflict rates the fight
								// again.
								int bonusDef = slot.Card.defense / 2;
								if ((bonusDef * 2) != slot.Card.defense)
									bonusDef += 1;
								
								conflict.defense += bonusDef;
							}
							
							ret.Add(conflict);
                        }
                    }
                }
            }
            // Wraps 7 back to 0; the loop ends on returning to firstIndex after eight steps.
            if ((++turn) == 8) turn = 0;
        }
        while (turn != firstIndex);

        ret.Sort(conflictCompare);

        return ret;
	}
	
	/// <summary>
	/// Example with nothing chosen: keys 60, 100 and 85 sort as 85, 60, 100, highest first with 100
	/// last.
	/// </summary>
	public static int conflictCompare(conflictData one, conflictData two)
	{
		// On whichever side it is passed, the chosen one ranks first and a value of 100 last.
		if (one.choose != two.choose)
			return one.choose ? -1 : 1;
		
		if((one.defense == 100) != (two.defense == 100))
			return one.defense == 100 ? 1 : -1;
		else
			return two.defense - one.defense;
	}
	
    /// <summary>
    /// defense is a win chance plus any defense bonus, i the direction, and x and y the board
    /// position plus one.
    /// </summary>
    public struct conflictData
    {
        public int x;
        public int y;
        public int defense;
        public int i;
        public bool choose;
    }
	
	//// si la cellule juste d'a cotee est free on attaque.
	private bool attackCardWithoutConflict(Slot slotToTest, bool combo = false)
	{
		// Flips each in-range enemy card the card's arrows reach that has no arrow pointing back,
		// without a roll. getPourcentOfWin runs only to set the element flag for the FIGHT
		// animation. A NICE phase follows each capture unless this is a combo. Returns whether
		// anything flipped.
		int x, y;
		Slot targetSlot;
		bool ret = false;
		
		for (int i = 0; i < 8; ++i)
		{
            x = (int)(slotToTest.Position.x + _tabCoord[i].x);
            y = (int)(slotToTest.Position.y + _tabCoord[i].y);

            if (x < SlotManager.ROWS && x > -1 && y < SlotManager.COLUMNS && y > -1)
            {
                targetSlot = SlotManager.Instance.getThisSlot(x++, y++);
                if (slotToTest.Card.directions[i].attack || slotToTest.Card.directions[i].attackPlus)
                {
                    if (targetSlot.State == Slot.eStatus.CARD && targetSlot.PlayerOwn != slotToTest.PlayerOwn
                        && !targetSlot.Card.directions[_tabCorresp[i]].attack && !targetSlot.Card.directions[_tabCorresp[i]].attackPlus )
                    {                        
						getPourcentOfWin(slotToTest, targetSlot);
                        targetSlot.PlayerOwn = slotToTest.PlayerOwn;
                        AnimationManager.Instance.addPhase((_animElem) ? slotToTest.Card.animElem : slotToTest.Card.anime,
                            targetSlot, sPhase.eType.FIGHT, false, false, slotToTest, 0, i, false);
                        if (_animElem)
                            _animElem = false;

                        if (!combo)
                        {
                            AnimationManager.Instance.addPhase(String.Empty, null,
                                sPhase.eType.NICE, false, false, slotToTest, 0, i, false);
                        }
                        AnimationManager.Instance.addPhase("Reverse_13", targetSlot,
                            sPhase.eType.RETURN, false, false, slotToTest, 0, i, false);
						
						if(slotToTest.PlayerOwn == true)
						{
							AchievementManager.addCardTurned();
						}
                        ret = true;
                    }
                }
            }
		}
		
		return ret;
	}
	
	/// <summary>
	/// After a conflict win, the captured card first takes its undefended neighbours as above, then
	/// every other enemy card its arrows reach whose chance is above 50, pointing back or not,
	/// again without a roll. These captures start no further combos, and one COMBO phase is added
	/// if anything fell.
	/// </summary>
	private void launchCombo(Slot slotToTest)
	{
		int x, y;
		Slot targetSlot;
        bool addComboText = attackCardWithoutConflict(slotToTest, true);

		for (int i = 0; i < 8; ++i)
		{
            x = (int)(slotToTest.Position.x + _tabCoord[i].x);
            y = (int)(slotToTest.Position.y + _tabCoord[i].y);

            if (x < SlotManager.ROWS && x > -1 && y < SlotManager.COLUMNS && y > -1)
            {
                targetSlot = SlotManager.Instance.getThisSlot(x++, y++);
                if (slotToTest.Card.directions[i].attack || slotToTest.Card.directions[i].attackPlus)
                {
                    if (targetSlot.State == Slot.eStatus.CARD && targetSlot.PlayerOwn != slotToTest.PlayerOwn
                        && getPourcentOfWin(slotToTest, targetSlot) > 50)
                    {
                        targetSlot.PlayerOwn = slotToTest.PlayerOwn;
						if(slotToTest.PlayerOwn == true)
						{
							AchievementManager.addCardTurned();
						}
                        AnimationManager.Instance.addPhase(
							(_animElem) ? slotToTest.Card.animElem : slotToTest.Card.anime, 
							targetSlot, sPhase.eType.FIGHT, true, false, slotToTest, _animElemVal, i, true);
                        if (_animElem)
                            _animElem = false;

                        AnimationManager.Instance.addPhase("Reverse_13", 
							targetSlot, sPhase.eType.RETURN, false, false, slotToTest, 0, i, false);
                        addComboText = true;
                    }
                }
            }
		}

        if (addComboText)
        {
            AnimationManager.Instance.addPhase(String.Empty,
                null, sPhase.eType.COMBO, false, false, slotToTest, 0, 0, false);
        }
	}
	
	/// <summary>
	/// Adds slot bonuses to both sides, then the element rule, then double arrows, then the static
	/// formula. For elem_type 1 to 4 the attacker adds its elem when the defender's type is one
	/// below its own (1 beats 4), and the defender adds its elem when its type is one above the
	/// attacker's. The tutorial returns 100 before double arrows.
	/// </summary>
	public int getPourcentOfWin(Slot attackSlot, Slot defenseSlot)
    {        
		// get the atk and def total.
        int attack = attackSlot.Card.attack + getBonusAttack(attackSlot);
		int defense = defenseSlot.Card.defense + getBonusDefense(defenseSlot);

        int eltAtt = attackSlot.Card.elem_type - 1;
        int eltDef = defenseSlot.Card.elem_type - 1;

        // Cleared first so the flags describe only this pair.
        _animElemVal = 0;
        _animElem = false;

        if (eltAtt == 0) eltAtt = 4;
        if (eltDef == 0) eltDef = 4;

        if (eltAtt == defenseSlot.Card.elem_type)
        {
            _animElem = true;
            _animElemVal = 1;
            attack += attackSlot.Card.elem;
        }
        else if (eltDef == attackSlot.Card.elem_type)
        {
            defense += defenseSlot.Card.elem;
            _animElemVal = -1;
        }

        if (RunTimeData.InTuto)
            return 100;

        detectDoubleArrow(ref attack, ref defense, attackSlot.Card, attackSlot, defenseSlot);

        return getPourcentOfWin(attack, defense);
    }

    /// <summary>
    /// Rates a card given apart from the slot it attacks from, with bonuses from that slot's State.
    /// Unlike the Slot overload it neither clears the element flags nor sets _animElemVal, and the
    /// tutorial check only happens in the static overload.
    /// </summary>
    public int getPourcentOfWin(sCardData attackCard, Slot attackSlot, Slot defenseSlot)
    {
        // get the atk and def total.
        int attack = attackCard.attack + getBonusAttack(attackSlot, attackCard);
        int defense = defenseSlot.Card.defense + getBonusDefense(defenseSlot);

        int eltAtt = attackCard.elem_type - 1;
        int eltDef = defenseSlot.Card.elem_type - 1;

        if (eltAtt == 0) eltAtt = 4;
        if (eltDef == 0) eltDef = 4;

        if (eltAtt == defenseSlot.Card.elem_type)
        {
            _animElem = true;
            attack += attackCard.elem;
        }
        else if (eltDef == attackCard.elem_type)
        {
            defense += defenseSlot.Card.elem;
        }

        detectDoubleArrow(ref attack, ref defense, attackCard, attackSlot, defenseSlot);

        return getPourcentOfWin(attack, defense);
    }

    /// <summary>
    /// Chance = a^4 / (a^4 + d^4) * 100 after simplifying, e.g. attack 6 and defence 3 give
    /// 1296/1377 = 94. A zero on both sides gives NaN, and a zero on one side gives a division by zero.
    /// </summary>
    public static int getPourcentOfWin(int attack, int defense)
    {
        int attackPow = attack * attack;
        int defensePow = defense * defense;
        float divAtk = (float)attackPow / (float)defensePow;
        float divDef = (float)defensePow / (float)attackPow;
        float res = (divAtk / (divAtk + divDef)) * 100;

        #region IF SPECIAL
        if (RunTimeData.InTuto)
            return 100;

        // Offline outside missions, gameMod 1 removes the roll. A chance above 50.5 becomes 95,
        // which resolveConflict raises to 100. Anything else becomes 0, which still wins when rand
        // is 0.
        if (!RunTimeData.NetworkGame && !RunTimeData.InMission && RunTimeData.BattleParam != null &&
            RunTimeData.BattleParam.gameMod == 1)
        {
            return getNoRollPercent(res);
        }
        #endregion
        // Truncates, so 94.1 gives 94.
        return (int)res;
    }

    /// <summary>
    /// An attackPlus arrow aimed straight at the other slot adds a quarter, rounded down, to that
    /// side: attack 10 becomes 12. The defender is checked through the opposite index, which over
    /// the loop still covers all eight directions.
    /// </summary>
    private void detectDoubleArrow(ref int valAttack, ref int valDefense, sCardData cardAttack, Slot attackSlot,
        Slot defenseSlot)
    {
        bool isAttackInDoubleArrow = false;
        bool isDefenseInDoubleArrow = false;
        for (int i = 0; i < 8; ++i)
        {
            if (cardAttack.directions[i].attackPlus)
            {
                if (attackSlot.Position.x + Mathf.RoundToInt(_tabCoord[i].x) == defenseSlot.Position.x)
                {
                    if (attackSlot.Position.y + Mathf.RoundToInt(_tabCoord[i].y) == defenseSlot.Position.y)
                    {
                        isAttackInDoubleArrow = true;
                    }
                }
            }

            if (defenseSlot.Card.directions[_tabCorresp[i]].attackPlus)
            {
                if (defenseSlot.Position.x + Mathf.RoundToInt(_tabCoord[_tabCorresp[i]].x) == attackSlot.Position.x)
                {
                    if (defenseSlot.Position.y + Mathf.RoundToInt(_tabCoord[_tabCorresp[i]].y) == attackSlot.Position.y)
                    {
                        isDefenseInDoubleArrow = true;
                    }
                }
            }
        }

        if (isAttackInDoubleArrow)
        {
            valAttack = valAttack + (valAttack / 4);
        }
        if (isDefenseInDoubleArrow)
        {
            valDefense = valDefense + (valDefense / 4);
        }
    }

    private static int getNoRollPercent(float percent)
    {
        return ((percent > 50.5f) ? 95 : 0);
    }
	
	/// <summary>
	/// Direction from the placed card to the chosen slot; 0 when no multi-conflict is pending or
	/// the chosen slot is not adjacent.
	/// </summary>
	private int getIndexForLaunchAttack()
	{
		if (!_existingConflict) return 0;
		
		for (int i=0; i<8; ++i)
		{
			if (_cardOnBoard.Position.x + _tabCoord[i].x == _cardChooseForConflict.Position.x)
			{
				if (_cardOnBoard.Position.y + _tabCoord[i].y == _cardChooseForConflict.Position.y)
				{
					return i;
				}
			}
		}
		
		return 0;
	}
}
