/*
 * Queues board animation phases and plays them one at a time, chaining tk2d clip-completion
 * callbacks from one phase to the next. Callers fill the queue with addPhase, start it with Play,
 * then call Update every frame until it returns false. Card flips and the attack/defense number
 * countdown move forward only through those Update calls. _indexAnimation is shared by all steps:
 * the handlers that start a clip move it past their phase at once, so completion handlers read the
 * finished phase at _indexAnimation - 1. When the queue runs out, endOfFightAnimation clears it
 * and resets the index.
 */
using UnityEngine;                  // Used for all engine components.
using System.Collections;           // Used for all collections (Array, List...).
using System.Collections.Generic;   // Used for generic collections (List<string>...).

public class AnimationManager
{
	private GameObject _randValue;
	private int _randAttack;
	private int _randDefense;
	/// <summary>
	/// While true, Update calls displayRand each frame to count the shown numbers down toward
	/// _randAttack and _randDefense.
	/// </summary>
	private bool _inRand;
	private int _currentAtt;
	private int _currentDef;
	/// <summary>
	/// Seconds counted once both shown numbers have reached their targets; after more than one
	/// second the fight clip starts.
	/// </summary>
	private float _timeRand;
	/// <summary>
	/// True until the number roll for the current conflict phase has run, so playFightAnimation
	/// rolls on its first call and plays the clip on its second.
	/// </summary>
	private bool _randUndone = true;

	/// <summary>
	/// Frame counter cycling 4, 3, 2, 1, 0; the countdown steps by one only on frames where it is
	/// 0, so once every five frames.
	/// </summary>
	private int _modifRandDone = 4;

	/// <summary>
	/// The _fight anim.
	/// </summary>
	private Transform _fightAnim;

	/// <summary>
	/// The _return anim.
	/// </summary>
	private Transform _returnAnim;

	private Transform _rollAnim;

	/// <summary>
	/// Represents this instance of AnimationManager to use theses variables
	/// </summary>
	private static AnimationManager _instance;

	private Transform _tmp;

	/// <summary>
	/// Stores all of the Phase in "ordered mode"
	/// </summary>
	private List<sPhase> _listAnimation;
	/// <summary>
	/// Position of the phase being played in _listAnimation; clip handlers move it past their phase
	/// as soon as their clip starts.
	/// </summary>
	private int _indexAnimation;
	/// <summary>
	/// Stores if one fight animation is actually in progress
	/// </summary>
	private bool _inProgress;
	/// <summary>
	/// Boolean that control to autorize the rotation of the card
	/// </summary>
	private bool _rotationCard;
	/// <summary>
	/// Boolean used when the card finally got his ultimace rotation to do the next action
	/// </summary>
	private bool _atEndofRotation;

	/// <summary>
	/// Filled in the constructor but never read.
	/// </summary>
	private int[,] _arrowNbCorresp;

	/// <summary>
	/// This functions construct one instance of AnimationManager
	/// </summary>
	public AnimationManager()
	{
		// I make the _instance variable having this instance.
		_instance = this;

		// These three animation objects must exist in the scene when the manager is built; they
		// start hidden until a phase or a roll shows them.
		_fightAnim = GameObject.Find("FightAnim").transform;
		_fightAnim.renderer.enabled = false;
		_returnAnim = GameObject.Find("ReturnAnim").transform;
		_returnAnim.renderer.enabled = false;
		_rollAnim = GameObject.Find("RollAnim").transform;
		_rollAnim.renderer.enabled = false;
		_listAnimation = new List<sPhase>();
		_randValue = GameObject.Find("RandValue");

		_arrowNbCorresp = new int[3, 3];
		_arrowNbCorresp[0, 0] = 1;
		_arrowNbCorresp[0, 1] = 0;
		_arrowNbCorresp[0, 2] = 7;
		
		_arrowNbCorresp[1, 0] = 2;
		_arrowNbCorresp[1, 1] = 0;
		_arrowNbCorresp[1, 2] = 6;
		
		_arrowNbCorresp[2, 0] = 3;
		_arrowNbCorresp[2, 1] = 4;
		_arrowNbCorresp[2, 2] = 5;

		// RandValue is checked here, but generateRandData uses it without a check, so rolling
		// conflict phases need it present.
		if (_randValue != null)
		{
			_randValue.SetActive(false);
		}
	}

