/*
 * Loops an animated tutorial of a card conflict built from NGUI tweens. Reset queues a fade and
 * move of the hand, a player-card slide that ends in PlayConflict, and an enemy-card tween that
 * ends in PlayReturnAnimation. Update runs the number countdown, ends the red highlight 6 s into
 * the cycle, and watches the tornado and return sprite animations. After the tornado, the enemy
 * card turns edge-on, the return animation plays, and the card turns back while a fade runs; the
 * end of that fade calls Reset, so the cycle repeats.
 */
using UnityEngine;

public class Tuto5 : MonoBehaviour
{
    public Transform EnemyCardTransform;
    public UISpriteAnimation ReturnAnimation;
    public UISpriteAnimation TornadoAnimation;
    public UISprite EnemySprite;
    public GameObject Hand;
    public GameObject PlayerCard;
    public UISprite Arrow1;
    public UISprite Arrow2;
    public UILabel PlayerLabel;
    public UILabel EnemyLabel;
    public UILabel Attack;
    public UILabel Element;
    public UILabel Defense;
    public System.Collections.Generic.List<Transform> Tweeners;

    /// <summary>
    /// Holds the tweens owned by the current cycle; Reset destroys all of them before queuing new
    /// ones.
    /// </summary>
    private System.Collections.Generic.List<UITweener> _tweeners = new System.Collections.Generic.List<UITweener>();
    /// <summary>
    /// Starts at 6 so the countdown in Update stays idle until PlayConflict sets it to 0.
    /// </summary>
    private float _randTimer = 6.0f;
    private bool _listenAnimation = false;
    private bool _listenTornado = false;
    private TweenRotation _tween1;
    private TweenAlpha _tween2;
    private TweenPosition _tween3;
    private int _playerRand;
    private int _enemyRand;
    private int _playerToSub;
    private int _enemyToSub;
    /// <summary>
    /// Seconds since the cycle started. EndConflictHighlight fires once when this crosses 6, and
    /// Reset sets it back to 0.
    /// </summary>
    private float _cycleTime = 0.0f;
    private TweenRotation _tween4;

    void Start()
    {
        TornadoAnimation.Reset();
        foreach (Transform child in Tweeners)
        {
            foreach (UITweener t in child.GetComponentsInChildren<UITweener>())
            {
                _tweeners.Add(t);
            }
        }
    }

    void Update()
    {
        // For 1.5 s after PlayConflict, each label counts down linearly from its start value to
        // its rolled value, clamped to 1..100. For example, player 8 with a roll of 6 subtracts 2,
        // so at 0.75 s the label shows (int)(8 - 2*0.5) = 7.
        if (_randTimer < 1.5f)
        {
            _randTimer += Time.deltaTime;
            PlayerLabel.text = (Mathf.Clamp((int)(_playerRand - _playerToSub * Mathf.Clamp01(_randTimer / 1.5f)), 1, 100)).ToString();
            EnemyLabel.text = (Mathf.Clamp((int)(_enemyRand - _enemyToSub * Mathf.Clamp01(_randTimer / 1.5f)), 1, 100)).ToString();
        }
        if (_cycleTime < 6.0f)
        {
            _cycleTime += Time.deltaTime;
            if (_cycleTime >= 6.0f)
            {
                EndConflictHighlight();
            }
        }
        // While the tornado is being watched, the return-animation check is skipped.
        if (_listenTornado == true)
        {
            if (TornadoAnimation.isPlaying == false)
            {
                if (_tween4 != null)
                {
                    Destroy(_tween4);
                }
                // When the tornado ends, the enemy card turns from 0 to 90 degrees on y over 0.5
                // s, and PlayTrueReturnAnimation runs when that turn finishes. The previous tween
                // of this kind is destroyed first so only one drives the card.
                _tween4 = EnemyCardTransform.gameObject.AddComponent<TweenRotation>();
                _tween4.from = Vector3.zero;
                _tween4.duration = 0.5f;
                _tween4.method = UITweener.Method.EaseIn;
                _tween4.to = new Vector3(0.0f, 90.0f, 0.0f);
                _tween4.eventReceiver = gameObject;
                _tween4.callWhenFinished = "PlayTrueReturnAnimation";
                _listenTornado = false;
                TornadoAnimation.gameObject.SetActive(false);
            }
        }
        else if (_listenAnimation == true && ReturnAnimation.isPlaying == false)
        {
            _listenAnimation = false;
            EndPlayReturnAnimation();
        }
    }

    /// <summary>
    /// Runs when _tween4 finishes; Update then waits for ReturnAnimation to stop.
    /// </summary>
    private void PlayTrueReturnAnimation()
    {
        _listenAnimation = true;
        ReturnAnimation.gameObject.SetActive(true);
        ReturnAnimation.Reset();
    }

    /// <summary>
    /// Runs when the enemy-card tween from ResetEnemyCard finishes. That tween rotates from zero to
    /// zero, so it only acts as a 6.5 s timer.
    /// </summary>
    private void PlayReturnAnimation()
    {
        TornadoAnimation.gameObject.SetActive(true);
        _listenTornado = true;
        TornadoAnimation.Reset();
        Arrow1.color = Color.yellow;
    }

