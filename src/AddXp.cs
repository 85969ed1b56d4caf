/*
 * Runs the end-of-battle reward screen. It counts the battle and works out XP and coins from the
 * opponent deck's average level. It then feeds those rewards into the five deck cards and the
 * money total a little each frame over AnimationDuration seconds. Start must call InitJauges
 * before InitStats, because the first fills _cards and _averageDeckLevel, which the second reads
 * for its labels and the coin reward. Update waits StackTime, may show an interstitial, then
 * streams rewards through UpdateXP, UpdateJauges, UpdateStats and UpdateCoin, which share the
 * _xpAdded and _coinAdded counters. A tap or the end of the duration applies what is left and
 * saves the collection once.
 */
using UnityEngine;

public class AddXp : Entity {
    public float AnimationDuration = 3.0f;
    public float StackTime = 1.0f;
    public GameObject LevelGainedEffect;
    public GameObject HomeButton;
    private float _timer = 0.0f;
    private float _stackTimer = 0.0f;
    private GameObject[] _jauges = new GameObject[5];
	private Transform[] _statInCard = new Transform[5];
	private sPlayerCard[] _cards = new sPlayerCard[5];
	/// <summary>
	/// Opponent deck level average, rounded up in InitJauges; it scales both the XP and the coin
	/// reward.
	/// </summary>
	private int _averageDeckLevel = 0;
	private int _xpGained = 0;
	/// <summary>
	/// Fractional XP owed but not yet applied; only whole units leave it, through UpdateXP.
	/// </summary>
	private float _xpToAdd = 0;
	/// <summary>
	/// Climbs toward _xpGained; whatever difference remains is applied in one call at the end or on
	/// a tap.
	/// </summary>
	private int _xpAdded = 0;
	
	//xp multiplicator to avoid too short module value
	public static int XpSmoothMultiplier = 1000;

	/// <summary>
	/// Integer division in level / 2 makes the threshold step: level 1 gives 0, level 2 gives
	/// 2*1*10*1000 = 20000, level 3 gives 3*1*10000 = 30000, level 4 gives 4*2*10000 = 80000.
	/// </summary>
	public static float LevelUpXp(int level) {
		return (level * (level / 2)) * (10f * XpSmoothMultiplier);
	}

	/// <summary>
	/// An XP gauge's fill: xp over the level-up threshold, empty where the threshold is zero.
	/// </summary>
	public static float LevelUpFill(int xp, int level) {
		float need = LevelUpXp(level);
		return need > 0 ? xp / need : 0f;
	}
	
	private tk2dTextMesh[] _levels = new tk2dTextMesh[5];
	private tk2dTextMesh[] _attacks = new tk2dTextMesh[5];
	private tk2dTextMesh[] _elements = new tk2dTextMesh[5];
	private tk2dTextMesh[] _defenses = new tk2dTextMesh[5];
	
	private tk2dTextMesh _coinNb;
	private tk2dTextMesh _coinNb2;
	
	private int _coinGained = 0;
	private int _coinAdded = 0;
	
	private float _coinToAdd = 0;
	/// <summary>
	/// Makes SaveCollection run once per screen, whichever path finishes the rewards.
	/// </summary>
	private bool _saved;
	
	/// <summary>
	/// Seconds of counting after StackTime before the interstitial is shown, drawn between 0.5 and
	/// AnimationDuration.
	/// </summary>
	private float _randomAd;
	private float _adTimer;
	/// <summary>
	/// The home button only appears on its own after the animation once this is true.
	/// </summary>
	private bool _adDisplayed;

