/*
 * Runs a looping tutorial animation. Reset queues NGUI tweens on the hand and player card, and the
 * card's arrival shows two shadow objects. The hand's later moves, tilt and fade end by calling
 * PlayConflict, which hides the shadows and counts two number labels down. Tween finish callbacks,
 * sent to this object by method name, then flip each enemy card, play its sprite animation and
 * flip it back. A final fade calls Reset again. Update steps three timers, each started when some
 * method zeroes it, and polls both sprite animations.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Tuto4 : MonoBehaviour {

	public Transform Enemy1CardTransform;
	public Transform Enemy2CardTransform;
	public UISpriteAnimation ReturnAnimation1;
	public UISpriteAnimation ReturnAnimation2;
    public UISprite Enemy1Sprite;
    public UISprite Enemy2Sprite;
    public GameObject Hand;
    public GameObject PlayerCard;
    public UISprite Arrow1;
	public UISprite Arrow2;
    public UISprite Arrow3;
	public UILabel PlayerLabel;
	public UILabel Enemy1Label;
	public UILabel Enemy2Label;
    public GameObject Shadow1;
    public GameObject Shadow2;
    public UILabel Attack;
    public UILabel Defense;
    /// <summary>
    /// Roots whose UITweener components, including those on the root itself, are collected in Start
    /// so that the first Reset also destroys them.
    /// </summary>
    public List<Transform> Tweeners;
    /// <summary>
    /// Tweens Reset destroys at the next loop, then refills with the tweens it creates.
    /// </summary>
    private List<UITweener> _tweeners = new List<UITweener>();
	/// <summary>
	/// Raised when a return animation starts; Update clears it the frame the animation stops, so
	/// the matching End method runs once.
	/// </summary>
	private bool _listenAnimation1 = false;
	private bool _listenAnimation2 = false;
	private TweenRotation _tween1;
	private TweenAlpha _tween2;
	/// <summary>
	/// Both start past their limits (1.5 s and 0.5 s), so nothing happens until PlayConflict or
	/// SecondConflict zero them.
	/// </summary>
	private float _randTimer = 6f;
    private float _comboTimer = 10f;
	private int _playerRand;
	private int _enemyRand;
	private int _playerToSub;
	private int _enemyToSub;
    /// <summary>
    /// Starts at 0, so EndConflictHighlight fires 9 s after the scene starts and 9 s after each
    /// Reset, the same moment as ResetEnemyCard's 9 s delay.
    /// </summary>
    private float _cycleTime = 0f;
	/// <summary>
	/// These field tweens are not listed in _tweeners; each is destroyed just before its field is
	/// refilled.
	/// </summary>
	private TweenRotation _tween4;
	private TweenRotation _tween5;
	private TweenPosition _tween3;
	private TweenAlpha _tween6;

	// Use this for initialization
	void Start () {
        foreach (Transform t in Tweeners)
        {
            foreach (UITweener tween in t.GetComponentsInChildren<UITweener>())
            {
                _tweeners.Add(tween);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        // LaunchCombo runs once, 0.5 s after SecondConflict, because the timer then fails the
        // outer test.
        if (_comboTimer < 0.5f)
        {
            _comboTimer += Time.deltaTime;
            if (_comboTimer >= 0.5f)
            {
                LaunchCombo();
            }
        }
        if (_randTimer < 1.5f)
		{
			_randTimer += Time.deltaTime;
			// Value = start − toSub × fraction of 1.5 s, truncated and clamped to 1..100. With
			// start 7 and toSub 2, at 0.75 s it shows 6, and it ends at 5.
			PlayerLabel.text = (Mathf.Clamp((int)(_playerRand - _playerToSub * Mathf.Clamp01(_randTimer / 1.5f)),1,100)).ToString();
			Enemy1Label.text = (Mathf.Clamp((int)(_enemyRand - _enemyToSub * Mathf.Clamp01(_randTimer / 1.5f)),1,100)).ToString();
		}
		if (_cycleTime < 9f)
		{
			_cycleTime += Time.deltaTime;
			if (_cycleTime >= 9f)
			{
				EndConflictHighlight();
			}
		}
		// The flag is cleared before the End call, so polling isPlaying triggers that call only
		// once per play.
		if (_listenAnimation1 && !ReturnAnimation1.isPlaying)
		{
			_listenAnimation1 = false;
			EndPlayReturnAnimation();
		}
		if (_listenAnimation2 && !ReturnAnimation2.isPlaying)
		{
			_listenAnimation2 = false;
			EndPlayReturnAnimation2();
		}
	
	}

    /// <summary>
    /// Called when ResetEnemyCard's tween has turned the card to 90° about y; Arrow1 turns yellow
    /// as the first conflict ends.
    /// </summary>
    private void PlayReturnAnimation()
    {
        ReturnAnimation1.gameObject.SetActive(true);
        _listenAnimation1 = true;
        // Reset after activation so the animation starts from its first frame each loop.
        ReturnAnimation1.Reset();
		Arrow1.color = Color.yellow;
    }
	
	private void PlayReturnAnimation2()
	{
        ReturnAnimation2.gameObject.SetActive(true);
        _listenAnimation2 = true;
		ReturnAnimation2.Reset();
	}

	/// <summary>
	/// Turns Arrow3 from SecondConflict's red to yellow 0.5 s later.
	/// </summary>
	private void LaunchCombo ()
	{
		Arrow3.color = Color.yellow;
	}

	/// <summary>
	/// Called when the first card has turned back to 0°. It starts the 0.5 s combo timer and turns
	/// the second card to 90°, whose end calls PlayReturnAnimation2.
	/// </summary>
	private void SecondConflict()
	{
		Arrow3.color = Color.red;
        _comboTimer = 0f;
		
        if (_tween4 != null)
        {
            Destroy(_tween4);
        }
        _tween4 = Enemy2CardTransform.gameObject.AddComponent<TweenRotation>();
        _tween4.method = UITweener.Method.EaseIn;
        _tween4.duration = 0.5f;
        _tween4.from = Vector3.zero;
        _tween4.to = new Vector3(0f, 90f, 0f);
        _tween4.eventReceiver = gameObject;
        _tween4.callWhenFinished = "PlayReturnAnimation2";
	}

	/// <summary>
	/// Turns the second card back, then after 1.5 s fades both enemy sprites over 1 s and returns
	/// the player card. _tween6's finish calls Reset, 2.5 s after this method.
	/// </summary>
	private void EndPlayReturnAnimation2()
	{
        if (_tween5 != null)
        {
            Destroy(_tween5);
        }
        _tween5 = Enemy2CardTransform.gameObject.AddComponent<TweenRotation>();
        _tween5.method = UITweener.Method.EaseOut;
        _tween5.duration = 0.5f;
        _tween5.from = new Vector3(0f, 90f, 0f);
        _tween5.to = Vector3.zero;
        ReturnAnimation2.gameObject.SetActive(false);
        // White has full alpha, undoing the previous loop's fade of this sprite.
        Enemy2Sprite.color = Color.white;
        if (_tween2 != null)
        {
            Destroy(_tween2);
        }
        _tween2 = Enemy1Sprite.gameObject.AddComponent<TweenAlpha>();
        _tween2.duration = 1f;
        _tween2.delay = 1.5f;
        _tween2.from = 1f;
        _tween2.to = 0f;
        if (_tween6 != null)
        {
            Destroy(_tween6);
        }
        _tween6 = Enemy2Sprite.gameObject.AddComponent<TweenAlpha>();
        _tween6.duration = 1f;
        _tween6.delay = 1.5f;
        _tween6.from = 1f;
        _tween6.to = 0f;
        _tween6.eventReceiver = gameObject;
        _tween6.callWhenFinished = "Reset";
        if (_tween3 != null)
        {
            Destroy(_tween3);
        }
        _tween3 = PlayerCard.AddComponent<TweenPosition>();
        _tween3.duration = 1f;
        _tween3.delay = 1.5f;
        // Starts at (0,0), where ResetPlayerCard leaves the card, and ends at (590,150), near
        // where the next loop starts it.
        _tween3.from = new Vector3(0f, 0f, -5f);
        _tween3.to = new Vector3(590f, 150f, 0f);
	}
	
	private void EndPlayReturnAnimation()
	{
		ReturnAnimation1.gameObject.SetActive(false); 
        // Restores the full alpha that _tween2 faded out on the previous loop.
        Enemy1Sprite.color = Color.white;
        if (_tween1 != null)
        {
            Destroy(_tween1);
        }
        _tween1 = Enemy1CardTransform.gameObject.AddComponent<TweenRotation>();
        _tween1.method = UITweener.Method.EaseOut;
        _tween1.duration = 0.5f;
        _tween1.from = new Vector3(0f, 90f, 0f);
        _tween1.to = Vector3.zero;
        _tween1.eventReceiver = gameObject;
        _tween1.callWhenFinished = "SecondConflict";
	}


    private void Reset()
    {
        // Zeroed together with the new tweens so Update's 9 s highlight timer counts from this
        // call.
        _cycleTime = 0f;
        foreach (UITweener tweener in _tweeners)
        {
            Destroy(tweener);
        }
        _tweeners.Clear();
        ResetHand();
        ResetPlayerCard();
        ResetEnemyCard();
    }

    private void ResetEnemyCard()
    {
        // A 9 s delay equals the _cycleTime limit in Update, so the first card turns as the count
        // labels hide.
        TweenRotation tween = Enemy1CardTransform.gameObject.AddComponent<TweenRotation>();
        tween.delay = 9f;
        tween.duration = 0.5f;
        tween.from = Vector3.zero;
        tween.to = new Vector3(0f, 90f, 0f);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "PlayReturnAnimation";
        _tweeners.Add(tween);
    }

    private void ResetPlayerCard()
    {
        // The card moves from (590,150) to (0,0) over 2.5 to 3.5 s; on arrival ShadowConflict
        // shows both shadows.
        TweenPosition tween = PlayerCard.AddComponent<TweenPosition>();
        tween.delay = 2.5f;
        tween.duration = 1f;
        tween.from = new Vector3(590f, 150f, -5f);
        tween.to = new Vector3(0f, 0f, -5f);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "ShadowConflict";
        _tweeners.Add(tween);
    }

	/// <summary>
	/// The hand fades in over 0 to 1 s, moves to (590,140) over 1 to 2 s, comes down to (0,-20)
	/// over 2.5 to 3.5 s and fades out over 3 to 4 s.
	/// </summary>
	private void ResetHand ()
    {
        TweenAlpha alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 0f;
        alpha.duration = 1f;
        alpha.from = 0f;
        alpha.to = 1f;
        _tweeners.Add(alpha);
        TweenPosition position = Hand.AddComponent<TweenPosition>();
        position.delay = 1f;
        position.duration = 1f;
        position.from = new Vector3(0f, -420f, -50f);
        position.to = new Vector3(590f, 140f, -50f);
        _tweeners.Add(position);
        position = Hand.AddComponent<TweenPosition>();
        position.delay = 2.5f;
        position.duration = 1f;
        position.from = new Vector3(590f, 140f, -50f);
        position.to = new Vector3(0f, -20f, -50f);
        _tweeners.Add(position);
        alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 3f;
        alpha.duration = 1f;
        alpha.from = 1f;
        alpha.to = 0f;
        _tweeners.Add(alpha);
		// The hand reappears over 4.5 to 4.7 s while moving from (0,-20) down to (0,-400) over 4.5
		// to 5.5 s.
		alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 4.5f;
        alpha.duration = 0.2f;
        alpha.from = 0f;
        alpha.to = 1f;
		position = Hand.AddComponent<TweenPosition>();
        position.delay = 4.5f;
        position.duration = 1f;
        position.from = new Vector3(0f, -20f, -50f);
        position.to = new Vector3(0f, -400f, -50f);
        _tweeners.Add(position);
        TweenRotation rotation = Hand.AddComponent<TweenRotation>();
        // The −0.2 offsets shift the last three tweens earlier. The hand tilts to 30° about x over
        // 5.8 to 6.1 s, tilts back over 6.1 to 6.4 s, and fades over 6.4 to 6.7 s.
        rotation.delay = 6f-0.2f;
        rotation.duration = 0.3f;
        rotation.method = UITweener.Method.EaseOut;
        rotation.from = Vector3.zero;
        rotation.to = new Vector3(30f, 0f, 0f);
        _tweeners.Add(rotation);
        rotation = Hand.AddComponent<TweenRotation>();
        rotation.delay = 6.3f-0.2f;
        rotation.duration = 0.3f;
        rotation.method = UITweener.Method.EaseIn;
        rotation.from = new Vector3(30f, 0f, 0f);
        rotation.to = Vector3.zero;
        _tweeners.Add(rotation);
        alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 6.6f-0.2f;
        alpha.duration = 0.3f;
        alpha.from = 1f;
        alpha.to = 0f;
        alpha.eventReceiver = gameObject;
        // PlayConflict starts at about 6.7 s and its countdown ends at 8.2 s, before
        // EndConflictHighlight at 9 s.
        alpha.callWhenFinished = "PlayConflict";
    }

    /// <summary>
    /// Returns the arrows and labels from PlayConflict's red to yellow and white and hides the
    /// count labels.
    /// </summary>
    private void EndConflictHighlight()
    {
        Arrow1.color = Color.yellow;
		Arrow2.color = Color.yellow;
		Attack.color = Color.white;
		Defense.color = Color.white;
		Attack.effectColor = Color.white;
		Defense.effectColor = Color.white;
		Enemy1Label.gameObject.SetActive(false);
		PlayerLabel.gameObject.SetActive(false);
    }

    private void PlayConflict()
    {
		// Hides the shadows that ShadowConflict showed when the player card arrived.
		Shadow1.SetActive(false);
		Shadow2.SetActive(false);
        // Zeroing _randTimer starts Update's 1.5 s countdown.
        _randTimer = 0f;
		Arrow1.color = Color.red;
		Arrow2.color = Color.red;
		Attack.color = Color.red;
		Defense.color = Color.red;
		Attack.effectColor = Color.red;
		Defense.effectColor = Color.red;
		_playerRand = 7;
		_enemyRand = 4;
		// Integer Range excludes the upper bound. The player gets 5 or 6, so the subtraction is 2
		// or 1. The enemy gets 1 to 3, so the subtraction is 3 to 1.
		int playerNewRand = UnityEngine.Random.Range(5, _playerRand);
		int enemyNewRand = UnityEngine.Random.Range(1,_enemyRand );
		_playerToSub = _playerRand - playerNewRand;
		_enemyToSub = _enemyRand - enemyNewRand;
		Enemy1Label.text = _enemyRand.ToString();
		PlayerLabel.text = _playerRand.ToString();
		Enemy1Label.gameObject.SetActive(true);
		PlayerLabel.gameObject.SetActive(true);
    }

	private void ShadowConflict ()
	{
		// Shows both shadows at 3.5 s after Reset; PlayConflict hides them again at about 6.7 s.
		Shadow1.SetActive(true);
		Shadow2.SetActive(true);
	}
}
