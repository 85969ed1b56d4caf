/*
 * Chooses an opponent index from 0 to 11, and treats any index above RunTimeData.OppUnlocked as
 * locked. An unlocked index sets the portrait, the name, the deck level text and the stars. It
 * also writes lvlDeck and difficulty into RunTimeData.BattleParam. A locked index shows
 * placeholders and disables Play. The index is copied to the paired switch, and Start makes sure
 * BattleParam exists before anything writes to it.
 */
using UnityEngine;

public class SwitchOpp : MonoBehaviour {

    public UILabel _deckLevelTxt;
    public UILabel _txtInput;
    public UISprite _star1;
    public UISprite _star2;
    public UISprite _star3;
    public UISprite _star4;
    public UISprite _star5;
    public UISprite _persoIllustration;
    public bool _right;
    public SwitchOpp _other;
    private int _val;
    public UIButton _play;
    public UILabel _gameMod;

    public int Val {
        set { _val = value; }
    }

    private void Start() {
        checkBattleParams();
        // Starts at the highest unlocked opponent, capped at 11.
        _val = RunTimeData.OppUnlocked;

        if(_val > 11) {
            _val = 11;
        }
        changeResource();
    }

    private void OnClick() {
        // While showing "Locked", right jumps to 0 and left jumps back to the highest unlocked
        // index.
        if(_txtInput.text.Equals("Locked")) {
            if(_right) {
                _val = 0;
            } else {
                _val = RunTimeData.OppUnlocked;
            }
        }else if((_val += 1 * (_right ? 1 : -1)) > 11) {
            _val = 0;
        } else if(_val < 0) {
            _val = 11;
        }
        
        // The partner only stores the value and does not refresh its display.
        _other.Val = _val;
        changeResource();
    }

    private void changeResource() {
        // A locked index leaves BattleParam's lvlDeck and difficulty as they were last set.
        if(_val > RunTimeData.OppUnlocked) {
            _persoIllustration.spriteName = "inconnu";
            _txtInput.text = "Locked";
            _deckLevelTxt.text = "Deck level : ??";
            setStars(0);
            _play.isEnabled = false;
        } else {
            // Play is enabled unless the game mode label reads "Locked". When lvlDeck changes,
            // SwitchGameMod's Update refreshes that label afterwards.
            _play.isEnabled = !_gameMod.text.Equals("Locked");
            switch(_val) {
                // The deck level rises by 5 per index up to 30, then by 3 up to 39, then by 2 up
                // to 45. Difficulty is 0 for indices 0 to 4 and 1 for indices 5 to 11.
                case 0:
                    _persoIllustration.spriteName = "pr_owen";
                    _txtInput.text = "Professor";
                    _deckLevelTxt.text = "Deck level : 5";
                    RunTimeData.BattleParam.lvlDeck = 5;
                    RunTimeData.BattleParam.difficulty = 0;
                    setStars(0);
                    break;
                case 1:
                    _persoIllustration.spriteName = "Ema";
                    _txtInput.text = "Ema";
                    _deckLevelTxt.text = "Deck level : 10";
                    RunTimeData.BattleParam.lvlDeck = 10;
                    RunTimeData.BattleParam.difficulty = 0;
                    setStars(1);
                    break;
                case 2:
                    _persoIllustration.spriteName = "lucas";
                    _txtInput.text = "Lucas";
                    _deckLevelTxt.text = "Deck level : 15";
                    RunTimeData.BattleParam.lvlDeck = 15;
                    RunTimeData.BattleParam.difficulty = 0;
                    setStars(1);
                    break;
                case 3:
                    _persoIllustration.spriteName = "Bradow";
                    _txtInput.text = "Bradow";
                    _deckLevelTxt.text = "Deck level : 20";
                    RunTimeData.BattleParam.lvlDeck = 20;
                    RunTimeData.BattleParam.difficulty = 0;
                    setStars(1);
                    break;
                case 4:
                    _persoIllustration.spriteName = "Pyro";
                    _txtInput.text = "Pyro";
                    _deckLevelTxt.text = "Deck level : 25";
                    RunTimeData.BattleParam.lvlDeck = 25;
                    RunTimeData.BattleParam.difficulty = 0;
                    setStars(2);
                    break;
                case 5:
                    _persoIllustration.spriteName = "Longbeard";
                    _txtInput.text = "Longbeard";
                    _deckLevelTxt.text = "Deck level : 30";
                    RunTimeData.BattleParam.lvlDeck = 30;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(2);
                    break;
                case 6:
                    _persoIllustration.spriteName = "Bulthar";
                    _txtInput.text = "Bulthar";
                    _deckLevelTxt.text = "Deck level : 33";
                    RunTimeData.BattleParam.lvlDeck = 33;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(3);
                    break;
                case 7:
                    _persoIllustration.spriteName = "Zephial";
                    _txtInput.text = "Zephial";
                    _deckLevelTxt.text = "Deck level : 36";
                    RunTimeData.BattleParam.lvlDeck = 36;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(3);
                    break;
                case 8:
                    _persoIllustration.spriteName = "Zural";
                    _txtInput.text = "Zural";
                    _deckLevelTxt.text = "Deck level : 39";
                    RunTimeData.BattleParam.lvlDeck = 39;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(4);
                    break;
                case 9:
                    _persoIllustration.spriteName = "Corruptus";
                    _txtInput.text = "Corruptus";
                    _deckLevelTxt.text = "Deck level : 41";
                    RunTimeData.BattleParam.lvlDeck = 41;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(4);
                    break;
                case 10:
                    _persoIllustration.spriteName = "Gorg";
                    _txtInput.text = "Gorg";
                    _deckLevelTxt.text = "Deck level : 43";
                    RunTimeData.BattleParam.lvlDeck = 43;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(5);
                    break;
                case 11:
                    _persoIllustration.spriteName = "Lazarus";
                    _txtInput.text = "Lazarus";
                    _deckLevelTxt.text = "Deck level : 45";
                    RunTimeData.BattleParam.lvlDeck = 45;
                    RunTimeData.BattleParam.difficulty = 1;
                    setStars(5);
                    break;
            }
        }
    }
    /// <summary>
    /// Fills the first nbStars of the five stars and empties the rest. For example, 3 gives three
    /// "star" and two "star_empty".
    /// </summary>
    private void setStars(int nbStars) {
        _star1.spriteName = nbStars > 0 ? "star" : "star_empty";
        _star2.spriteName = nbStars > 1 ? "star" : "star_empty";
        _star3.spriteName = nbStars > 2 ? "star" : "star_empty";
        _star4.spriteName = nbStars > 3 ? "star" : "star_empty";
        _star5.spriteName = nbStars > 4 ? "star" : "star_empty";
    }

    /// <summary>
    /// Creates BattleParam only when it is null, so existing settings are kept.
    /// </summary>
    private void checkBattleParams() {
        if(RunTimeData.BattleParam == null) {
            RunTimeData.BattleParam = new sBattleParam();
        }
    }
}
