/*
 * Runs one booster-tier shop button that also acts as a drag handle for the booster panel. While
 * the pointer is held, each update moves the panel by the vertical mouse movement, clamped to a
 * range. On release, a press that moved 10 units or less counts as a tap: it opens a purchase
 * confirmation or a not-enough-coins popup. The shared LockBooster flag lets one booster button
 * track a press at a time, and the bronze button switches itself off while the panel sits above a
 * threshold.
 */
using UnityEngine;

public class BoosterButton : Button {

	public enum eType { BRONZE = 0, SILVER = 1, GOLD = 2, PLATINE = 3, AZADAR = 4 }
	public eType _type;
	public Transform _boosterPanel;

	private int _value;
	private int _deltaY;
	private bool _onclick;
	private Vector3 _oldMousePosition;
	private bool _drag;
	private int _stack = 0;
	private bool _enable = true;
	private string _boosterName = "booster";

	private float _max = 250.0f;
	private float _blockBronze = 100.0f;
	private float _yToClick = 1414.0f;

	protected override void Start ()
	{
		base.Start();

		switch(_type)
		{
		case eType.BRONZE:
			_value = 3500;
			_boosterName = "booster bronze";
			break;
		case eType.SILVER:
			_value = 12000;
			_boosterName = "booster silver";
			break;
		case eType.GOLD:
			_value = 35000;
			_boosterName = "booster gold";
			break;
		case eType.PLATINE:
			_value = 125000;
			_boosterName = "booster platine";
			break;
		case eType.AZADAR:
			_value = 220000;
			_boosterName = "booster azadar";
			break;
		default:
			break;
		}
		// The three limits are authored as plain numbers and converted once through
		// Entity.adaptPosition, keeping only the y component.
		_max = Entity.adaptPosition(0.0f, _max, 0.0f).y;
		_blockBronze = Entity.adaptPosition(0.0f, _blockBronze, 0.0f).y;
		_yToClick = Entity.adaptPosition(0.0f, _yToClick, 0.0f).y;
	}

	protected override void myUpdate ()
	{
		if (_onclick)
			majDelta ();

		// Besides the base class's own call, mouseUp also runs here when the left button is
		// released while _isClicked is false, so _onclick and the shared lock are reset.
		if (_onclick && !_isClicked && Input.GetMouseButtonUp (0))
			mouseUp ();
		// Above _blockBronze the bronze button is disabled and below it is re-enabled; at exactly
		// the threshold it keeps its current state.
		if(_type == eType.BRONZE)
		{
			if(_enable)
			{
				if(_boosterPanel.position.y > _blockBronze)
				{
					_enable = false;
				}
			}
			
			if(!_enable)
			{
				if(_boosterPanel.position.y < _blockBronze)
				{
					_enable = true;
				}
			}
		}
	}

	private void activate()
	{
		// A tap does nothing while disabled or when the pointer's screen Y is at or above
		// _yToClick.
		if (!_enable || Input.mousePosition.y >= _yToClick)
			return;
		// Money equal to the price is enough: a silver booster (12000) opens the confirmation at
		// 12000 coins and the coins popup at 11999. BoosterType is stored so that BoosterCreation
		// knows which tier to deal.
		if (RunTimeData.Money >= _value)
		{
			RunTimeData.BoosterType = _type;

			GameObject go = ((GameObject) Instantiate(Resources.Load("Prefab/Popup/ConfirmPopUp")));

            go.GetComponent<ConfirmPopUp>().initBox(_value, 0);
			
		}
		else
		{
			Instantiate(Resources.Load("Prefab/Popup/NeedMoreCoinsPopup"));
		}
	}
	
	protected override void mouseDown()
	{
		// If another booster button already holds the lock, the press is ignored and _onclick
		// stays false, so the later mouseUp returns early.
		if (LockBooster.Instance.AlreadyInClick)
			return;
		LockBooster.Instance.AlreadyInClick = true;
		_onclick = true;
		_drag = false;
		_deltaY = 0;
		_stack = 0;
		_oldMousePosition = Input.mousePosition;
	}

	protected override void mouseUp()
	{
		base.mouseUp ();
		if (!_onclick)
			return;
		// A press whose total movement stayed at 10 or less is a tap; anything more was a drag and
		// buys nothing.
		if (!_drag)
			activate ();
		_onclick = false;
		LockBooster.Instance.AlreadyInClick = false;
	}

	private void majDelta()
	{
		Vector3 mouseDelta = Input.mousePosition - _oldMousePosition;
		// Movement since the last frame plus 0.1, truncated toward zero: 4.95 gives 5, and -3.2
		// gives -3.
		int d = (int)(mouseDelta.y + 0.1f);

		_deltaY -= (int)(mouseDelta.y + 0.1f);
		_oldMousePosition = Input.mousePosition;
		_boosterPanel.position += new Vector3 (0, d);
		// The panel's y is clamped between -_max and 2 * _max, for example -250 to 500 before
		// adaptation.
		if (_boosterPanel.position.y > _max * 2)
			_boosterPanel.position = new Vector3 (_boosterPanel.position.x, _max * 2, _boosterPanel.position.z);
		else if (_boosterPanel.position.y < _max * (-1))
			_boosterPanel.position = new Vector3 (_boosterPanel.position.x, _max * (-1), _boosterPanel.position.z);
		
		// _stack sums absolute movement, so moves of 6 and then -5 total 11 and mark the press as
		// a drag.
		if (d < 0)
			d *= -1;
		_stack += d;
		
		if (_stack > 10)
			_drag = true;
	}
}