    private void EndPlayReturnAnimation()
    {
        ReturnAnimation.gameObject.SetActive(false);
        EnemySprite.color = Color.white;
        if (_tween1 != null)
        {
            Destroy(_tween1);
        }
        // Turns the enemy card back from 90 to 0 degrees. After a 1.5 s delay, the enemy fades out
        // over 1 s while the player card slides back to 590,150, and the end of the fade calls
        // Reset. These three tweens are not in _tweeners; each is replaced here on the next cycle.
        _tween1 = EnemyCardTransform.gameObject.AddComponent<TweenRotation>();
        _tween1.method = UITweener.Method.EaseOut;
        _tween1.duration = 0.5f;
        _tween1.from = new Vector3(0, 90.0f, 0);
        _tween1.to = Vector3.zero;
        if (_tween2 != null)
        {
            Destroy(_tween2);
        }
        _tween2 = EnemySprite.gameObject.AddComponent<TweenAlpha>();
        _tween2.duration = 1.0f;
        _tween2.delay = 1.5f;
        _tween2.from = 1.0f;
        _tween2.to = 0.0f;
        _tween2.eventReceiver = gameObject;
        _tween2.callWhenFinished = "Reset";
        if (_tween3 != null)
        {
            Destroy(_tween3);
        }
        _tween3 = PlayerCard.AddComponent<TweenPosition>();
        _tween3.duration = 1.0f;
        _tween3.delay = 1.5f;
        _tween3.from = new Vector3(170.0f, 0.0f, -5.0f);
        _tween3.to = new Vector3(590.0f, 150.0f, 0.0f);
    }

    /// <summary>
    /// Destroys this cycle's tweens and queues fresh ones whose delays count from now, so their
    /// timings restart together with _cycleTime.
    /// </summary>
    private void Reset()
    {
        _cycleTime = 0.0f;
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
        TweenRotation rot = EnemyCardTransform.gameObject.AddComponent<TweenRotation>();
        rot.delay = 6.0f;
        rot.duration = 0.5f;
        rot.from = Vector3.zero;
        rot.to = new Vector3(0.0f, 0.0f, 0.0f);
        rot.eventReceiver = gameObject;
        rot.callWhenFinished = "PlayReturnAnimation";
        _tweeners.Add(rot);
    }

    private void ResetPlayerCard()
    {
        // The player card slides in from 2.5 s to 3.5 s into the cycle and then starts
        // PlayConflict.
        TweenPosition tween = PlayerCard.AddComponent<TweenPosition>();
        tween.delay = 2.5f;
        tween.duration = 1.0f;
        tween.from = new Vector3(590.0f, 150.0f, -5.0f);
        tween.to = new Vector3(170.0f, 0.0f, -5.0f);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "PlayConflict";
        _tweeners.Add(tween);
    }

    private void ResetHand()
    {
        // The hand's timeline within a cycle: it fades in over 0-1 s, moves to the enemy side over
        // 1-2 s, returns over 2.5-3.5 s, and fades out over 3-4 s.
        TweenAlpha tweenAlpha = Hand.AddComponent<TweenAlpha>();
        tweenAlpha.delay = 0.0f;
        tweenAlpha.duration = 1.0f;
        tweenAlpha.from = 0.0f;
        tweenAlpha.to = 1.0f;
        _tweeners.Add(tweenAlpha);

        TweenPosition tween = Hand.AddComponent<TweenPosition>();
        tween.delay = 1.0f;
        tween.duration = 1.0f;
        tween.from = new Vector3(170.0f, -50.0f, -50.0f);
        tween.to = new Vector3(590.0f, 140.0f, -50.0f);
        _tweeners.Add(tween);

        tween = Hand.AddComponent<TweenPosition>();
        tween.delay = 2.5f;
        tween.duration = 1.0f;
        tween.from = new Vector3(590.0f, 140.0f, -50.0f);
        tween.to = new Vector3(170.0f, -50.0f, -50.0f);
        _tweeners.Add(tween);

        TweenAlpha tweenAlpha1 = Hand.AddComponent<TweenAlpha>();
        tweenAlpha1.delay = 3.0f;
        tweenAlpha1.duration = 1.0f;
        tweenAlpha1.from = 1.0f;
        tweenAlpha1.to = 0.0f;
        _tweeners.Add(tweenAlpha1);
    }

    private void EndConflictHighlight()
    {
        // Undoes PlayConflict's red highlight: the arrows turn yellow and the stats white, and
        // both number labels are hidden.
        Arrow1.color = Color.yellow;
        Arrow2.color = Color.yellow;
        Attack.color = Color.white;
        Element.color = Color.white;
        Defense.color = Color.white;
        Attack.effectColor = Color.white;
        Element.effectColor = Color.white;
        Defense.effectColor = Color.white;
        EnemyLabel.gameObject.SetActive(false);
        PlayerLabel.gameObject.SetActive(false);
    }

    private void PlayConflict()
    {
        _randTimer = 0.0f;
        Arrow1.color = Color.red;
        Arrow2.color = Color.red;
        Attack.color = Color.red;
        Element.color = Color.red;
        Defense.color = Color.red;
        Attack.effectColor = Color.red;
        Element.effectColor = Color.red;
        Defense.effectColor = Color.red;
        // The start values are fixed at 8 and 5. Integer Random.Range excludes its upper bound, so
        // the player ends on 6 or 7 and the enemy on 1 to 4. For example, rolls of 6 and 3 give
        // subtractions of 2 and 2.
        _playerRand = 8;
        _enemyRand = 5;
        int playerRand = UnityEngine.Random.Range(6, _playerRand);
        int enemyRand = UnityEngine.Random.Range(1, _enemyRand);
        _playerToSub = _playerRand - playerRand;
        _enemyToSub = _enemyRand - enemyRand;

        EnemyLabel.text = _enemyRand.ToString();
        PlayerLabel.text = _playerRand.ToString();
        EnemyLabel.gameObject.SetActive(true);
        PlayerLabel.gameObject.SetActive(true);
    }
}
