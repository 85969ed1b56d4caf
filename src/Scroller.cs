/*
 * Holds the player's five card slots in a vertical column that the pointer can drag up and down
 * inside a strip on the right of the screen. Start loads the deck, or a fixed tutorial hand, into
 * the slots. Update tracks press, drag and release and shifts every slot by the drag distance,
 * within set limits. _currentPixelMove keeps the total scroll offset so that the reset methods can
 * put cards back at their base positions plus that offset. The other public methods act only on
 * active slots: they lock, highlight, clear or re-lay out the cards.
 */
using UnityEngine;

public class Scroller : Entity {
	public bool 		_inGame;

	private bool 		_inScrolling;
	private bool		_needScrolling = true;
	private Vector3 	_saveOldPosition;
	private GameObject[] _playerMain;
	private float		_currentPixelMove;
	private bool		_nbCardInit;

	/// <summary>
	/// Base y positions for the re-layout, indexed by row (0 for an even card count, 1 for an odd
	/// one) and by a start column that repositionScroller picks.
	/// </summary>
	private int[,]		_cardY;

	private float		_maxY;
	private float		_minY;

	protected override void Start () {
		// Limits on the total scroll offset, taken from the adapted y of plus and minus 320 units.
		_maxY = Entity.adaptPosition(0.0f, 320.0f, 0.0f).y;
		_minY = Entity.adaptPosition(0.0f, -320.0f, 0.0f).y;

		_inScrolling = false;
		_nbCardInit = false;
		_playerMain = new GameObject[5];

		_playerMain[0] = transform.FindChild("DeckCard1").gameObject;
		_playerMain[1] = transform.FindChild("DeckCard2").gameObject;
		_playerMain[2] = transform.FindChild("DeckCard3").gameObject;
		_playerMain[3] = transform.FindChild("DeckCard4").gameObject;
		_playerMain[4] = transform.FindChild("DeckCard5").gameObject;

		_cardY = new int[2,4];
		_cardY[0, 0] = 1320;
		_cardY[0, 1] = 940;
		_cardY[0, 2] = 560;
		_cardY[0, 3] = 180;

		_cardY[1, 0] = 1130;
		_cardY[1, 1] = 750;
		_cardY[1, 2] = 370;

		if (RunTimeData.InTuto == true) {
			loadTutoDeckCard();
		}
		else {
			try {
				loadDeckCard();
			}
			catch (System.Exception){
				// On any load failure, the save is repaired and the load is tried once more; a
				// second failure is not caught.
				RunTimeData.saveGameFromDeckCrash();
				loadDeckCard();

			}
		}
	}

	public float CurrentPixelMove
	{
		get { return _currentPixelMove; }
	}

	/// <summary>
	/// Each card goes back to its initial position and then has the current scroll offset added
	/// back, so it stays in line with the scrolled column.
	/// </summary>
	public void reinitializePosition() {
		for (int i = 0; i < 5; i++) {
			_playerMain[i].GetComponent<CardDragableScroller>().initPosition();
			_playerMain[i].transform.position += new Vector3(0.0f, _currentPixelMove, 0.0f);
		}
	}

	public void inGameReinitializePosition()
	{
		for (int i = 0; i < 5; i++) {
			if (_playerMain[i].activeInHierarchy == true) {
				_playerMain[i].GetComponent<Dragable>().DragInProcess = false;
				_playerMain[i].GetComponent<InGameDragableCard>().initPosition();
				_playerMain[i].transform.position += new Vector3(0.0f, _currentPixelMove, 0.0f);
			}
		}
	}

	/// <summary>
	/// Lays the active cards out again from _cardY, in slot order. Four cards use row 0 from column
	/// 0: 1320, 940, 560, 180. Three use row 1 from column 0: 1130, 750, 370. Two use row 0 from
	/// column 1: 940, 560. One uses row 1 column 1: 750.
	/// </summary>
	public void repositionScroller() {
		int count = 0;

		for (int i = 0; i < 5; i++)
			if (_playerMain[i].activeInHierarchy)
				count++;
		
		int row = ((count % 2) == 0 ? 0 : 1);
		int column = (row == 0 ? (count == 4 ? 0 : 1) : (count == 3 ? 0 : 1));

		for (int i = 0; i < 5; i++) {
			if (_playerMain[i].activeInHierarchy == true) { 
				_playerMain[i].GetComponent<Entity>()._pos = new Vector2(_playerMain[i].GetComponent<Entity>()._pos.x, _cardY[row, column++]);
			}
		}
		// The offset is cleared before the reset, so the cards land exactly on their new base
		// positions.
		_currentPixelMove = 0.0f;
		inGameReinitializePosition();
	}

	public void Lock(bool val)
	{
		for (int i = 0; i < 5; i++) {
			if (_playerMain[i].activeInHierarchy == true) {
				_playerMain[i].GetComponent<Button>()._clicable = !val;
			}
		}
	}

