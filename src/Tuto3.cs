/*
 * Runs a looping tutorial animation. Reset queues NGUI tweens that move the hand and player card,
 * and the card's arrival calls PlayConflict, which counts two number labels down. Tween finish
 * callbacks, sent to this object by method name, then chain the first enemy card's flip, sprite
 * animation and flip back, the same for the second card, and a fade whose end calls Reset again.
 * Update steps three timers, each started when some method zeroes it, and polls the two sprite
 * animations. Tweens held in fields are destroyed before being recreated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Tuto3 : MonoBehaviour {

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
	public UISprite Arrow4;
	public UILabel PlayerLabel;
	public UILabel Enemy1Label;
	public UILabel Enemy2Label;
    public UILabel Attack1;
    public UILabel Defense1;
    public UILabel Attack2;
    public UILabel Defense2;
    /// <summary>
    /// Roots whose UITweener components, on themselves or their children, are gathered in Start so
    /// that the first Reset destroys them along with the tweens it creates.
    /// </summary>
    public List<Transform> Tweeners;
    /// <summary>
    /// Tweens Reset destroys at the start of the next loop; Reset then refills it with the hand,
    /// player-card and first enemy-card tweens.
    /// </summary>
    private List<UITweener> _tweeners = new List<UITweener>();
	/// <summary>
	/// Set when a return animation starts and cleared by Update on the frame it sees the animation
	/// stopped, so each End method runs once per play.
	/// </summary>
	private bool _listenAnimation1 = false;
	private bool _listenAnimation2 = false;
	private TweenRotation _tween1;
	private TweenAlpha _tween2;
	/// <summary>
	/// Both start above their limits (1.5 s and 0.5 s), so the countdown and the combo highlight
	/// stay idle until PlayConflict or SecondConflict zero them.
	/// </summary>
	private float _randTimer = 6f;
    private float _comboTimer = 10f;
	/// <summary>
	/// Start values and the amounts to subtract during the countdown, all set in PlayConflict.
	/// </summary>
	private int _playerRand;
	private int _enemyRand;
	private int _playerToSub;
	private int _enemyToSub;
    /// <summary>
    /// Starts at 0, so EndConflictHighlight also fires 6 s after the scene starts, before any
    /// Reset.
    /// </summary>
    private float _cycleTime = 0f;
	/// <summary>
	/// These field tweens are not in _tweeners; each is destroyed only when its field is recreated,
	/// so an object carries at most one tween from each field.
	/// </summary>
	private TweenRotation _tween4;
	private TweenRotation _tween5;
	private TweenPosition _tween3;
	private TweenAlpha _tween6;

	// Use this for initialization
	void Start () {
        // GetComponentsInChildren skips inactive objects by default, so tweens under inactive
        // children are not collected.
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
        // The >= check fires LaunchCombo once, 0.5 s after SecondConflict zeroes the timer,
        // because the timer then fails the outer test.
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
			// Shown value = start − toSub × elapsed fraction, truncated and clamped to 1..100.
			// With start 5 and toSub 1, at 0.75 s it shows (int)4.5 = 4; the enemy label ends at 1
			// or 2.
			PlayerLabel.text = (Mathf.Clamp((int)(_playerRand - _playerToSub * Mathf.Clamp01(_randTimer / 1.5f)),1,100)).ToString();
			Enemy1Label.text = (Mathf.Clamp((int)(_enemyRand - _enemyToSub * Mathf.Clamp01(_randTimer / 1.5f)),1,100)).ToString();
		}
		// _cycleTime restarts at 0 in Reset, so EndConflictHighlight fires once per loop, 6 s after
		// the reset.
		if (_cycleTime < 6f)
		{
			_cycleTime += Time.deltaTime;
			if (_cycleTime >= 6f)
			{
				EndConflictHighlight();
			}
		}
		// Update polls isPlaying to detect the end of each sprite animation, clearing the flag
		// first so the End method runs once.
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
    /// Called when ResetEnemyCard's tween has turned the card to 90° about y.
    /// </summary>
    private void PlayReturnAnimation()
    {
        ReturnAnimation1.gameObject.SetActive(true);
        _listenAnimation1 = true;
        // Reset after SetActive so the animation starts from its first frame on every loop.
        ReturnAnimation1.Reset();
		Arrow1.color = Color.yellow;
		Attack1.color = Color.white;
		Defense1.color = Color.white;
		Defense1.effectColor = Color.white;
    }
	
	private void PlayReturnAnimation2()
	{
        ReturnAnimation2.gameObject.SetActive(true);
        _listenAnimation2 = true;
		ReturnAnimation2.Reset();
	}

	private void LaunchCombo ()
	{
		Arrow3.color = Color.yellow;
		Arrow4.color = Color.yellow;
		Attack2.color = Color.white;
		Attack2.effectColor = Color.white;
		Defense2.color = Color.white;
		Defense2.effectColor = Color.white;
	}

	/// <summary>
	/// Called when EndPlayReturnAnimation's tween has turned the first card back to 0°. Zeroing
	/// _comboTimer makes LaunchCombo run 0.5 s later, while the second card turns over 0.5 s.
	/// </summary>
	private void SecondConflict()
	{
        Arrow4.color = Color.green;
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
	/// Runs once the second animation stops. The card turns back over 0.5 s. After a 1.5 s delay
	/// both enemy sprites fade and the player card slides to (590,150) over 1 s. When _tween6
	/// finishes it calls Reset, 2.5 s after this method.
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
        // White has full alpha, so this undoes the fade _tween6 applied on the previous loop.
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
        _tween3.from = new Vector3(0f, -400f, -5f);
        _tween3.to = new Vector3(590f, 150f, 0f);
	}
	
	private void EndPlayReturnAnimation()
	{
		ReturnAnimation1.gameObject.SetActive(false); 
        // White also restores the alpha that _tween2 faded to 0 on the previous loop.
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

    /// <summary>
    /// Times in the three Reset helpers count from this call. Zeroing _cycleTime restarts Update's
    /// 6 s highlight timer in step with the new tweens.
    /// </summary>
    private void Reset()
    {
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

    /// <summary>
    /// The 6 s delay lines up with EndConflictHighlight so the card starts flipping as the fight
    /// labels hide.
    /// </summary>
    private void ResetEnemyCard()
    {
        // The card turns to 90° over 6 to 6.5 s, then PlayReturnAnimation continues the chain.
        TweenRotation tween = Enemy1CardTransform.gameObject.AddComponent<TweenRotation>();
        tween.delay = 6f;
        tween.duration = 0.5f;
        tween.from = Vector3.zero;
        tween.to = new Vector3(0f, 90f, 0f);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "PlayReturnAnimation";
        _tweeners.Add(tween);
    }

    /// <summary>
    /// The card moves from (590,150) down to (0,-400) over 2.5 to 3.5 s, the same window as the
    /// hand's second move; PlayConflict runs when it arrives.
    /// </summary>
    private void ResetPlayerCard()
    {
        TweenPosition tween = PlayerCard.AddComponent<TweenPosition>();
        tween.delay = 2.5f;
        tween.duration = 1f;
        tween.from = new Vector3(590f, 150f, -5f);
        tween.to = new Vector3(0f, -400f, -5f);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "PlayConflict";
        _tweeners.Add(tween);
    }

    /// <summary>
    /// The hand fades in over 0 to 1 s, moves to (590,140) over 1 to 2 s, moves back down over 2.5
    /// to 3.5 s and fades out over 3 to 4 s. All four tweens run independently on the same object.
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
        position.to = new Vector3(0f, -420f, -50f);
        _tweeners.Add(position);
        alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 3f;
        alpha.duration = 1f;
        alpha.from = 1f;
        alpha.to = 0f;
        _tweeners.Add(alpha);
    }

    /// <summary>
    /// Returns PlayConflict's red arrows and labels to yellow and white and hides the count labels.
    /// Runs 6 s after Reset, 1 s after the countdown that starts at 3.5 s ends.
    /// </summary>
    private void EndConflictHighlight()
    {
        Arrow1.color = Color.yellow;
		Arrow2.color = Color.yellow;
		Attack1.color = Color.white;
		Attack1.effectColor = Color.white;
		Defense1.color = Color.white;
		Defense1.effectColor = Color.white;
		Enemy1Label.gameObject.SetActive(false);
		PlayerLabel.gameObject.SetActive(false);
    }

    private void PlayConflict()
    {
        // Zeroing _randTimer starts Update's 1.5 s countdown.
        _randTimer = 0f;
		Arrow1.color = Color.red;
		Arrow2.color = Color.red;
		Attack1.color = Color.red;
		Attack1.effectColor = Color.red;
		Defense1.color = Color.red;
		Defense1.effectColor = Color.red;
		_playerRand = 5;
		_enemyRand = 4;
		// Integer Random.Range excludes its upper bound. Range(4, 5) always gives 4, so
		// _playerToSub is 1. Range(1, 3) gives 1 or 2, so _enemyToSub is 3 or 2.
		int playerNewRand = UnityEngine.Random.Range(4, _playerRand);
		int enemyNewRand = UnityEngine.Random.Range(1, 3);
		_playerToSub = _playerRand - playerNewRand;
		_enemyToSub = _enemyRand - enemyNewRand;
		// Shows the start values at once; Update overwrites them on each later frame of the
		// countdown.
		Enemy1Label.text = _enemyRand.ToString();
		PlayerLabel.text = _playerRand.ToString();
		Enemy1Label.gameObject.SetActive(true);
		PlayerLabel.gameObject.SetActive(true);
    }
}
