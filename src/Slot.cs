using UnityEngine;

public class Slot : Button {

	/// <summary>Status du slot, détermine quel image afficher et comment gérer le slot</summary>
	private eStatus _state;

	private enum eGObjType{TXTATT, TXTDEF, TXTELEM, MONSTERIMG}

	/// <summary>
	/// 0-> free
	/// 1-> block
	/// 2-> destru block
	/// 3-> bonus att
	/// 4-> bonus def
	/// </summary>
	private string[,] _resources;

	/// <summary>Pour eviter de l'initialiser à chaque fois</summary>
	private bool _init;

	/// <summary>La carte visible sur le board</summary>
	private sCardData _card;

	/// <summary>Indique si la carte a un bonus en attaque lors de son placement sur un bonus</summary>
	private bool _bonusAtt;

	/// <summary>Indique si la carte a un bonus en défense lors de son placement sur un bonus</summary>
	private bool _bonusDef;

	/// <summary>Indique si l'emplacement de la carte est un bonus de blocage</summary>
	private bool _bonusBlock;
	public bool BonusBlock {
		get {return _bonusBlock;}
		set {_bonusBlock = value; }
	}

	/// <summary>Liste des objets affichés sur le board ( textes, images )</summary>
	private Transform[] _object;

	/// <summary>Status de l'emplacement du board</summary>
	public eStatus State {
		get {return _state;}
		set {_state = value;}
	}

	/// <summary>A qui appartient l'emplacement</summary>
	private bool _playerOwn = true;
	public bool PlayerOwn {
		get {return _playerOwn;}
		set {_playerOwn = value;}
	}

	private Vector2 _position;
	public Vector2 Position {
		get {return _position;}
		set {_position = value;}
	}

	public sCardData Card {
		get {return _card;}
	}

	public bool BonusAtt {
		get { return _bonusAtt; }
	}

	public bool BonusDef {
		get { return _bonusDef; }
	}

	public int RealAttackVal {
		get {return int.Parse(transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().text);}
	}

	public int RealDefenseVal {
		get {return int.Parse(transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().text);}
	}
	
