/*
 * Shows a gain popup, with or without the player's card, for two seconds, then fades its boxes,
 * label and card and destroys itself. The WithCard setter looks up the child objects itself rather
 * than waiting for Start. Setting it to NO hides the card and moves the label.
 */
using UnityEngine;

public class GainPopup : MonoBehaviour {

    public enum eWithCard { YES, NO};

    private eWithCard _withCard = eWithCard.YES;
    public eWithCard WithCard 
    {
        get { return _withCard; }
        set 
        {
            _card = transform.FindChild("Card");
            _text = transform.FindChild("Label").GetComponent<tk2dTextMesh>();
            _withCard = value;
            if (_withCard == eWithCard.NO)
            {
                _card.gameObject.SetActive(false);
                // Writes (1024, 700) into the label's Entity _pos once the card is hidden.
                transform.FindChild("Label").GetComponent<Entity>()._pos = new Vector2(1024f, 700);
            }
        }
    }
    private tk2dSprite _right;
    private tk2dSprite _left;
	private float _timer = 0f;
    private float _duration = 2.0f;
    private float _alpha = 1f;
    private tk2dTextMesh _text;
    private Transform _card;
	
	void Start () {
        _right = transform.FindChild("RightBox").GetComponent<tk2dSprite>();
        _left = transform.FindChild("LeftBox").GetComponent<tk2dSprite>();
        _text = transform.FindChild("Label").GetComponent<tk2dTextMesh>();
        _card = transform.FindChild("Card");

        if (_withCard == eWithCard.YES)
        {
            // The card is filled from RunTimeData.PlayerCard only when it is shown.
            _card.GetComponent<CardButton>().setData(RunTimeData.PlayerCard);
        }
	}
	
	void Update () {
        if (_timer < _duration)
            _timer += Time.deltaTime;
        else
        {
            // After the 2 s hold, alpha drops by 4 per second, so the popup is gone about 0.25 s
            // later.
            _alpha -= Time.deltaTime * 4;
            _right.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
            _left.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
            _text.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
            _text.Commit();
            if (_withCard == eWithCard.YES)
            {
                applyAlphaToCard();
            }

            if (_alpha <= 0)
                Destroy(gameObject);
        }
	}

    /// <summary>
    /// Gives the card frame and its MonsterImg child the current alpha.
    /// </summary>
    void applyAlphaToCard()
    {
        Transform monsterCard = _card.FindChild("MonsterImg");

        _card.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _alpha);
        monsterCard.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _alpha);

        // Only active children of MonsterImg are tinted; inactive ones keep their colour.
        for (int i = 0; i != monsterCard.childCount; ++i)
        {
            if (monsterCard.GetChild(i).gameObject.activeInHierarchy == true)
            {
                monsterCard.GetChild(i).GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _alpha);
            }
        }
    }
}