	// Use this for initialization
	protected override void Start () {
        RunTimeData.TotalBattle++;
        SaveManager.SaveTotalBattle();
        _randomAd = Random.Range(0.5f, AnimationDuration);
        // With Visuallifter the ad timer starts past _randomAd, so the interstitial branch in
        // Update never fires and the home button is free to appear.
        if (RunTimeData.ProductsManager.Visuallifter)
        {
            _adTimer = _randomAd + 1.0f;
            _adDisplayed = true;
        }
        else
        {
            _adDisplayed = false;
        }
		// A win adds 2 and a loss subtracts 5, saved at once.
		RunTimeData.Plusoumoins += RunTimeData.PlayerWin ? 2:-5;
		SaveManager.SavePlusOuMoins();
		// Order matters: InitJauges sets _cards, _averageDeckLevel and _xpGained; InitStats reads
		// them and fills the label references that UpdateStats writes to.
		InitJauges();
		InitStats();
		InitOther();
		UpdateStats();
		_saved = false;
	}

    // Update is called once per frame	
	protected override void Update () {
		// A tap during the animation skips it: the timer jumps past the end so later frames take
		// the finished path, and all remaining XP and coins are applied in one call each.
		if (Input.GetMouseButtonDown(0) && _timer < AnimationDuration) {
			_timer = AnimationDuration + 1.0f;
			if (_xpAdded != _xpGained) {
				// UpdateXP raises each card at most one level per call, so a large remainder given
				// at once can only add one level.
				int diff = _xpGained - _xpAdded;
				UpdateXP(diff);
				UpdateJauges();
				UpdateStats();
			}
			
			if (_coinAdded != _coinGained) {
				int diff = _coinGained - _coinAdded;
				UpdateCoin(diff);
			} 
			if (!_saved)
			{
                HomeButton.GetComponent<Button>()._clicable = true;
                HomeButton.renderer.enabled = true;
				SaveManager.SaveCollection();
				_saved = !_saved;				
			}
			return;
		}
        // Without a tap, the home button appears only after the duration and only once
        // _adDisplayed is true, so a pending interstitial holds it back.
        if (_adDisplayed && _timer > AnimationDuration && !HomeButton.renderer.enabled)
        {
            HomeButton.GetComponent<Button>()._clicable = true;
            HomeButton.renderer.enabled = true;
        }
		// Nothing else advances until StackTime seconds have passed.
		if (_stackTimer < StackTime) {
			_stackTimer += Time.deltaTime;
			return;
		}
        // Counts only while below _randomAd, so the interstitial is requested once.
        if (_adTimer < _randomAd)
        {           
            _adTimer += Time.deltaTime;
            if (_adTimer >= _randomAd)
            {
                GhettoDebug.Log("Launch show interstatial",10);
                AdManager.Instance.ShowInterstitial("EndGame");
                _adDisplayed = true;
            }
        }
		_timer += Time.deltaTime;
		// After the duration, rounding leftovers are added so the totals end exactly at _xpGained
		// and _coinGained.
		if (_timer > AnimationDuration) {
			if (_xpAdded != _xpGained) {
				int diff = _xpGained - _xpAdded;
				UpdateXP(diff);
				UpdateJauges();
				UpdateStats();
			}
			if (_coinAdded != _coinGained) {
				int diff = _coinGained - _coinAdded;
				UpdateCoin(diff);
			} 
			if (!_saved)
			{
				SaveManager.SaveCollection();
				_saved = !_saved;				
			}
			return;
		}
		

		// Each frame adds the share deltaTime / AnimationDuration of the total, so over the full
		// duration the shares sum to about the whole reward; for example, 60000 XP over 3 s at
		// 0.02 s per frame adds 400 per frame.
		float incValue = Time.deltaTime / AnimationDuration;
        _xpToAdd += _xpGained * incValue;
	   	_coinToAdd += _coinGained * incValue;
		
		// Only the integer part is applied; UpdateXP subtracts it, which keeps the fraction for
		// later frames.
		if (_xpToAdd > 1) {
			UpdateXP((int)_xpToAdd);
			UpdateJauges();			
			UpdateStats();
		}
		
		if (_coinToAdd > 1) {
			UpdateCoin((int)_coinToAdd);			
	    }
	}
	