	/// <summary>
	/// Gets the instance of the AnimationManager.
	/// </summary>
	/// <value>The _instance.</value>
	public static AnimationManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Adds the phase.
	/// </summary>
	/// <param name="animationName">Animation name.</param>
	/// <param name="target">Target.</param>
	/// <param name="type">Type.</param>
	/// <param name="conflict">If set to <c>true</c> conflict.</param>
	/// <param name="loose">If set to <c>true</c> loose.</param>
	/// <param name="origin">Origin.</param>
	/// <param name="animval">Animval.</param>
	/// <param name="arrowNum">Arrow number</param>
	public void addPhase(string animationName,
						 Slot target,
						 sPhase.eType type,
						 bool conflict,
						 bool loose,
						 Slot origin,
						 int animval,
	                     int arrowNum, 
	                     bool combo = false)
	{
		sPhase phase;

		phase = new sPhase();
		
		phase.slot = target;
		phase.animationName = animationName;
		phase.type = type;
		phase.conflict = conflict;
		phase.loose = loose;
		phase.otherSlot = origin;
		phase.elemUsed = animval;
		phase.combo = combo;
		phase.arrowAttack = arrowNum;
		
		// Phases are played in the order they were added.
		_listAnimation.Add(phase);
	}

	/// <summary>
	/// Card rotation and the number countdown only progress here, once per call. Returns true until
	/// the last phase has finished.
	/// </summary>
	public bool Update()
	{
		if (_rotationCard)
		{
			rotateCard();
		}
		
		if (_inRand)
		{
			displayRand();
		}

		return _inProgress;
	}

	/// <summary>
	/// Plays the animation.
	/// </summary>
	public void Play()
	{
		// Starts only when the queue holds a phase; the index is 0 outside a sequence because
		// endOfFightAnimation resets it.
		if (_indexAnimation < _listAnimation.Count)
		{
			_inProgress = true;
			_indexAnimation = 0;
			// A null sprite and clip 0 are passed because playNext doubles as the clip-completion
			// callback and ignores both arguments.
			playNext(null, 0);
		}
	}

	/// <summary>
	/// Plays clip "0" when player is true and "1" otherwise; endOfRoll hides the sprite when the
	/// clip finishes.
	/// </summary>
	public void PlayRoll(bool player)
	{
		_rollAnim.renderer.enabled = true;
		_rollAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = endOfRoll;
		_rollAnim.GetComponent<tk2dAnimatedSprite>().Play(player ? "0" : "1");
	}

	/// <summary>
	/// Plays the fight animation.
	/// </summary>
	private void playFightAnimation()
	{
		// The highlight is also set before the roll, so arrows and values stay red while the
		// numbers count down; it runs again on the second call.
		rendererRedText();
		if (!_listAnimation[_indexAnimation].combo)
		{
			// First call for a conflict phase: start the roll and return. displayRand calls this
			// method again with _randUndone false once the numbers settle. Combo phases skip the
			// roll.
			if (_listAnimation[_indexAnimation].conflict && _randUndone)
			{
				generateRandData();
				return;
			}
		}

		Transform ground;
		ground = SlotManager.Instance.GuettoGround;
		
		_fightAnim.renderer.enabled = true;
		_fightAnim.transform.position = new Vector3(_listAnimation[_indexAnimation].slot.transform.position.x, _listAnimation[_indexAnimation].slot.transform.position.y, 0);
		ground.renderer.enabled = true;
		// The ground sits 0.1 behind the slot on z, under the fight clip.
		ground.position = _listAnimation[_indexAnimation].slot.transform.position + new Vector3(0, 0, 0.1f);

		_fightAnim.GetComponent<tk2dAnimatedSprite>().Play(_listAnimation[_indexAnimation].animationName);
		SoundManager.Instance.playSFX(_listAnimation[_indexAnimation].animationName);
		launchParticuleText(_listAnimation[_indexAnimation].animationName);
		// Advancing before the clip ends lets the completion handler and unrendererRedText find
		// this phase at _indexAnimation - 1.
		++_indexAnimation;
		// Re-arms the roll for the next conflict phase.
		_randUndone = true;
		// The last phase ends the sequence instead of chaining to playNext, which would index past
		// the list.
		if (_indexAnimation < _listAnimation.Count)
		{
			_fightAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = playNext;
		}
		else
		{
			_fightAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = endOfFightAnimation;
		}
	}

