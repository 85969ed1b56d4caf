/*
 * Extends the looping card demonstration with a conflict step. After the player card lands, a
 * percent panel shows; then two number labels count down from 6 and 3 while the arrows and the
 * attack and defense labels turn red. Reset builds a timeline of tweens whose callbacks, called by
 * name, drive Percentify, PlayConflict and PlayReturnAnimation, and the enemy sprite's fade calls
 * Reset again. Update runs three things side by side: the 1.5 second label countdown, the 7.5
 * second cycle timer that ends the red highlight, and the poll of the sprite animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tuto2 : MonoBehaviour 
{
    #region Public
    public Transform                EnemyCardTransform;
    public UISpriteAnimation        ReturnAnimation;
    public UISprite                 EnemySprite;
    public GameObject               Hand;
    public GameObject               PlayerCard;
    public UISprite                 Arrow1;
    public UISprite                 Arrow2;
    public UILabel                  PlayerLabel;
    public UILabel                  EnemyLabel;
    public UILabel                  PlayerAttack;
    public UILabel                  EnemyDefense;
    public GameObject               Percent;

    /// <summary>
    /// Roots whose scene-placed child tweens are gathered at Start so the first Reset destroys them
    /// too.
    /// </summary>
    public List<Transform>          Tweeners;
    #endregion

    #region Private
    private List<UITweener>         _tweeners       = new List<UITweener>();
    private bool                    _listenAnimation = false;

    private TweenRotation           _tween1;
    private TweenAlpha              _tween2;
    private TweenPosition           _tween3;

    /// <summary>
    /// Seconds into the label countdown. Any value of 1.5 or more means idle, so starting at 6
    /// keeps the labels still until PlayConflict sets it to 0.
    /// </summary>
    private float                   _randTimer      = 6f;
    private int                     _playerRand;
    private int                     _enemyRand;
    /// <summary>
    /// Amount each label loses over the countdown, chosen once per conflict.
    /// </summary>
    private int                     _playerToSub;
    private int                     _enemyToSub;

    /// <summary>
    /// Seconds since Reset, or since Start in the first round. It reaches 7.5 about 2.5 seconds
    /// after PlayConflict, which runs near 5.
    /// </summary>
    private float                   _cycleTime          = 0;
    #endregion

    #region MONO
    #region Start
    private void Start()
    {
        foreach (var item in Tweeners)
        {
            foreach (var tween in item.GetComponentsInChildren<UITweener>())
            {
                _tweeners.Add(tween);
            }
        }
    }
    #endregion

    #region Update
    private void Update()
    {

        // True only during the 1.5 seconds after PlayConflict.
        if (_randTimer < 1.5f)
        {
            _randTimer += Time.deltaTime;

            // Both values drop linearly over 1.5 seconds. For example 6 with 2 to subtract shows
            // 6, then 5, ending at 4: the last frame's ratio is held at 1. The clamp keeps the
            // text within 1 to 100.
            PlayerLabel.text = Mathf.Clamp(
                (int)
                    (
                        _playerRand - (_playerToSub * Mathf.Clamp01(_randTimer / 1.5f))
                    ), 1, 100).ToString();

            EnemyLabel.text = Mathf.Clamp(
                (int)
                    (
                        _enemyRand - (_enemyToSub * Mathf.Clamp01(_randTimer / 1.5f))
                    ), 1, 100).ToString();

        }

        if(_cycleTime < 7.5f)
        {
            _cycleTime += Time.deltaTime;

            // Checked inside the counting branch so that EndConflictHighlight runs only on the frame
            // the timer crosses 7.5, not on every later frame.
            if(_cycleTime >= 7.5f)
            {
                EndConflictHighlight();
            }

        }

        // The rest of Update only watches the sprite animation started by PlayReturnAnimation.
        if(!_listenAnimation)
        {
            return;
        }

        if(!ReturnAnimation.isPlaying)
        {
            _listenAnimation = false;
            EndPlayReturnAnimation();
        }
    }
    #endregion
    #endregion

    #region FUNCTIONS
    #region PlayReturnAnimation
    /// <summary>
    /// Runs once the enemy card has turned to 90 degrees. It rewinds the sprite animation and arms
    /// the poll in Update.
    /// </summary>
    private void PlayReturnAnimation()
    {
        ReturnAnimation.gameObject.SetActive(true);
        _listenAnimation = true;
        ReturnAnimation.Reset();
        Arrow1.color = Color.yellow;
    }
    #endregion

    #region EndPlayReturnAnimation
    private void EndPlayReturnAnimation()
    {
        ReturnAnimation.gameObject.SetActive(false);
        EnemySprite.color = Color.white;

        if(_tween1 != null)
        {
            Destroy(_tween1);
        }

        _tween1 = EnemyCardTransform.gameObject.AddComponent<TweenRotation>();
        _tween1.method = UITweener.Method.EaseOut;
        _tween1.duration = 0.5f;
        _tween1.from = new Vector3(0,90,0);
        _tween1.to = Vector3.zero;

        if(_tween2 != null)
        {
            Destroy(_tween2);
        }

        _tween2 = EnemySprite.gameObject.AddComponent<TweenAlpha>();
        _tween2.duration = 1;
        _tween2.delay = 1.5f;
        _tween2.from = 1;
        _tween2.to = 0;
        _tween2.eventReceiver = gameObject;
        _tween2.callWhenFinished = "Reset";

        if(_tween3 != null)
        {
            Destroy(_tween3);
        }

        // Starts from (170, 0, -5), where ResetPlayerCard left the card, and moves it back to
        // (590, 150, 0) after 1.5 seconds, during the enemy fade.
        _tween3 = PlayerCard.AddComponent<TweenPosition>();
        _tween3.duration = 1;
        _tween3.delay = 1.5f;
        _tween3.from = new Vector3(170, 0, -5);
        _tween3.to = new Vector3(590, 150, 0);
    }
    #endregion

    #region Reset
    private void Reset()
    {
        // Restarting the count here keeps the highlight's end at the same point in every round.
        _cycleTime = 0;
        foreach (var item in _tweeners)
        {
            Destroy(item);
        }

        _tweeners.Clear();

        // Timeline from here: the hand runs 0 to 5 seconds, the player card 2.5 to 3.5 and then
        // Percentify, PlayConflict comes at 5, the enemy card turns 6 to 6.5, and the highlight
        // ends at 7.5.
        ResetHand();
        ResetPlayerCard();
        ResetEnemyCard();
    }
    #endregion

    #region ResetEnemyCard
    private void ResetEnemyCard()
    {
        TweenRotation tweener = EnemyCardTransform.gameObject.AddComponent<TweenRotation>();
        // Turns at 6 seconds, after the hand has gone and while the labels are still counting.
        tweener.delay = 6f;
        tweener.duration = 0.5f;
        tweener.from = Vector3.zero;
        tweener.to = new Vector3(0, 90, 0);
        tweener.eventReceiver = gameObject;
        tweener.callWhenFinished = "PlayReturnAnimation";
        _tweeners.Add(tweener);
    }
    #endregion

    #region ResetPlayerCard
    private void ResetPlayerCard()
    {
        TweenPosition tweener = PlayerCard.AddComponent<TweenPosition>();
        tweener.delay = 2.5f;
        tweener.duration = 1;
        tweener.from = new Vector3(590, 150, -5);
        tweener.to = new Vector3(170, 0, -5);
        tweener.eventReceiver = gameObject;
        // Percent stays visible from 3.5 seconds until PlayConflict hides it at 5.
        tweener.callWhenFinished = "Percentify";
        _tweeners.Add(tweener);
    }
    #endregion

    #region ResetHand
    private void ResetHand()
    {
        TweenAlpha alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 0;
        alpha.duration = 1;
        alpha.from = 0;
        alpha.to = 1;
        _tweeners.Add(alpha);

        TweenPosition position = Hand.AddComponent<TweenPosition>();
        position.delay = 1f;
        position.duration = 1;
        position.from = new Vector3(170, -50, 0);
        position.to = new Vector3(590, 140, 0);
        _tweeners.Add(position);

        position = Hand.AddComponent<TweenPosition>();
        position.delay = 2.5f;
        position.duration = 1;
        position.from = new Vector3(590, 140, 0);
        position.to = new Vector3(170, -50, 0);
        _tweeners.Add(position);

        alpha = Hand.AddComponent<TweenAlpha>();
        // Fades out over 4.5 to 5 seconds. Its finish starts the conflict, so this delay decides
        // when the numbers count down.
        alpha.delay = 4.5f;
        alpha.duration = 0.5f;
        alpha.from = 1;
        alpha.to = 0;
        alpha.eventReceiver = gameObject;
        alpha.callWhenFinished = "PlayConflict";
        _tweeners.Add(alpha);
    }
    #endregion

    #region Percentify
    private void Percentify()
    {
        Percent.SetActive(true);
    }
    #endregion

    #region EndConflictHighlight
    /// <summary>
    /// Undoes PlayConflict's red colors and hides the number labels. They keep their counted-down
    /// text until PlayConflict writes new values.
    /// </summary>
    private void EndConflictHighlight()
    {
        Arrow1.color = Color.yellow;
        Arrow2.color = Color.yellow;

        PlayerAttack.color = Color.white;
        PlayerAttack.effectColor = Color.white;
        EnemyDefense.color = Color.white;
        EnemyDefense.effectColor = Color.white;

        EnemyLabel.gameObject.SetActive(false);
        PlayerLabel.gameObject.SetActive(false);
    }
    #endregion

    #region PlayConflict
    private void PlayConflict()
    {
        Percent.SetActive(false);

        // Restarts the countdown in Update. The labels show the starting values set below until
        // the next frame.
        _randTimer = 0f;

        Arrow1.color = Color.red;
        Arrow2.color = Color.red;

        PlayerAttack.color = Color.red;
        PlayerAttack.effectColor = Color.red;
        EnemyDefense.color = Color.red;
        EnemyDefense.effectColor = Color.red;

        // The starting values are the same in every conflict; only the drop is random.
        _playerRand = 6;
        _enemyRand = 3;

        // Random.Range with int arguments excludes the upper bound, so newPRand is 4 or 5 and
        // newERand is 1 or 2. The player then loses 2 or 1 and the enemy 2 or 1; for example,
        // enemy 3 minus 2 ends at 1.
        int newPRand = UnityEngine.Random.Range(4, _playerRand);
        int newERand = UnityEngine.Random.Range(1, _enemyRand);

        _playerToSub = _playerRand - newPRand;
        _enemyToSub = _enemyRand - newERand;

        EnemyLabel.text = _enemyRand.ToString();
        PlayerLabel.text = _playerRand.ToString();

        EnemyLabel.gameObject.SetActive(true);
        PlayerLabel.gameObject.SetActive(true);
    }
    #endregion
    #endregion

}
