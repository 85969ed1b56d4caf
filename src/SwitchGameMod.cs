/*
 * Toggles the game mode between 0 ("Classic") and 1. It syncs the paired switch, writes
 * BattleParam.gameMod and enables Play only when neither the opponent label nor the mode label
 * reads "Locked". Update refreshes the label whenever BattleParam.lvlDeck changes, because mode 1
 * depends on which opponent is selected.
 */
using UnityEngine;

public class SwitchGameMod : MonoBehaviour {

    public UILabel _txtInput;
    public UILabel _opp;
    public SwitchGameMod _other;
    private int _val;
    public bool _right;
    public UIButton _play;
    private int _oldLvlDeck = 0;

    public int Val {
        set { _val = value; }
    }

	private void Start() {
        changeResource();
	}

    private void Update() {
        // _oldLvlDeck starts at 0, so the first frame with a nonzero lvlDeck triggers a refresh.
        if (RunTimeData.BattleParam != null && RunTimeData.BattleParam.lvlDeck != _oldLvlDeck)
        {
            _oldLvlDeck = RunTimeData.BattleParam.lvlDeck;
            changeResource();
        }
    }

    private void OnClick() {
        // With two values, either arrow flips the mode: 0 becomes 1, and 1 wraps back to 0.
        if((_val += 1 * (_right ? 1 : -1)) > 1) {
            _val = 0;
        } else if(_val < 0) {
            _val = 1;
        }
        _other.Val = _val;
        changeResource();
    }

    private void changeResource() {
        switch(_val) {
            case 0:
                _txtInput.text = "Classic";
                break;
            case 1:
                // Mode 1 shows "Locked" when the selected deck level equals the level of the
                // highest unlocked opponent, and "No Roll" otherwise.
                _txtInput.text = getLvlDeckForThisOpp() != RunTimeData.BattleParam.lvlDeck ? "No Roll" : "Locked";
                break;
        }
        RunTimeData.BattleParam.gameMod = _val;
        // Reads the opponent label as it is at this moment, so the order of refreshes between the
        // switches matters.
        _play.isEnabled = !_opp.text.Equals("Locked") && !_txtInput.text.Equals("Locked");
    }

    /// <summary>
    /// Gives the deck level for index OppUnlocked, matching the table in SwitchOpp. For example, 3
    /// gives 20, 7 gives 30 + 3·2 = 36, and 10 gives 39 + 2·2 = 43.
    /// </summary>
    private int getLvlDeckForThisOpp()
    {
        if (RunTimeData.OppUnlocked < 6)
        {
            return 5 * RunTimeData.OppUnlocked + 5;
        }
        else if (RunTimeData.OppUnlocked < 9)
        {
            return 30 + 3 * (RunTimeData.OppUnlocked - 5);
        }
        else
        {
            return 39 + 2 * (RunTimeData.OppUnlocked - 8);
        }
    }
}