	private void playDestruAnimation()
	{
		_returnAnim.renderer.enabled = true;
		_returnAnim.position = new Vector3(_listAnimation[_indexAnimation].slot.transform.position.x, _listAnimation[_indexAnimation].slot.transform.position.y, 0);
		// Marks the target slot; then every slot flagged BonusBlock gets green values and new
		// block data.
		_listAnimation[_indexAnimation].slot.displayBlock(SlotManager.Instance.iRessources);
		SoundManager.Instance.playSFX("Destruction");
		
		_returnAnim.GetComponent<tk2dAnimatedSprite>().Play(_listAnimation[_indexAnimation].animationName);

		for (int j = 0; j < SlotManager.ROWS; ++j)
		{
			for (int i = 0; i < SlotManager.COLUMNS; ++i)
			{
				Slot slot = SlotManager.Instance.getThisSlot(j, i);

				if (slot.BonusBlock)
				{
					tk2dTextMesh attackText = slot.transform.FindChild("AttackValue").GetComponent<tk2dTextMesh>();
					tk2dTextMesh defenseText = slot.transform.FindChild("DefenseValue").GetComponent<tk2dTextMesh>();
					
					attackText.color = Color.green;
					defenseText.color = Color.green;
					attackText.Commit();
					defenseText.Commit();
					slot.setNewDataForBlock();
				}
			}
		}
		++_indexAnimation;
		if (_indexAnimation < _listAnimation.Count)
		{
			_returnAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = playNext;
		}
		else
		{
			_returnAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = endOfFightAnimation;
		}
	}

	/// <summary>
	/// First half of a card return: the clip plays once the slot has turned away, and secondRotate
	/// runs when it ends.
	/// </summary>
	private void playReturnAnimation()
	{
		_returnAnim.renderer.enabled = true;
		_returnAnim.transform.position = new Vector3(_listAnimation[_indexAnimation].slot.transform.position.x, _listAnimation[_indexAnimation].slot.transform.position.y, 0);

		_returnAnim.GetComponent<tk2dAnimatedSprite>().Play(_listAnimation[_indexAnimation].animationName);
		SoundManager.Instance.playSFX(_listAnimation[_indexAnimation].animationName);
		// From here on the flipping slot is at _indexAnimation - 1, where secondRotate and the
		// back rotation read it.
		++_indexAnimation;

		_returnAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = secondRotate;
	}

	/// <summary>
	/// Dispatch point and clip-completion callback. It clears the highlights of the phase just
	/// finished, hides both effect sprites, then runs the current phase by type. COMBO and NICE
	/// have no clip and continue at once through goToNext. Any type not listed starts a card return
	/// with rotateCard.
	/// </summary>
	private void playNext(tk2dAnimatedSprite sprite, int clipId)
	{
		unrendererRedText();
		disableAnimatedSprite();

		if (_listAnimation[_indexAnimation].type == sPhase.eType.FIGHT)
		{
			playFightAnimation();
		}
		else if (_listAnimation[_indexAnimation].type == sPhase.eType.COMBO)
		{
			launchCombo();
			goToNext();
		}
		else if (_listAnimation[_indexAnimation].type == sPhase.eType.NICE)
		{
			niceMove();
			goToNext();
		}
		else if (_listAnimation[_indexAnimation].type == sPhase.eType.DESTRU)
		{
			playDestruAnimation();	
		}
		else
		{
			rotateCard();
		}
	}

