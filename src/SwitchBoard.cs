/*
 * An arrow control that cycles the board choice from 0 to 7, wrapping at both ends. It copies the
 * value to its paired switch, updates the label, and writes the board into
 * RunTimeData.BattleParam. Start writes BattleParam as well, so BattleParam must already exist.
 */
using UnityEngine;

public class SwitchBoard : MonoBehaviour {

    public UILabel _txtInput;
    public SwitchBoard _other;
    private int _val;
    public bool _right;

    public int Val {
        set { _val = value; }
    }

	private void Start() {
        changeResource();
	}

    private void OnClick() {
        // Right adds 1 and left subtracts 1. For example, right from 7 gives 8, which becomes 0,
        // and left from 0 gives -1, which becomes 7.
        if((_val += 1 * (_right ? 1 : -1)) > 7) {
            _val = 0;
        } else if(_val < 0) {
            _val = 7;
        }
        // The partner's setter only stores the value and does not refresh its label.
        _other.Val = _val;
        changeResource();
    }

    private void changeResource() {
        switch(_val) {
            case 0:
                _txtInput.text = "Random";
                break;
            case 1:
                _txtInput.text = "Wood";
                break;
            case 2:
                _txtInput.text = "Grass";
                break;
            case 3:
                _txtInput.text = "Ice";
                break;
            case 4:
                _txtInput.text = "Sand";
                break;
            case 5:
                _txtInput.text = "Volcano";
                break;
            case 6:
                _txtInput.text = "Stone";
                break;
            case 7:
                _txtInput.text = "Azadar";
                break;
        }
        // Stores the index minus one. "Random" gives -1, "Wood" gives 0 and "Azadar" gives 6.
        RunTimeData.BattleParam.board = _val - 1;
    }
}
