/*
 * A scripted tutorial opponent that advances the current phase's action list one step per Play
 * call. A step can clear the board, place a preset opponent card, unlock one hand card with a
 * glowing slot, or open dialogue. While dialogue is open, Play only pages through it on left
 * clicks and returns false. Separate cursors track actions, opponent placements, player placements
 * and dialogue blocks. Each cursor advances as its action completes.
 */
using UnityEngine;

public class TutoAttitude : Attitude {

	private int _indexAction;
	private int _indexIAPut;
	private int _indexText;
	private int _indexLine;
	private int _indexPlayerPut;
	private sTuto _tuto;

	private	bool _inText;
	private GameObject _dialbox;

	public TutoAttitude() {
		// The phase number selects which TutoList script drives this instance.
		_tuto = RunTimeData.TutoList [RunTimeData.NumPhase];
		_dialbox = GameObject.Find ("DialBox");
		// The box stays hidden until a DIAL action opens it.
		_dialbox.SetActive (false);
	}

	public override bool Play() {
		if (_inText) {
			updateWhenInText ();
			return false;
		} else {
			return identifyAction ();
		}
	}

	private bool identifyAction () {
		// Past the last action the tutorial ends: the flags are cleared, the mission counter is
		// incremented and the MissionDial scene is loaded.
		if (_indexAction >= _tuto.action.Count) {
			RunTimeData.StartMission = false;
			RunTimeData.RoundManagerExist = false;
			RunTimeData.IncrementMission ();
			RunTimeData.LoadLevel ("MissionDial");
			return false;
		}
		switch (_tuto.action [_indexAction]) {

			case sTuto.eAction.SCREENSCLEAR:
				SlotManager.Instance.initSlotForTuto ();
				++_indexAction;
			break;
			case sTuto.eAction.IAPUT:
				IAPut ();
			break;
			case sTuto.eAction.DIAL:
				activateText ();
			break;
			case sTuto.eAction.PLAYERPUT:
				// PLAYERPUT is the only action that makes Play return true.
				playerPut ();
				return true;
		}
		return false;
	}

	private void playerPut() {
		int i, j, c;
		string r = string.Empty;

		// Each entry is read as one digit at index 0, one digit at index 2, and a number from
		// index 4 to the end. For example, "2,3,15" gives i=2, j=3, c=15.
		r += _tuto.playerPut [_indexPlayerPut] [0];
		i = int.Parse (r);
		r = string.Empty + _tuto.playerPut [_indexPlayerPut] [2];
		j = int.Parse (r);
		r = string.Empty;
		for (int p = 4; p < _tuto.playerPut [_indexPlayerPut].Length; ++p) {
			r += _tuto.playerPut [_indexPlayerPut] [p];
		}
		c = int.Parse (r);
		GameObject.Find ("Cards").GetComponent<Scroller> ().unlockOneCard (c);
		// Script coordinates are 1-based, so (2,3) targets slot (1,2).
		SlotManager.Instance.putThisGlowSlot(i - 1, j - 1);
		++_indexAction;
		++_indexPlayerPut;
	}

	private void IAPut() {
		int i, j, c;
		string r = string.Empty;

		r += _tuto.IAPut [_indexIAPut] [0];
		i = int.Parse (r);
		r = string.Empty + _tuto.IAPut [_indexIAPut] [2];
		j = int.Parse (r);
		r = string.Empty;
		for (int p = 4; p < _tuto.IAPut [_indexIAPut].Length; ++p) {
			r += _tuto.IAPut [_indexIAPut] [p];
		}
		c = int.Parse (r);
		// The slot is marked as the opponent's, then filled with card c from CardData.
		SlotManager.Instance.getThisSlot (i - 1, j - 1).PlayerOwn = false;
		SlotManager.Instance.getThisSlot (i - 1, j - 1).setData (RunTimeData.CardData [c]);
		++_indexIAPut;
		++_indexAction;
	}

	private void activateText() {
		_indexLine = 0;
		_inText = true;
		_dialbox.SetActive (true);
		updateDialBox ();
	}

	private void updateDialBox() {

		_dialbox.transform.FindChild ("Line1").GetComponent<tk2dTextMesh> ().text = _tuto.dial [_indexText] [_indexLine++];
		_dialbox.transform.FindChild ("Line1").GetComponent<tk2dTextMesh> ().Commit ();
		_dialbox.transform.FindChild ("Line2").GetComponent<tk2dTextMesh> ().text = _indexLine == _tuto.dial [_indexText].Count ? string.Empty : _tuto.dial [_indexText] [_indexLine++];
		_dialbox.transform.FindChild ("Line3").GetComponent<tk2dTextMesh> ().text = _indexLine == _tuto.dial [_indexText].Count ? string.Empty : _tuto.dial [_indexText] [_indexLine++];
		_dialbox.transform.FindChild ("Line4").GetComponent<tk2dTextMesh> ().text = _indexLine == _tuto.dial [_indexText].Count ? string.Empty : _tuto.dial [_indexText] [_indexLine++];
		_dialbox.transform.FindChild ("Line5").GetComponent<tk2dTextMesh> ().text = _indexLine == _tuto.dial [_indexText].Count ? string.Empty : _tuto.dial [_indexText] [_indexLine++];

		for (int i = 2; i < 6; ++i) {
			_dialbox.transform.FindChild ("Line" + i.ToString()).GetComponent<tk2dTextMesh> ().Commit ();
		}

		// When the first two lines are blank and the third is not, the third line is copied to
		// LineMini with its leading spaces removed. An all-space line would give an empty string.
		if (_dialbox.transform.FindChild ("Line1").GetComponent<tk2dTextMesh> ().text.Equals (string.Empty) 
			&& _dialbox.transform.FindChild ("Line2").GetComponent<tk2dTextMesh> ().text.Equals (string.Empty)
			&& ! _dialbox.transform.FindChild ("Line3").GetComponent<tk2dTextMesh> ().text.Equals (string.Empty)) {
			string bigOne = _dialbox.transform.FindChild ("Line3").GetComponent<tk2dTextMesh> ().text;
			int posSpaceStart = -1;
			while (++posSpaceStart < bigOne.Length) {
				if (bigOne[posSpaceStart] != ' ') {
					break ;
				}
			}
			bigOne = bigOne.Substring(posSpaceStart);
			_dialbox.transform.FindChild ("LineMini").GetComponent<tk2dTextMesh> ().text = bigOne;
			_dialbox.transform.FindChild ("LineMini").GetComponent<tk2dTextMesh> ().Commit ();
		}

	}

	private void updateWhenInText() {
		if (Input.GetMouseButtonDown (0)) {
			// A click shows the next page while lines remain. Otherwise it closes the box and
			// moves on to the next dialogue block and the next action.
			if (_indexLine < _tuto.dial [_indexText].Count) {
				updateDialBox ();
			} else {
				_inText = false;
				_dialbox.SetActive (false);
				++_indexText;
				++_indexAction;
			}
		}
	}
}