	public void razAllEffect()
	{
		for (int i = 0; i < 5; i++) {
			if (_playerMain[i].activeInHierarchy == true) {
				_playerMain[i].GetComponent<InGameDragableCard>().razAllArrow();
				_playerMain[i].GetComponent<InGameDragableCard>().ClearPercentText();
			}
		}
	}

	/// <summary>
	/// Makes the card with this id clickable and highlights it with a glow sprite and an overlay.
	/// Every other active card is greyed, and its monster image is darkened, but its clickable
	/// state is left as it was.
	/// </summary>
	public void unlockOneCard(int id) 
	{
		for (int i = 0; i < 5; i++) {
			if (_playerMain[i].activeInHierarchy == true) {
				if (_playerMain[i].GetComponent<InGameDragableCard>().Data.id == id) {

					_playerMain[i].GetComponent<Button>()._clicable = true;
					_playerMain[i].GetComponent<tk2dClippedSpriteSample>().spriteId = _playerMain[i].GetComponent<tk2dClippedSpriteSample>().GetSpriteIdByName("template_bleu_glow");
					GameObject overlay = Instantiate(Resources.Load("Prefab/SlotOverlay")) as GameObject;
					// The overlay sits 0.1 closer on z, in front of the card, and is parented to
					// it so it follows the card while scrolling.
					overlay.transform.position = new Vector3(_playerMain[i].transform.position.x, _playerMain[i].transform.position.y, _playerMain[i].transform.position.z - 0.1f);
					overlay.transform.parent = _playerMain[i].transform;
					_playerMain[i].GetComponent<tk2dClippedSpriteSample>().color = Color.white;
					_playerMain[i].transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = Color.white;
				}
				else {
					_playerMain[i].GetComponent<tk2dClippedSpriteSample>().color = Color.grey;
					_playerMain[i].transform.FindChild("MonsterImg").GetComponent<tk2dClippedSpriteSample>().color = new Color(0.22f, 0.22f, 0.22f, 1.0f);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first active slot in slot order, or null if none are active.
	/// </summary>
	public GameObject getNextFreeCard() 
	{
		for (int i = 0; i < 5; i++) {
			if (_playerMain[i].activeInHierarchy == true)
				return _playerMain[i];
		}
		return null;
	}

	protected override void Update () {
		if (_nbCardInit == false)
			initNbCard();
		// While scrolling, a release or leaving the strip ends the drag; otherwise the cards
		// follow the pointer. A new drag only starts from a press inside the strip.
		if (_inScrolling == true) {
			if (Input.GetButtonUp("Fire1") || inScroller() == false) {
				mouseUp();
			}
			else {
				moveCard();
			}

		}
		else if (Input.GetButtonDown("Fire1") == true)
			mouseDown();
	}

	private void mouseDown() {
		if (inScroller() == true) {
			_inScrolling = true;
			_saveOldPosition = Input.mousePosition;
		}
	}

	private bool inScroller() {
		// The scroll strip is every pointer x to the right of the adapted x of 1650.
		return ((Input.mousePosition.x > Entity.adaptPosition(1650.0f, 0.0f, 0.0f).x) ? true : false);
	}

	private void mouseUp() {
		_inScrolling = false;
	}

	private void moveCard() {
		float diff_y = Input.mousePosition.y - _saveOldPosition.y;

		// A move is applied only if the new total stays strictly between the limits. For example,
		// with an offset of 100 and a diff of 30, all five slots move up 30 and the offset becomes
		// 130, provided 130 is below _maxY.
		if (_needScrolling == true && _currentPixelMove + diff_y < _maxY && _currentPixelMove + diff_y > _minY) {
			for (int j = 0; j < 5; j++) {
				_playerMain[j].transform.position += new Vector3(0, diff_y, 0.0f);
			}
			_currentPixelMove += diff_y;
		}
		// The reference point is updated even when a move is refused, so refused motion is dropped
		// and not stored up.
		_saveOldPosition = Input.mousePosition;
	}

	private void loadDeckCard() {
		int count = 0;

		sPlayerCard current;

		// Fills the slots in deck order, using the in-game card component or the menu scroller
		// component depending on _inGame.
		foreach (sCardData card in RunTimeData.PlayerDeck) {
			current = RunTimeData.GetPlayerCardFromCardData(card);
			if (_inGame == true) {
				_playerMain[count].GetComponent<InGameDragableCard>().setData(current);
			}
			else {
				_playerMain[count].GetComponent<CardDragableScroller>().setData(current);
			}
			count++;
		}
	}

	private void loadTutoDeckCard() {
		// The tutorial hand comes from the card ids of the current phase and always fills all five
		// slots.
		int[] deck = RunTimeData.TutoList[RunTimeData.NumPhase].card;
		sPlayerCard card = new sPlayerCard();
		for (int i = 0; i < 5; i++) {
			card.Card = RunTimeData.CardData[deck[i]];
			_playerMain[i].GetComponent<InGameDragableCard>().setData(card);
		}
	}

	private void initNbCard() {
		_nbCardInit = true;
	}
}
