/*
 * Loops a card demonstration built from NGUI tweens. A hand appears and moves with the player
 * card, an arrow turns green, the enemy card turns edge-on, a sprite animation plays, and the
 * cards move back before it all repeats. Reset builds each round's timeline, whose finish
 * callbacks call ColorArrow and PlayReturnAnimation by name. Update polls the sprite animation and
 * hands over to EndPlayReturnAnimation, whose fade calls Reset again. Tweens made by Reset are
 * kept in _tweeners so the next Reset can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tuto1 : MonoBehaviour 
{
    #region Public
    public Transform                EnemyCardTransform;
    public UISpriteAnimation        ReturnAnimation;
    public UISprite                 EnemySprite;
    public GameObject               Hand;
    public GameObject               PlayerCard;
    public UISprite                 Arrow;

    /// <summary>
    /// Roots whose child tweens, placed in the scene, are gathered at Start so the first Reset
    /// removes them along with its own.
    /// </summary>
    public List<Transform>          Tweeners;
    #endregion

    #region Private
    private List<UITweener>         _tweeners = new List<UITweener>();
    /// <summary>
    /// Set while the return animation plays. Update clears it on the first frame the animation has
    /// stopped, so EndPlayReturnAnimation runs once per round.
    /// </summary>
    private bool                    _listenAnimation = false;

    private TweenRotation           _tween1;
    private TweenAlpha              _tween2;
    private TweenPosition           _tween3;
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
    /// Runs once the enemy card has turned to 90 degrees on Y. The sprite animation is rewound so
    /// it plays from its start every round, and the arrow turns from green back to yellow.
    /// </summary>
    private void PlayReturnAnimation()
    {
        ReturnAnimation.gameObject.SetActive(true);
        _listenAnimation = true;
        ReturnAnimation.Reset();
        Arrow.color = Color.yellow;
    }
    #endregion

    #region EndPlayReturnAnimation
    /// <summary>
    /// The enemy card turns back from 90 to 0 degrees over 0.5 seconds. After 1.5 seconds the enemy
    /// sprite fades out and the player card returns to (590, 150, 0), both over 1 second. The
    /// previous round's tweens are destroyed first and are null only on the first pass.
    /// </summary>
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
        // The round ends here, 2.5 seconds after this method ran.
        _tween2.callWhenFinished = "Reset";

        if(_tween3 != null)
        {
            Destroy(_tween3);
        }

        _tween3 = PlayerCard.AddComponent<TweenPosition>();
        _tween3.duration = 1;
        _tween3.delay = 1.5f;
        _tween3.from = new Vector3(0, 70, 0);
        _tween3.to = new Vector3(590, 150, 0);
    }
    #endregion

    #region Reset
    /// <summary>
    /// Destroys every tween of the finished timeline, then builds the next one, timed from this
    /// call. The hand runs 0 to 4 seconds, the player card 2.5 to 3.5, and the enemy card turns 4
    /// to 4.5.
    /// </summary>
    private void Reset()
    {
        foreach (var item in _tweeners)
        {
            Destroy(item);
        }

        _tweeners.Clear();

        ResetHand();
        ResetPlayerCard();
        ResetEnemyCard();
    }
    #endregion

    #region ResetEnemyCard
    private void ResetEnemyCard()
    {
        TweenRotation tweener = EnemyCardTransform.gameObject.AddComponent<TweenRotation>();
        // Waits until the hand has faded out at 4 seconds.
        tweener.delay = 4f;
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
        // Follows the hand's return path at the same time, 2.5 to 3.5 seconds, and ends where
        // EndPlayReturnAnimation picks the card up.
        TweenPosition tweener = PlayerCard.AddComponent<TweenPosition>();
        tweener.delay = 2.5f;
        tweener.duration = 1;
        tweener.from = new Vector3(590, 150, 0);
        tweener.to = new Vector3(0, 70, 0);
        tweener.eventReceiver = gameObject;
        tweener.callWhenFinished = "ColorArrow";
        _tweeners.Add(tweener);
    }
    #endregion

    #region ResetHand
    private void ResetHand()
    {
        // Four tweens on one object, ordered only by their delays. They fade in 0–1, move out 1–2,
        // move back 2.5–3.5 and fade out 3–4, so the move back and the fade-out overlap by half a
        // second.
        TweenAlpha alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 0;
        alpha.duration = 1;
        alpha.from = 0;
        alpha.to = 1;
        _tweeners.Add(alpha);

        TweenPosition position = Hand.AddComponent<TweenPosition>();
        position.delay = 1f;
        position.duration = 1;
        position.from = new Vector3(0, 50, 0);
        position.to = new Vector3(590, 140, 0);
        _tweeners.Add(position);

        position = Hand.AddComponent<TweenPosition>();
        position.delay = 2.5f;
        position.duration = 1;
        position.from = new Vector3(590, 140, 0);
        position.to = new Vector3(0, 50, 0);
        _tweeners.Add(position);

        alpha = Hand.AddComponent<TweenAlpha>();
        alpha.delay = 3;
        alpha.duration = 1;
        alpha.from = 1;
        alpha.to = 0;
        _tweeners.Add(alpha);
    }
    #endregion

    #region ColorArrow
    private void ColorArrow()
    {
        Arrow.color = Color.green;
    }
    #endregion
    #endregion
}