	public bool setData(sCardData data)
	{
		// Tutorial drops on the player's turn are refused unless the slot glows; outside the
		// tutorial only one card may be dropped per turn, tracked by
		// SlotManager.CardDragOnThisTurn.
		if ((RunTimeData.InTuto && Game.playerTurn && _state != eStatus.GLOW)
			|| (!RunTimeData.InTuto && SlotManager.Instance.CardDragOnThisTurn))
			return false;
		// Only free, bonus or tutorial-glow slots accept a card; BLOCK, DESTRU_BLOCK and CARD
		// slots reject it and leave the turn flag untouched.
		if(_state == eStatus.FREE || _state == eStatus.BONUS_ATT || _state == eStatus.BONUS_DEF || _state == eStatus.GLOW)
		{
			// The turn flag is set before any display work, so a second drop in the same turn is
			// refused.
			SlotManager.Instance.CardDragOnThisTurn = true;
			_card = data;
			setNewStatBox();
			// The bonus colour is read from _state before it is overwritten with CARD below;
			// moving these checks after that assignment would lose the bonus.
			if(_state == eStatus.BONUS_ATT)
			{
				transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().color = Color.green;
				transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>().Commit();
			}
			if(_state == eStatus.BONUS_DEF)
			{
				transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().color = Color.green;
				transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>().Commit();
			}

			_bonusAtt = _state == eStatus.BONUS_ATT ? true : false;
			_bonusDef = _state == eStatus.BONUS_DEF ? true : false;

			_state = eStatus.CARD;
			transform.FindChild("CardBG").FindChild("MonsterImg").GetComponent<DirectionDisplay>().selectDisplay(data);
			displayCard();

			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Active l'appel à la boite de carte lors de l'ajout d'une carte
	/// </summary>
	public void setNewStatBox()
	{
		RunTimeData.PlayerCard = new sPlayerCard();
		RunTimeData.PlayerCard.Card = _card;
		// Level is level_min plus the attack gained over the base card in RunTimeData.CardData;
		// for example, base attack 3, current attack 5 and level_min 1 give level 3.
		RunTimeData.PlayerCard.Level = _card.level_min + (_card.attack - RunTimeData.CardData[_card.id].attack);
		RunTimeData.NewPlayerCardSelect = true;
	}

	/// <summary>
	/// Modifier le visuel d'une carte quand les stats changent après un clash
	/// </summary>
	public void setNewData()
	{
		displayCard();
	}

	/// <summary>
	/// Au clash, affichage d'une carte sans bordure
	/// </summary>
	public void setNewDataForBlock()
	{
		displayCardWithoutBG();
	}

	/// <summary>
	/// Afficher un Slot en mode block avec le bon sprite
	/// </summary>
	/// <param name="index">Numéro du block dans le tableau</param>
	public void displayBlock(int index)
	{
		// The sprite table and child objects are built on first use only, so displayBlock must run
		// before anything that reads _object.
		if(!_init)
			init();

		// CARD and GLOW slots have no terrain sprite here; their current sprite is kept.
		switch(_state)
		{
		case eStatus.FREE :
			// index selects the theme row of _resources (0 to 6); the column matches the state
			// order given in the _resources summary.
			modifySprite(_resources[index,0]);
			break;
		case eStatus.BLOCK :
			modifySprite(_resources[index,1]);
			break;
		case eStatus.DESTRU_BLOCK :
			modifySprite(_resources[index,2]);
			break;
		case eStatus.BONUS_ATT :
			modifySprite(_resources[index,3]);
			break;
		case eStatus.BONUS_DEF :
			modifySprite(_resources[index,4]);
			break;
		}
	}

	/// <summary>
	/// Le slot brille ( partie tuto seulement )
	/// </summary>
	public void glow()
	{
		_state = Slot.eStatus.GLOW;
		transform.GetComponent<tk2dSprite>().spriteId = transform.GetComponent<tk2dSprite>().GetSpriteIdByName("emplacement_vide_glow");
	}

	/// <summary>
	/// Met le texte attaque en rouge si le slot a un terrain ennemi adjacent
	/// </summary>
	/// <param name="val">Rouge ou pas</param>
	public void setAttackRed(bool val)
	{
		tk2dTextMesh textMesh = transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>();
		// Red for a threat takes priority; otherwise the text stays green while a block or attack
		// bonus applies, so clearing the threat does not drop the bonus colour.
		textMesh.color = val ? Color.red : (_bonusBlock || _bonusAtt ? Color.green : Color.white);
		textMesh.Commit();
	}

	/// <summary>
	/// Met le texte defense en rouge si le slot a un terrain ennemi adjacent
	/// </summary>
	/// <param name="val">Rouge ou pas</param>
	public void setDefenseRed(bool val)
	{
		tk2dTextMesh textMesh = transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>();
		// Same priority as attack: red first, then green for a block or defence bonus, then white.
		textMesh.color = val ? Color.red : (_bonusBlock || _bonusDef ? Color.green : Color.white);
		textMesh.Commit();
	}

	/// <summary>
	/// Met le texte elemental en rouge si le slot a un terrain ennemi adjacent
	/// </summary>
	/// <param name="val">Rouge ou pas</param>
	public void setElemRed(bool val)
	{
		tk2dTextMesh textMesh = transform.FindChild("ElemValue").GetComponent<tk2dTextMesh>();
		textMesh.color = val ? Color.red : Color.white;
		textMesh.Commit();
	}

	/// <summary>
	/// Sort une des fleches de direction en rouge si le slot a un terrain ennemi adjacent
	/// </summary>
	/// <param name="num">Num de la fleche</param> 1 - 8 horaire plateau
	/// <param name="activate">Active ou désactive la fleche</param>
	public void setArrowRed(int num, bool activate, bool green = false)
	{
		if (green)
			transform.FindChild("CardBG").FindChild("MonsterImg").GetComponent<DirectionDisplay>().setGreen(num, activate);
		else
			transform.FindChild("CardBG").FindChild("MonsterImg").GetComponent<DirectionDisplay>().setRed(num, activate);
	}

	/// <summary>
	/// Modifier un sprite du Slot
	/// </summary>
	/// <param name="spriteName">Nom du sprite à modifier</param>
	private void modifySprite(string spriteName)
	{
		transform.GetComponent<tk2dSprite>().spriteId = transform.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
	}

	/// <summary>
	/// Affiche ou pas les objets enfants du Slot
	/// </summary>
	/// <param name="val">Valeur d'affichage</param>
	public void setChildVisible(bool val)
	{
		// Five entries: the three texts, CardBG and MonsterImg, matching the array built in
		// initObjectTransform.
		for(int i = 0; i < 5; i++)
		{
			_object[i].renderer.enabled = val;
		}

		// The terrain sprite and the card children are shown exclusively: showing the card hides
		// the slot sprite.
		transform.GetComponent<tk2dSprite>().enabled = !val;
	}

	/// <summary>
	/// Charger les objets rendus visibles lors de l'ajout d'une carte
	/// </summary>
	public void initObjectTransform()
	{
		_object = new Transform[5];
		_object[(int)eGObjType.TXTATT] = transform.FindChild("AttackValue");
		_object[(int)eGObjType.TXTDEF] = transform.FindChild("DefenseValue");
		_object[(int)eGObjType.TXTELEM] = transform.FindChild("ElemValue");
		_object[(int)eGObjType.MONSTERIMG] = transform.FindChild("CardBG");
		// MonsterImg takes the slot after MONSTERIMG, which is why the array has five entries for
		// four enum values.
		_object[(int)eGObjType.MONSTERIMG + 1] = transform.FindChild("CardBG").FindChild("MonsterImg");
	}

	/// <summary>
	/// Stockage tableaux des sprites block pour chaque theme
	/// </summary>
	private void init()
	{
		// Seven theme rows by five state columns; column order must match the switch in
		// displayBlock.
		_resources = new string[7,5];
		_resources[0,0] = "Free";
		_resources[0,1] = "Block";
		_resources[0,2] = "BlockDest";
		_resources[0,3] = "BonusAtt";
		_resources[0,4] = "BonusDef";
		_resources[1,0] = "grassfree";
		_resources[1,1] = "grassblock";
		_resources[1,2] = "grassdestr";
		_resources[1,3] = "grassatt";
		_resources[1,4] = "grassdef";
		_resources[2,0] = "icefree";
		_resources[2,1] = "icebloc";
		_resources[2,2] = "icedestr";
		_resources[2,3] = "iceatt";
		_resources[2,4] = "icedef";
		_resources[3,0] = "sandfree";
		_resources[3,1] = "sandbloc";
		_resources[3,2] = "sanddestr";
		_resources[3,3] = "sandatt";
		_resources[3,4] = "sanddef";
		_resources[4,0] = "feufree";
		_resources[4,1] = "feubloc";
		_resources[4,2] = "feudestr";
		_resources[4,3] = "feuatt";
		_resources[4,4] = "feudef";
		_resources[5,0] = "stonefree";
		_resources[5,1] = "stonebloc";
		_resources[5,2] = "stonedestr";
		_resources[5,3] = "stoneatt";
		_resources[5,4] = "stonedef";
		_resources[6,0] = "azadarfree";
		_resources[6,1] = "azadarbloc";
		_resources[6,2] = "azadardestr";
		_resources[6,3] = "azadaratt";
		_resources[6,4] = "azadardef";

		// The GuettoGround object skips the card child setup, so _object stays null there and the
		// card display methods cannot be used on it.
		if(!gameObject.name.Equals("GuettoGround"))
		{
			initObjectTransform();
			setChildVisible(false);
			transform.FindChild("CardBG").FindChild("MonsterImg").GetComponent<DirectionDisplay>().unSetAll();
		}

		_init = true;
	}

	/// <summary>Afficher les objets d'une carte</summary>
	private void displayCard()
	{
		displayCardWithoutBG();
		displayBGCard();
	}

	/// <summary>Afficher les objets d'une carte sans la BG dépendant du propriétaire</summary>
	private void displayCardWithoutBG()
	{
		int bonus;

		int att;
		int def;

		bonus = ConflictManager.getBonusAttack(this);
		// The displayed values include the bonuses from ConflictManager, so RealAttackVal and
		// RealDefenseVal read these totals, not the raw card stats.
		att = _card.attack + bonus;
		bonus =  ConflictManager.getBonusDefense(this);
		def = _card.defense + bonus;

		setChildVisible(true);
		_object[(int)eGObjType.TXTATT].GetComponent<tk2dTextMesh>().text = att.ToString();
		_object[(int)eGObjType.TXTDEF].GetComponent<tk2dTextMesh>().text = def.ToString();
		_object[(int)eGObjType.TXTELEM].GetComponent<tk2dTextMesh>().text = _card.elem.ToString();

		_object[(int)eGObjType.TXTATT].GetComponent<tk2dTextMesh>().Commit();
		_object[(int)eGObjType.TXTDEF].GetComponent<tk2dTextMesh>().Commit();
		_object[(int)eGObjType.TXTELEM].GetComponent<tk2dTextMesh>().Commit();

		// The monster sprite is looked up by the card's name, so the sprite collection needs a
		// sprite with exactly that name.
		_object[(int)eGObjType.MONSTERIMG + 1].GetComponent<tk2dSprite>().spriteId = _object[(int)eGObjType.MONSTERIMG + 1].GetComponent<tk2dSprite>().GetSpriteIdByName(_card.name);
	}

	/// <summary>Affiche la BG spécifique de la carte selon le propriétaire</summary>
	private void displayBGCard()
	{
		// Blue templates mark the player's cards and red templates the opponent's, with a separate
		// pair for special cards.
		if(_card.special)
			_object[(int)eGObjType.MONSTERIMG].GetComponent<tk2dSprite>().spriteId = _playerOwn ? 
				_object[(int)eGObjType.MONSTERIMG].GetComponent<tk2dSprite>().GetSpriteIdByName("template_bleu_special") :
					_object[(int)eGObjType.MONSTERIMG].GetComponent<tk2dSprite>().GetSpriteIdByName("template_rouge_special");
		else
			_object[(int)eGObjType.MONSTERIMG].GetComponent<tk2dSprite>().spriteId = _playerOwn ? 
				_object[(int)eGObjType.MONSTERIMG].GetComponent<tk2dSprite>().GetSpriteIdByName("Template base bleu") :
					_object[(int)eGObjType.MONSTERIMG].GetComponent<tk2dSprite>().GetSpriteIdByName("Template base");
	}

	/// <summary>
	/// Indica la carte pour un clash ennemi
	/// </summary>
	protected override void ActivateButton ()
	{
		// In the tutorial the card with id 203 cannot be chosen for a clash.
		if(RunTimeData.InTuto && _card.id == 203)
			return;

		// The card that started the clash cannot be chosen as its own opponent.
		if(this ==ConflictManager.Instance.CardOnBoard)
			return;

		ConflictManager.Instance.CardChooseForConflict = this;

		// After a choice every slot of the 4 by 4 board becomes unclickable, so only one card is
		// picked per clash.
		for(int i = 0; i < SlotManager.ROWS; i++)
		{
			for(int j = 0; j < SlotManager.COLUMNS; j++)
			{
				SlotManager.Instance.getThisSlot(i,j)._clicable = false;
			}
		}

		SlotManager.Instance.disableConflictImg();

	}

	public enum eStatus{FREE, BLOCK, DESTRU_BLOCK, CARD, BONUS_ATT, BONUS_DEF, GLOW}
}
