/*
 * A hand card that the player drags onto the 4x4 board. The hover feedback runs only while a drag
 * is in progress, the static Lock is off and the game is not in the tutorial. Each time the
 * hovered slot changes, the arrow colours are reset, a green or red overlay moves onto the slot,
 * and possible conflicts with opposing cards are marked, with win percentages in most modes. On
 * release, the card goes into the hovered slot if that slot accepts it. That scores a point, flags
 * the human turn as played and hides the card. The hand is repositioned in every case.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameDragableCard : CardDragable
{
	/// <summary>
	/// These are the stats used for play. When the card is above its minimum level, this holds the
	/// result of Clone() raised by the level bonus.
	/// </summary>
	private sCardData	_data;
	/// <summary>
	/// Lock is static, so it gates hover feedback for every hand card at once. It starts locked.
	/// </summary>
	public static bool Lock = true;

	private Slot _overedSlot;								/* slot where we are over (or we think) */
	private Slot[,] _slots;									/* all our slots */
	private List<Transform> _instantiatedPercentText;	/* List of the percent of victory for a possible card position */
	/// <summary>
	/// Holds the opposing cards' direction displays that were painted red, so that razAllArrow can
	/// reset them.
	/// </summary>
	private List<DirectionDisplay> _cardToRaz;

	public Transform PercentTextPrefab;
	/// <summary>
	/// The overlay is found by name in Start. It is parked at z -15 while no slot is hovered.
	/// </summary>
	private GameObject _slotOverlay;
	
	private bool _activated = true;

	public InGameDragableCard() : base() {
		_instantiatedPercentText = new List<Transform> ();
		_cardToRaz = new List<DirectionDisplay> ();
	}
	
	protected override void Start() {
		_slotOverlay = GameObject.Find ("SlotOverlay");
		base.Start ();
	}

	public override void setData(sPlayerCard cardInfo) {
		// Outside the tutorial, each level above level_min adds one to both attack and defense.
		// For example, level 5 with level_min 3 gives +2 to each.
		if (! RunTimeData.InTuto && cardInfo.Level > cardInfo.Card.level_min) {
			int diff = cardInfo.Level - cardInfo.Card.level_min;
			_data = cardInfo.Card.Clone();
			_data.attack += diff;
			_data.defense += diff;
			base.setData(_data);
		} else {
			_data = cardInfo.Card;
			base.setData (cardInfo);
		}	
		transform.GetComponent<tk2dClippedSpriteSample> ().spriteId = transform.GetComponent<tk2dClippedSpriteSample> ().GetSpriteIdByName(cardInfo.Card.special ? "template_bleu_special" : "Template base bleu");
	}

	public sCardData Data
	{
		get {
			return _data;
		}
		set {
			_data = value;
		}
	}

	public bool Activated
	{
		get {
			return _activated;
		}
		set {
			_activated = value;
		}
	}

	public override void onDrop(CardDragable card) {
		/* On laisse la meme bonne vieille implementation du CardDragable classique */
		base.onDrop (card);
	}

	/// <summary>
	/// Runs the release logic as if the card were dropped at the current pointer position.
	/// </summary>
	public void autoPlay() {
		mouseUpProcess ();
	}

	/// <summary>
	/// Despawns the previous percent labels, then checks each of the eight directions the card
	/// attacks, but only when the hovered slot is free or a bonus slot.
	/// </summary>
	private void DrawConflictsPercent() {
		foreach (Transform transf in _instantiatedPercentText) {
			PoolManager.Pools["Game"].Despawn(transf);
		}
		_instantiatedPercentText.Clear ();
		
		if (_overedSlot != null) {
			if (_overedSlot.State == Slot.eStatus.FREE || _overedSlot.State == Slot.eStatus.BONUS_ATT || _overedSlot.State == Slot.eStatus.BONUS_DEF) {
				for (int i = 0; i < 8; ++i) {
					if (_data.directions[i].attack || _data.directions[i].attackPlus) {
						/* Conflit possible avec une case posee */
						Vector2 targetCoord = ConflictManager.Instance.TabCoord[i];
						// TabCoord[i] is the neighbour offset for direction i. For example,
						// hovering (1,3) with offset (0,1) gives (1,4), which is off the 0..3
						// board, so that direction is skipped.
						int posX = (int)(_overedSlot.Position.x + targetCoord.x);
						int posY = (int)(_overedSlot.Position.y + targetCoord.y);
						
						if (posX > 3 || posX < 0 || posY > 3 || posY < 0) {
							continue ;
						}
						Slot target = SlotManager.Instance.getThisSlot(posX, posY);
						// Only occupied slots that the player does not own can produce a conflict.
						if (target.PlayerOwn) {
							continue ;
						}
						if (target.State != Slot.eStatus.CARD) {
							continue ;
						}
						int inv = ConflictManager.Instance.InvertDirectionCorresp[i];
						sCardData targetData = target.Card;
						// A conflict needs the target to attack back along the opposite direction,
						// InvertDirectionCorresp[i]. In that case both arrows turn red. Otherwise
						// only this card's arrow turns green.
						if (targetData.directions[inv].attack || targetData.directions[inv].attackPlus) {
							// Percent labels are skipped only in a local game outside missions
							// whose BattleParam has gameMod 1.
							if (RunTimeData.NetworkGame || RunTimeData.InMission || RunTimeData.BattleParam == null || RunTimeData.BattleParam.gameMod != 1) {
								Transform trans = PoolManager.Pools["Game"].Spawn (PercentTextPrefab);
								trans.transform.position = new Vector3 (target.transform.position.x, target.transform.position.y, - 5f);
								int pct = ConflictManager.Instance.getPourcentOfWin(_data, _overedSlot, target);
								trans.GetComponent<tk2dTextMesh> ().text = pct.ToString () + "%";
								trans.GetComponent<tk2dTextMesh>().Commit();
								_instantiatedPercentText.Add (trans);
							}
							transform.FindChild("MonsterImg").GetComponent<DirectionDisplay>().setRed(i, true);
							DirectionDisplay dispd = target.transform.FindChild("CardBG").FindChild("MonsterImg").GetComponent<DirectionDisplay>();
							dispd.setRed(inv, true);
							_cardToRaz.Add(dispd);
						} else {
							transform.FindChild("MonsterImg").GetComponent<DirectionDisplay>().setGreen(i, true);
						}
					}
				}
			}
		}

	}

	
	/// <summary>
	/// Stores the first slot under the pointer in _overedSlot. It returns true only when that slot
	/// differs from the previous one. Leaving the board also counts as a change and sets
	/// _overedSlot to null.
	/// </summary>
	private bool OveredSlotChanged() {
		for (int i = 0; i < SlotManager.ROWS; ++i) {
			for (int j = 0; j < SlotManager.COLUMNS; ++j) {
				if (_slots[i, j].IsMouseOver()) {
					if (_overedSlot != _slots[i, j]) {
						_overedSlot = _slots[i, j];
						return true;
					}
					return false;
				}
			}
		}
		if (_overedSlot == null) {
			return false;
		}
		_overedSlot = null;
		return true;
	}

	public void ClearPercentText() {
		foreach(Transform t in _instantiatedPercentText) {
			PoolManager.Pools["Game"].Despawn(t);
		}
		_instantiatedPercentText.Clear();
	} 

	/// <summary>
	/// A free or bonus slot gets a green overlay, and any other slot gets a red one. With no
	/// hovered slot, the overlay is parked at z -15.
	/// </summary>
	private void DrawSlotOverlay() {
		if (_overedSlot == null) {
			_slotOverlay.transform.position = new Vector3(0f, 0f, -15f);
		}
		else if (_overedSlot.State == Slot.eStatus.FREE || _overedSlot.State == Slot.eStatus.BONUS_ATT || _overedSlot.State == Slot.eStatus.BONUS_DEF) {
			_slotOverlay.GetComponent<tk2dSprite>().color = new Color(42f / 255f, 199f / 255f, 42f / 255f);
			_slotOverlay.transform.position = new Vector3(_overedSlot.transform.position.x, _overedSlot.transform.position.y, 0.9f);
		}
		else {
			_slotOverlay.GetComponent<tk2dSprite>().color = Color.red;
			_slotOverlay.transform.position = new Vector3(_overedSlot.transform.position.x, _overedSlot.transform.position.y, 0.9f);
		}
	}

	protected override void Update () {
		if (RunTimeData.InTuto == false && ! Lock) {
			// On verifie si DragInProcess,  
			if (DragInProcess) {
				// On initialize notre liste de slot la premiere fois
				if (_slots == null) {
					// The slot grid is cached on the first drag frame.
					_slots = SlotManager.Instance.Slots;
				}
				// Si le slot actuel a change, on initialize et on dessine les percents
				if (OveredSlotChanged()) {
					// The order matters here: the card's own arrows and the opposing arrows are
					// cleared before the new conflicts are painted.
					transform.FindChild("MonsterImg").GetComponent<DirectionDisplay>().razColor();
					razAllArrow();
					DrawSlotOverlay();
					DrawConflictsPercent();
				}
			}
		}
		base.Update ();
	}

	protected override void mouseDownProcess() {
		// The card moves 3 units toward negative z when picked up. The release sets its local z
		// back to 0.
		transform.position += new Vector3 (0f, 0f, - 3f);
		base.mouseDownProcess ();
	}
	
	protected override void mouseUpProcess() {
		_slotOverlay.transform.position = new Vector3 (0f, 0f, - 15f);
		ClearPercentText ();
		razAllArrow ();
		// Slot objects are named Slot11 to Slot44 with 1-based indices. The first slot under the
		// pointer decides the drop, whether or not setData accepts the card.
		for (int i = 1; i < 5; ++i) {
			for (int j = 1; j < 5; ++j) {
				Transform slotTransform = GameObject.Find("Slot" + i.ToString() + j.ToString()).transform;
				if (slotTransform.GetComponent<Slot>().IsMouseOver()) {
					if (slotTransform.GetComponent<Slot>().setData(this._data)) {
						SoundManager.Instance.playSFX ("CartePosee");
						// On success, RealPlayer.Play is flagged for this turn, the slot is handed
						// to ConflictManager, the card is hidden and the player's count rises by
						// one.
						GameObject.Find ("GameCore").GetComponent<Game> ().RPlayer.Played = true;
						ConflictManager.Instance.CardOnBoard = slotTransform.GetComponent<Slot> ();
						transform.gameObject.SetActive(false);
						GameObject.Find("Cards").GetComponent<Scroller>().repositionScroller();
						RoundManager.Instance.putCardJ1 (); 
					}
					break;
				}
			}
		}
		GameObject.Find ("Cards").GetComponent<Scroller> ().inGameReinitializePosition ();
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0);
		base.mouseUpProcess ();
	}
	/// <summary>
	/// Resets only the opposing displays collected while hovering. The card's own arrows are reset
	/// separately in Update.
	/// </summary>
	public void razAllArrow() {
		foreach(DirectionDisplay dispd in _cardToRaz) {
			dispd.razColor();
		}
		_cardToRaz.Clear();
	}
}