	/// <summary>
	/// Adds xp to every card below level_max. Reaching LevelUpXp of its level resets the card's XP
	/// to 0, dropping any surplus. The card then gains one level, its stat labels turn green, and
	/// an effect spawns over each deck slot holding a card with the same id. At level 1 the
	/// threshold is 0, so the first XP added levels the card at once.
	/// </summary>
	private void UpdateXP(int xp) {
		_xpToAdd -= xp;
		_xpAdded += xp;
		for (int i = 0; i <5; i++) {
			if (_cards[i].Level >= _cards[i].Card.level_max) {continue;}
			_cards[i].XP += xp;
			if (_cards[i].XP >= LevelUpXp(_cards[i].Level)) {
				_cards[i].XP = 0;
				_attacks[i].color = Color.green;
				_defenses[i].color = Color.green;
				_statInCard[i].FindChild("AttValue").GetComponent<tk2dTextMesh>().color = Color.green;
				_statInCard[i].FindChild("DefValue").GetComponent<tk2dTextMesh>().color = Color.green;
				
				// Reaching level_max counts toward an achievement and swaps the gauge for the max
				// marker.
				if (++_cards[i].Level == _cards[i].Card.level_max)
				{
					AchievementManager.addCardMaxLvl();
					switchToMax(i);	
				}
				for (int n = 0; n < 5; n++) {
					if (RunTimeData.PlayerDeck[n].id == _cards[i].Card.id) {
						// z of -2 puts the effect in front of the card art.
						GameObject card = GameObject.Find("Card_Foreground_" + (n + 1).ToString());
						Vector3 position = new Vector3(card.transform.position.x, card.transform.position.y, -2.0f);
						Instantiate(LevelGainedEffect, position, Quaternion.identity);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the gauge's max marker and hides its XP bar; i is the 0-based slot.
	/// </summary>
	private void switchToMax(int i)
	{
		GameObject jauge = GameObject.Find("Jauge_" + (i+1));
		jauge.transform.FindChild("max").renderer.enabled = true;
		jauge.transform.FindChild("XP_" + (i + 1)).renderer.enabled = false;
	}
	
	/// <summary>
	/// Money is a uint, so coin is cast; the second label shows the running amount gained, e.g.
	/// +46.
	/// </summary>
	private void UpdateCoin(int coin) {
		_coinToAdd -= coin;
		_coinAdded += coin;
		RunTimeData.Money += (uint) coin;
		_coinNb.text = RunTimeData.Money.ToString();
		_coinNb.Commit();
		_coinNb2.text = "+" + _coinAdded.ToString();
		_coinNb2.Commit();
	}
		
	/// <summary>
	/// The x scale sets the fill width. The bar is then recentred on its background and shifted so
	/// both left edges match; recentring first keeps the shift from adding up across calls. The z
	/// offset of -0.5 draws the bar in front.
	/// </summary>
	private void UpdateJauges() {
		for (int i = 0; i < 5; i++) {
			GameObject go = GameObject.Find("Jauge_" + (i+1));
			if(_cards[i].Level == _cards[i].Card.level_max){continue;}
			go.transform.FindChild("max").renderer.enabled = false;
			// Same threshold as UpdateXP; at level 1 it is zero, where the gauge is empty.
			float pourcentXP = LevelUpFill(_cards[i].XP, _cards[i].Level);
			_jauges[i].transform.localScale = new Vector3(pourcentXP, _jauges[i].transform.localScale.y, _jauges[i].transform.localScale.z);
			_jauges[i].transform.position = go.transform.position;
			float leftPosBg = go.transform.position.x - go.renderer.bounds.size.x/ 2;
            float leftPosJauge = _jauges[i].transform.position.x - _jauges[i].renderer.bounds.size.x / 2;
			_jauges[i].transform.position += new Vector3(leftPosBg - leftPosJauge, 0, -0.5f);
		}		
	}
	
	private void UpdateStats() {
		for (int i = 0; i < 5; i++) {            
            // Each level above level_min adds one to both attack and defense, e.g. level_min 2,
            // Level 5 and attack 4 give 7.
            int additionalLevel = (_cards[i].Level > _cards[i].Card.level_min) ? (_cards[i].Level - _cards[i].Card.level_min) : 0;
            int attack = _cards[i].Card.attack + additionalLevel;
            int defense = _cards[i].Card.defense + additionalLevel;
			// Zero-pads single digits: 7 shows as 07, 12 as 12.
			_levels[i].text = (_cards[i].Level > 9 ? string.Empty : "0") + _cards[i].Level.ToString();
			_levels[i].Commit();
			_attacks[i].text = (attack > 9 ? string.Empty : "0") + attack.ToString();
			_attacks[i].Commit();
            _statInCard[i].FindChild("AttValue").GetComponent<tk2dTextMesh>().text = attack.ToString();
			_statInCard[i].FindChild("AttValue").GetComponent<tk2dTextMesh>().Commit();
			_elements[i].text = (_cards[i].Card.elem > 9 ? string.Empty : "0") + _cards[i].Card.elem.ToString();
			_elements[i].Commit();
			_defenses[i].text = (defense > 9 ? string.Empty : "0") + defense.ToString();
			_defenses[i].Commit();
			_statInCard[i].FindChild("DefValue").GetComponent<tk2dTextMesh>().text = defense.ToString();
			_statInCard[i].FindChild("DefValue").GetComponent<tk2dTextMesh>().Commit();
		}
		_coinNb.text = RunTimeData.Money.ToString();
		_coinNb.Commit();
	}
	
	private void InitJauges() {
		// Each opponent card counts its level_min plus how far its attack differs from the base
		// card data's attack.
		int opponentLevelTotal = 0;
		for (int i = 0; i < 5; i++) {			
			_jauges[i] = GameObject.Find("XP_" + (i+1));
			_cards[i] = RunTimeData.GetPlayerCardFromCardData(RunTimeData.PlayerDeck[i]);
			if (_cards[i].Level == _cards[i].Card.level_max) {
				_jauges[i].renderer.enabled = false;
			}
			opponentLevelTotal += RunTimeData.IADeck[i].level_min;
            if (RunTimeData.IADeck[i].attack != RunTimeData.CardData[RunTimeData.IADeck[i].id].attack)
            {
                opponentLevelTotal += (RunTimeData.IADeck[i].attack - RunTimeData.CardData[RunTimeData.IADeck[i].id].attack);
            }
		}
		UpdateJauges();
        // Rounds the average up: a total of 12 gives 12/5 = 2, and since 2*5 != 12 the result is
        // 3.
        _averageDeckLevel = opponentLevelTotal / 5;
        if (_averageDeckLevel * 5 != opponentLevelTotal) {
            _averageDeckLevel++;
        }
		// A win gives 20000 per average level and a loss 10000; Brainteaser doubles it, so a win
		// at average 3 gives 60000, or 120000 with it.
		_xpGained = (RunTimeData.PlayerWin ? 20*XpSmoothMultiplier : 10*XpSmoothMultiplier ) * _averageDeckLevel * (RunTimeData.ProductsManager.Brainteaser ? 2:1);
		GameObject.Find("TextBar").GetComponent<tk2dTextMesh>().text = RunTimeData.PlayerWin ? "Victory" : "Defeat";
		GameObject.Find("TextBar").GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Values 1 to 4 map to sprite names; any other value, 0 included, returns an empty name.
	/// </summary>
	private string GetElementSpriteName(int elemType) {
        string s = string.Empty;
     switch (elemType)
        {
            //0 = neutre - 1 = eau - 2 = terre - 3 = Wind - 4=feu
            case 1:
                s = "element_eau";
                break;
            case 2:
                s = "element_terre";
                break;
            case 3:
                s = "element_vent";
                break;
            case 4:
                s = "element_feu";
                break;
        }
		return s;
	}
	
	private void InitStats() {
		for (int i = 0; i < 5; i++) {
            // The background objects hold the in-card attack, element and defense values, reused
            // by UpdateXP and UpdateStats.
            _statInCard[i] = GameObject.Find("Card_Background_" + (i + 1)).transform;
			_levels[i] = GameObject.Find("Level_" + (i+1)).GetComponent<tk2dTextMesh>();
			_levels[i].text = (_cards[i].Level > 9 ? string.Empty : "0") + _cards[i].Level.ToString();
			_levels[i].Commit();
			_attacks[i] = GameObject.Find("Attack_" + (i+1)).GetComponent<tk2dTextMesh>();
			_attacks[i].text = (_cards[i].Card.attack > 9 ? string.Empty : "0") + _cards[i].Card.attack.ToString();
            _statInCard[i].FindChild("AttValue").GetComponent<tk2dTextMesh>().text = _cards[i].Card.attack.ToString();
			_statInCard[i].FindChild("AttValue").GetComponent<tk2dTextMesh>().Commit();
			_attacks[i].Commit();
			_elements[i] = GameObject.Find("Element_" + (i+1)).GetComponent<tk2dTextMesh>();
			_elements[i].text = (_cards[i].Card.elem > 9 ? string.Empty : "0") + _cards[i].Card.elem.ToString();
			_statInCard[i].FindChild("ElemValue").GetComponent<tk2dTextMesh>().text = _cards[i].Card.elem.ToString();
			_statInCard[i].FindChild("ElemValue").GetComponent<tk2dTextMesh>().Commit();			
			_elements[i].Commit();
			GameObject go = GameObject.Find("Element_type_" + (i+1));
			tk2dSprite s = go.GetComponent<tk2dSprite>();
			s.spriteId = s.GetSpriteIdByName(GetElementSpriteName(_cards[i].Card.elem_type));
			_defenses[i] = GameObject.Find("Defense_" + (i+1)).GetComponent<tk2dTextMesh>();
			_defenses[i].text = (_cards[i].Card.defense > 9 ? string.Empty : "0") + _cards[i].Card.defense.ToString();
            _statInCard[i].FindChild("DefValue").GetComponent<tk2dTextMesh>().text = _cards[i].Card.defense.ToString();
			_statInCard[i].FindChild("DefValue").GetComponent<tk2dTextMesh>().Commit();
			_defenses[i].Commit();
		}
		_coinNb = GameObject.Find("CoinNb").GetComponent<tk2dTextMesh>();
		_coinNb.text = RunTimeData.Money.ToString();
		_coinNb.Commit();
		_coinNb2 = GameObject.Find("Coin_ToAdd").GetComponent<tk2dTextMesh>();
		_coinNb2.text = "+0";
		_coinNb2.Commit();
		// Coins are the average level times 16 on a win or 10 on a loss, doubled by
		// Alchemistpotion, e.g. average 3 on a win gives 48.
		_coinGained = _averageDeckLevel * ( (RunTimeData.PlayerWin ?  16 : 10) * (RunTimeData.ProductsManager.Alchemistpotion ? 2 : 1));
		// randomLoot runs from -10 to 10 because the integer Range excludes 21, so the reward
		// moves by up to 10%: 48 with 5 loses (int)2.4 = 2 and becomes 46, while with -10 it gains
		// 4 and becomes 52.
		int randomLoot = Random.Range(0, 21) - 10;
		float coinMalus = ((_coinGained / 100f) * randomLoot);
		_coinGained -= (int)(coinMalus);
        // Daily phase 3 adds a flat 1500 coins, then moves the phase on and saves it, so the bonus
        // is given once.
        if (RunTimeData.DailyPhase == 3)
        {
            _coinGained += 1500;
            RunTimeData.DailyPhase++;
            SaveManager.saveDaily();
            AchievementManager.completeDailyQuest();
        }
	}
	
	private void InitOther() {
        // Hidden and unclickable until the rewards finish; Update turns it back on.
        HomeButton.GetComponent<Button>()._clicable = false;
        HomeButton.renderer.enabled = false;
		
		for (int i = 0; i < 5; i++)
		{
			GameObject fg = GameObject.Find("Card_Foreground_" + (i+1));
			fg.GetComponent<tk2dSprite>().spriteId = fg.GetComponent<tk2dSprite>().GetSpriteIdByName(_cards[i].Card.name);
		}	
	}
}
