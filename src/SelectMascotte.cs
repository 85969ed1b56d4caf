/*
 * A mascot button that either selects an unlocked mascot or opens the purchase flow.
 * majButtonState checks unlock state each frame. Ids 0 and 1 are always unlocked, and higher ids
 * unlock when RunTimeData.MascotteState for that id is above 0. MascotteState[8] holds the
 * selected mascot id, and the _allaux marker is moved onto the selected button.
 */
using UnityEngine;

public class SelectMascotte : Button {

	bool _unlock;
	private bool Unlock{
		set{
			if(value != _unlock)
			{
				_unlock = value;
				// Price, coin and background visuals are hidden only on the change to unlocked,
				// and only for paid ids.
				if(value && _mascotteID > 1)
				{
					_fond.SetActive(false);
					_price.SetActive(false);
					_coin.SetActive(false);
				}
			}
		}
	}
	uint _cost;
	public int _mascotteID;
	public GameObject _fond;
	public GameObject _price;
	public GameObject _coin;
	public GameObject _allaux;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		setCost();
		if(_mascotteID == RunTimeData.MascotteState[8])
		{
			_allaux.transform.position = new Vector3(transform.position.x, transform.position.y, _allaux.transform.position.z);
		}
	}
	
	protected override void myUpdate()
	{
		majButtonState();
	}

	protected override void ActivateButton()
	{
		majButtonState();
		if(_unlock)
		{
			selectIt();
		}
		else
		{
			buyIt();
		}
	}

	void majButtonState()
	{
		if(!_unlock && _mascotteID < 2)
		{
			// The field is set directly, so free mascots skip the setter and keep their visuals.
			_unlock = true;
		}
		else if(!_unlock && RunTimeData.MascotteState[_mascotteID] > 0)
		{
			Unlock = true;
		}
	}

	void selectIt()
	{
		RunTimeData.Mascotte = _mascotteID;
		RunTimeData.MascotteState[8] = _mascotteID;
		SaveManager.saveMascotte();
		_allaux.transform.position = new Vector3(transform.position.x, transform.position.y, _allaux.transform.position.z);

    }

	void buyIt()
	{
		// Confirming in the profile scene's ConfirmPopUp sets the state that unlocks this button.
		if(_cost <= RunTimeData.Money)
		{
			GameObject popup = (GameObject)Instantiate(Resources.Load("Prefab/Popup/ConfirmPopUp"));
			popup.GetComponent<ConfirmPopUp>().initBox((int)_cost,_mascotteID);
		}
		else
		{
			Instantiate(Resources.Load("Prefab/Popup/NeedMoreCoinsPopup"));
		}
	}

	void setCost()
	{
		// Ids 2 to 7 have prices, and any other id keeps a cost of 0.
		switch(_mascotteID)
		{
		case 2:
			_cost = 500;
			break;
		case 3:
			_cost = 1000;
			break;
		case 4:
			_cost = 2500;
			break;
		case 5:
			_cost = 5000;
			break;
		case 6 :
			_cost = 7500;
			break;
		case 7:
			_cost = 10000;
			break;
		default:
			break;
		}
	}
}