	/// <summary>
	/// Consecutive COMBO or NICE phases chain by recursion inside one call, so all their effects
	/// appear in the same frame.
	/// </summary>
	private void goToNext()
	{
		++_indexAnimation;
		if (_indexAnimation < _listAnimation.Count)
		{
			playNext(null, 0);
		}
		else
		{
			endOfFightAnimation(null, 0);
		}
	}

	/// <summary>
	/// Leaves the manager ready for a new addPhase and Play round; Update returns false from now
	/// on.
	/// </summary>
	private void endOfFightAnimation(tk2dAnimatedSprite sprite, int clipId)
	{
		unrendererRedText();
		disableAnimatedSprite();
		_listAnimation.Clear();
		_indexAnimation = 0;
		_inProgress = false;
	}

	/// <summary>
	/// If it is the player's turn once the roll ends, a YourTurn effect and sound appear at screen
	/// centre.
	/// </summary>
	private void endOfRoll(tk2dAnimatedSprite sprite, int clipId)
	{
		if (Game.playerTurn)
		{
			ParticuleManager.Instance.createEffect("YourTurn", new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -9.5f));
			SoundManager.Instance.playSFX("YourTurn");
		}
		_rollAnim.renderer.enabled = false;
	}

	/// <summary>
	/// Runs once the card has turned back: credits the slot's owner through returnCard, then
	/// continues with the next phase or ends.
	/// </summary>
	private void modifyScore()
	{
		RoundManager.Instance.returnCard(_listAnimation[_indexAnimation - 1].slot.PlayerOwn);
		if (_indexAnimation < _listAnimation.Count)
			playNext(null, 0);
		else
			endOfFightAnimation(null, 0);
	}

	private void disableAnimatedSprite()
	{
		_fightAnim.renderer.enabled = false;
		_returnAnim.renderer.enabled = false;
	}

	private void secondRotate(tk2dAnimatedSprite sprite, int clipId)
	{
		// While the card faces away, its background is switched by name to its owner's template,
		// using the special variant for special cards.
		Transform cardBG = _listAnimation[_indexAnimation - 1].slot.transform.FindChild("CardBG").transform;
		if (_listAnimation[_indexAnimation - 1].slot.Card.special)
		{
			cardBG.GetComponent<tk2dSprite>().spriteId = cardBG.GetComponent<tk2dSprite>().GetSpriteIdByName(_listAnimation[_indexAnimation - 1].slot.PlayerOwn ? "template_bleu_special" : "template_rouge_special");
		}
		else
		{
			cardBG.GetComponent<tk2dSprite>().spriteId = cardBG.GetComponent<tk2dSprite>().GetSpriteIdByName(_listAnimation[_indexAnimation - 1].slot.PlayerOwn ? "Template base bleu" : "Template base");
		}
		// Starts the back rotation; _atEndofRotation is already true from the first half.
		rotateCard();
	}

	/// <summary>
	/// Two-stage flip driven by Update through _rotationCard. Stage one turns the current phase's
	/// slot about Y at 300 degrees per second until the quaternion's y component reaches 0.7,
	/// roughly a quarter turn. It then hides the slot and plays the return clip. Stage two, after
	/// secondRotate, turns the slot at _indexAnimation - 1 back until y is 0 or less, snaps it to
	/// identity and moves on through modifyScore.
	/// </summary>
	private void rotateCard()
	{
		_rotationCard = true;
		if (!_atEndofRotation)
		{
			_listAnimation[_indexAnimation].slot.transform.Rotate(new Vector3(0, 300 * Time.deltaTime, 0), Space.Self);
			if (_listAnimation[_indexAnimation].slot.transform.localRotation.y >= 0.7f)
			{
				_rotationCard = false;
				_atEndofRotation = true;
				_listAnimation[_indexAnimation].slot.transform.renderer.enabled = false;
				playReturnAnimation();
			}
		}
		else
		{
			// The slot is shown again during the back rotation, and the return sprite stays
			// hidden.
			_returnAnim.renderer.enabled = false;
			_listAnimation[_indexAnimation - 1].slot.transform.renderer.enabled = true;
			_listAnimation[_indexAnimation - 1].slot.transform.Rotate(new Vector3(0, -300 * Time.deltaTime, 0), Space.Self);
			if (_listAnimation[_indexAnimation - 1].slot.transform.localRotation.y <= 0)
			{
				SlotManager.Instance.GuettoGround.renderer.enabled = false;
				// Snapping removes the overshoot left by the last frame's step.
				_listAnimation[_indexAnimation - 1].slot.transform.localRotation = Quaternion.identity;
				_rotationCard = false;
				_atEndofRotation = false;
				modifyScore();
			}
		}
	}

	private void launchParticuleText(string name)
	{
		string particuleName = string.Empty;

		// When a NICE phase follows, its own effect is shown, so the strike text is skipped.
		if (_indexAnimation + 1 < _listAnimation.Count)
		{
			if (_listAnimation[_indexAnimation + 1].type == sPhase.eType.NICE)
			{
				return;
			}
		}

		switch (name)
		{
			case "feu" :
				particuleName = "Burning Strike";
				break;
			case "tornade" :
				particuleName = "Wind Blast";
				break;
			case "vague" :
				particuleName = "Water Splash";
				break;
			case "terre" :
				particuleName = "Stone Spike";
				break;
			case "crack" :
				particuleName = "Crack";
				break;
			case "whip" :
				particuleName = "Whip";
				break;
			case "electric" :
				particuleName = "Electric";
				break;
			case "tourbillon" :
				particuleName = "Tourbillon";
				break;
			// Clip names not listed show no text.
			default :
				return;
		}

		ParticuleManager.Instance.createEffect(particuleName, new Vector3(Screen.width * 0.5f, Screen.height * 0.6f, -9.5f));
	}

	private void launchCombo()
	{
		ParticuleManager.Instance.createEffect("Combo", new Vector3(Screen.width * 0.5f, Screen.height * 0.7f, -9.5f));
		SoundManager.Instance.playSFX("Combo");
	}

	private void niceMove()
	{
		ParticuleManager.Instance.createEffect("Nice Move", new Vector3(Screen.width * 0.5f, Screen.height * 0.6f, -9.5f));
		SoundManager.Instance.playSFX("NiceMove");
	}

	private void rendererRedText()
	{
		// loose decides the roles: when set, the phase's own slot attacks and the origin slot
		// defends; otherwise the reverse.
		Slot slotAtt = _listAnimation[_indexAnimation].loose ? _listAnimation[_indexAnimation].slot : _listAnimation[_indexAnimation].otherSlot;
		Slot slotDef = _listAnimation[_indexAnimation].loose ? _listAnimation[_indexAnimation].otherSlot : _listAnimation[_indexAnimation].slot;

		// The third setArrowRed argument is true only when there is no conflict.
		if (!_listAnimation[_indexAnimation].conflict)
		{
			slotAtt.setArrowRed(_listAnimation[_indexAnimation].arrowAttack, true, true);
		}
		else
		{
			slotAtt.setArrowRed(_listAnimation[_indexAnimation].arrowAttack, true, false);
		}

		if (!_listAnimation[_indexAnimation].conflict)
		{
			return;
		}

		// In a conflict the defender's matching arrow, mapped through TabCorresp, is lit too,
		// along with attack and defense. elemUsed 1 marks the attacker's element and -1 the
		// defender's.
		slotDef.setArrowRed(ConflictManager.Instance.TabCorresp[_listAnimation[_indexAnimation].arrowAttack], true, false);
		
		slotAtt.setAttackRed(true);
		if (_listAnimation[_indexAnimation].elemUsed == 1)
		{
			slotAtt.setElemRed(true);
		}

		slotDef.setDefenseRed(true);
		if (_listAnimation[_indexAnimation].elemUsed == -1)
		{
			slotDef.setElemRed(true);
		}
	}

	private void unrendererRedText()
	{
		// There is nothing to clear before the first phase, and only FIGHT phases set highlights.
		if (_indexAnimation <= 0)
		{
			return;
		}

		if (_listAnimation[_indexAnimation - 1].type != sPhase.eType.FIGHT)
		{
			return;
		}

		Slot slotAtt = _listAnimation[_indexAnimation - 1].loose ? _listAnimation[_indexAnimation - 1].slot : _listAnimation[_indexAnimation - 1].otherSlot;
		Slot slotDef = _listAnimation[_indexAnimation - 1].loose ? _listAnimation[_indexAnimation - 1].otherSlot : _listAnimation[_indexAnimation - 1].slot;

		slotAtt.setArrowRed(_listAnimation[_indexAnimation - 1].arrowAttack, false, false);
		if (_listAnimation[_indexAnimation - 1].conflict)
		{
			slotDef.setArrowRed(ConflictManager.Instance.TabCorresp[_listAnimation[_indexAnimation - 1].arrowAttack], false, false);
		}
		
		// Values are cleared on both slots whatever their role, so loose is not needed here.
		_listAnimation[_indexAnimation - 1].slot.setAttackRed(false);
		_listAnimation[_indexAnimation - 1].slot.setDefenseRed(false);
		_listAnimation[_indexAnimation - 1].slot.setElemRed(false);

		_listAnimation[_indexAnimation - 1].otherSlot.setAttackRed(false);
		_listAnimation[_indexAnimation - 1].otherSlot.setDefenseRed(false);
		_listAnimation[_indexAnimation - 1].otherSlot.setElemRed(false);
	}

	/// <summary>
	/// Computes the numbers shown before a conflict fight and starts their countdown. The start
	/// values are the attacker's real attack and the defender's real defense, plus the card element
	/// on the side elemUsed names. Each side whose attackPlus arrow points at the other slot is
	/// then raised by a quarter. The targets keep the unboosted values and are rolled below.
	/// Example: attack 8 with a boost starts at 8 + 8/4 = 10, while integer division leaves 3 at 3
	/// + 0 = 3.
	/// </summary>
	private void generateRandData()
	{
		Slot slotAtt = _listAnimation[_indexAnimation].loose ? _listAnimation[_indexAnimation].slot : _listAnimation[_indexAnimation].otherSlot;
		Slot slotDef = _listAnimation[_indexAnimation].loose ? _listAnimation[_indexAnimation].otherSlot : _listAnimation[_indexAnimation].slot;

		_randAttack = slotAtt.RealAttackVal;
		_randDefense = slotDef.RealDefenseVal;

		if (_listAnimation[_indexAnimation].elemUsed == 1)
		{
			_randAttack += slotAtt.Card.elem;
		}
		else if (_listAnimation[_indexAnimation].elemUsed == -1)
		{
			_randDefense += slotDef.Card.elem;
		}

		_currentAtt = _randAttack;
		_currentDef = _randDefense;

		bool attackerBoosted = false;
		bool defenderBoosted = false;
		// Checks all eight directions for an attackPlus arrow that points at the opposing slot.
		// The attacker's arrow raises the attacker's starting number; the defender's arrow raises
		// the defender's.
		for (int i = 0; i < 8; ++i)
		{
			if (slotAtt.Card.directions[i].attackPlus)
			{
				if (slotAtt.Position.x + Mathf.RoundToInt(ConflictManager.Instance.TabCoord[i].x) == slotDef.Position.x)
				{
					if (slotAtt.Position.y + Mathf.RoundToInt(ConflictManager.Instance.TabCoord[i].y) == slotDef.Position.y)
					{
						attackerBoosted = true;
					}
				}
			}

			// TabCorresp[i] is the defender's direction opposite i, so both checks test the same
			// pair of slots.
			if (slotDef.Card.directions[ConflictManager.Instance.TabCorresp[i]].attackPlus)
			{
				if (slotDef.Position.x + Mathf.RoundToInt(ConflictManager.Instance.TabCoord[ConflictManager.Instance.TabCorresp[i]].x) == slotAtt.Position.x)
				{
					if (slotDef.Position.y + Mathf.RoundToInt(ConflictManager.Instance.TabCoord[ConflictManager.Instance.TabCorresp[i]].y) == slotAtt.Position.y)
					{
						defenderBoosted = true;
					}
				}
			}

		}

		if (attackerBoosted)
		{
			_currentAtt = _currentAtt + (_currentAtt / 4);
		}

		if (defenderBoosted)
		{
			_currentDef = _currentDef + (_currentDef / 4);
		}

		// Except in the local mode where gameMod is 1, the final values are rolled so the loser
		// ends strictly lower. Example, attacker wins with 8 against 6: attack falls in 3..8 (a
		// winner below 3 keeps its value), then defense in 1..min(attack, 6)-1. In that mode the
		// base values are kept.
		if (RunTimeData.NetworkGame || RunTimeData.InMission || RunTimeData.BattleParam == null || RunTimeData.BattleParam.gameMod != 1)
		{
			// Integer Random.Range excludes its upper bound, so the +1 lets a winner keep its full
			// value. Targets never exceed the start values, so the countdown only goes down.
			if (_listAnimation[_indexAnimation].loose)
			{
				_randDefense = Random.Range(_randDefense < 3 ? _randDefense : 3, _randDefense + 1);
				_randAttack = Random.Range(1, _randDefense > _randAttack ? _randAttack : _randDefense);
			}
			else
			{
				_randAttack = Random.Range(_randAttack < 3 ? _randAttack : 3, _randAttack + 1);
				_randDefense = Random.Range(1, _randAttack > _randDefense ? _randDefense : _randAttack);
			}
		}

		// displayRand now runs each frame from Update, and _randUndone false makes the next
		// playFightAnimation call play the clip.
		_inRand = true;
		_randUndone = false;
		_randValue.SetActive(true);

		GameObject attackLabel = _randValue.transform.FindChild("Attack").gameObject;
		GameObject defenseLabel = _randValue.transform.FindChild("Defense").gameObject;
		// Labels sit over their slots, 2 units nearer on z so they draw in front.
		attackLabel.transform.position = slotAtt.transform.position + new Vector3(0, 0, -2);
		defenseLabel.transform.position = slotDef.transform.position + new Vector3(0, 0, -2);
		attackLabel.GetComponent<tk2dTextMesh>().text = _currentAtt.ToString();
		attackLabel.GetComponent<tk2dTextMesh>().Commit();
		defenseLabel.GetComponent<tk2dTextMesh>().text = _currentDef.ToString();
		defenseLabel.GetComponent<tk2dTextMesh>().Commit();
	}

	/// <summary>
	/// Per-frame countdown. Every fifth frame, each number above its target drops by one; attack 10
	/// with target 7 takes three steps over 15 frames. Once defense is done and attack equals its
	/// target, a one second pause runs before the fight clip plays.
	/// </summary>
	private void displayRand()
	{
		tk2dTextMesh att = _randValue.transform.FindChild("Attack").GetComponent<tk2dTextMesh>();
		tk2dTextMesh def = _randValue.transform.FindChild("Defense").GetComponent<tk2dTextMesh>();

		if (_currentAtt > _randAttack)
		{
			if (_modifRandDone == 0)
			{
				_currentAtt -= 1;
				att.text = _currentAtt.ToString();
				att.Commit();
			}
		}

		if (_currentDef > _randDefense)
		{
			if (_modifRandDone == 0)
			{
				_currentDef -= 1;
				def.text = _currentDef.ToString();
				def.Commit();
			}
		}
		else if (_currentAtt == _randAttack)
		{
			if ((_timeRand += Time.deltaTime) > 1.0f)
			{
				// Set to 5 because the decrement below brings it to 4, the start the next roll
				// expects.
				_modifRandDone = 5;
				_inRand = false;
				_timeRand = 0;
				_randUndone = false;
				// With _inRand and _randUndone false, this call skips the roll and plays the fight
				// clip.
				playFightAnimation();
				_randValue.SetActive(false);
			}
		}

		--_modifRandDone;
		if (_modifRandDone == - 1)
		{
			_modifRandDone = 4;
		}
	}
}
