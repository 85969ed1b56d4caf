/*
 * Shows one face-down card in an opened booster. A tap hides the card and plays a flip animation
 * on a separate ReturnAnim object. When that animation ends, the card shows its background and
 * monster sprite, reveals its children and asks BoosterCreation to fill in its slot's stats.
 */
using UnityEngine;

public class BoosterCard : Button {

	private sCardData        _card;
	private GameObject       _monsterImg;
	private GameObject       _returnAnim;

	public GameObject returnAnim
	{
        set
        {
            // Hidden as soon as it is assigned, so the flip animation only becomes visible when
            // the card is clicked.
            _returnAnim = value;
            _returnAnim.transform.renderer.enabled = false;
        }
	}

	public sCardData Card
	{
		get
		{
			return _card;
		}
		set
		{
			_card = value;
		}
	}

	public void setCardData(int id)
	{
		_card = RunTimeData.CardData[id];
	}

	public void setData(bool val)
	{
		// MonsterImg is looked up again on each call and cached, and setGraphicData later relies
		// on that cached object.
		_monsterImg = transform.FindChild("MonsterImg").gameObject;

		_monsterImg.SetActive(val);

		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).renderer.enabled = val;
		}
	}

	protected override void ActivateButton ()
	{
		// Clearing _clicable stops repeat taps while the card renderer is hidden during the
		// animation.
		_clicable = false;
		_returnAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(AfterAnimation);
		this.transform.renderer.enabled = false;
		_returnAnim.transform.renderer.enabled = true;
		_returnAnim.GetComponent<tk2dAnimatedSprite>().Play();
	}

    //called with delegate from tk2DSprite
	private void AfterAnimation(tk2dAnimatedSprite sprite, int clipId)
	{
		_returnAnim.SetActive(false);
		this.transform.renderer.enabled = true;
		// Runs before setData(true), so it uses the _monsterImg cached by the earlier
		// setData(false) from BoosterCreation.
		this.setGraphicData();
		this.setData(true);
		BoosterCreation.Instance.unsetReveal(this.gameObject);
	}

	void setGraphicData()
	{
		this.transform.GetComponent<tk2dSprite>().spriteId = this.transform.GetComponent<tk2dSprite>().GetSpriteIdByName("Fond Card");
		_monsterImg.GetComponent<tk2dSprite>().spriteId = _monsterImg.GetComponent<tk2dSprite>().GetSpriteIdByName(_card.name);
		_monsterImg.GetComponent<DirectionDisplay>().selectDisplay(_card);
	}
}
