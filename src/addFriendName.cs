/*
 * Sends the typed text either as a promo code (prefixed with '#') or as a friend name to add.
 * Server callbacks then grant coins, tokens or a card, save them, and show a GainPopup. While the
 * popup shows, _camera's depth is lowered, and Update restores it to 1 two seconds later. Redeemed
 * codes are stored in RunTimeData.Promocode so the same code is rejected locally. _isWaiting
 * blocks a second promo request until the first answers.
 */
using UnityEngine;
using System.Collections.Generic;

public class addFriendName : MonoBehaviour {
	public Transform inputText;

	public GameObject _camera;
	float _timeToCamera;
	string _code;
	
	bool _isWaiting;
	bool _cameraIsActive = true;
	
	void OnClick()
	{
		string content = inputText.GetComponent<UILabel>().text;
		
		if(content[0] == '#')
		{
			if(_isWaiting)
				return;
			// The stored code excludes the '#' prefix, which is the form saved in Promocode.
			_code = content.Substring(1);
			
			//verification
			if(RunTimeData.Promocode.Contains(_code))
			{
				inputText.GetComponent<UILabel>().text = "Already added";
				return;
			}
			
			
			SDNet.Instance.NormalRequest(GamePHP.Instance.MainUrl + "promocode/?PHPSESSID="+RunTimeData.SessionID,OnPromoCodeNum,new System.Collections.Generic.Dictionary<string, string>{
				{"code",_code}});
			_isWaiting = true;
		}
		else
		{
			// Friend requests are not guarded by _isWaiting.
			SDNet.Instance.NormalRequest(GamePHP.Instance.MainUrl + "addf/?PHPSESSID="+RunTimeData.SessionID,OnServerResponse,new System.Collections.Generic.Dictionary<string, string>{
				{"u",content}});
		}
		
	}

	void Update()
	{
		// Counts time only after a reward lowered the camera, then restores depth 1 once at least
		// 2 seconds have passed.
		if(!_cameraIsActive)
		{
			_timeToCamera += Time.deltaTime;
			if(_timeToCamera >= 2)
			{
				_camera.GetComponent<Camera>().depth = 1;
				_cameraIsActive = true;
			}
		}
	}

	void OnServerResponse(SDNet.ReturnCode code,string res) {
		if (code == SDNet.ReturnCode.OK) {
			inputText.GetComponent<UILabel>().text = "Done !";
			
			// A successful add triggers a friend-count request that decides the coin reward.
			SDNet.Instance.NormalRequest(GamePHP.Instance.MainUrl + "numf/?PHPSESSID="+RunTimeData.SessionID,OnServerFriendNum,new System.Collections.Generic.Dictionary<string, string>{
				{"u",string.Empty}});
		}
		else {
			// The error label shows the response without its first character.
			inputText.GetComponent<UILabel>().text = res.Substring(1);
		}
	}

	void OnServerFriendNum(SDNet.ReturnCode code,string res) {
		int nb = int.Parse(res.Substring(1));
		// Coins are granted only while the friend count is below 16.
		if(nb < 16)
		{
			RunTimeData.Money += 150;
			SaveManager.SaveMoney();
			
			
			_timeToCamera = 0;
			_camera.GetComponent<Camera>().depth = -5;
			_cameraIsActive = false;

			
			Transform instance = ((GameObject)Instantiate(Resources.Load("Prefab/Popup/GainPopup"))).transform;
			instance.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.NO;
			tk2dTextMesh display = instance.FindChild("Label").GetComponent<tk2dTextMesh>();
			display.text = "Congratulations!\n You earned 150 coins!";
			display.Commit();
		}
	}

	
	void OnPromoCodeNum(SDNet.ReturnCode code,string res) {
		_isWaiting = false;
		if (code == SDNet.ReturnCode.OK) {
			
			// After the first character, the reward text is read positionally. The number starts
			// at character 6 when the text begins with 't' and at character 5 otherwise.
			string reward = res.Substring(1);
			int offset;
			if(reward[0] == 't')
				offset = 6;
			else
				offset = 5;
			int nb = int.Parse(reward.Substring(offset));
			inputText.GetComponent<UILabel>().text = "Code added !";

			Transform instance = ((GameObject)Instantiate(Resources.Load("Prefab/Popup/GainPopup"))).transform;
			_camera.GetComponent<Camera>().depth = -5;
			_cameraIsActive = false;
			_timeToCamera = 0;
			// Offset 6 is the token branch. Otherwise the second character picks the card branch
			// ('a') or coins.
			if(offset == 6)
			{
				instance.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.NO;
				tk2dTextMesh display = instance.FindChild("Label").GetComponent<tk2dTextMesh>();
				display.text = "Congratulations!\n You earned " + nb + " token" + (nb > 1? "s!":"!");
				display.Commit();
				
				RunTimeData.Token += (uint)nb;
				SaveManager.SaveToken();
			}
			else if(reward[1] == 'a')
			{
				sPlayerCard card = new sPlayerCard();
				
				card.Card = RunTimeData.CardData[nb];
				card.Level = card.Card.level_min;
				card.Nb = 1;
				card.XP = 0;
				
				// An owned card gains a copy. The new object still becomes RunTimeData.PlayerCard,
				// so the popup shows its name.
				if(BoosterCreation.isCardInCollection(RunTimeData.CardData[nb]) > -1)
				{
					RunTimeData.GetPlayerCardFromCardData(RunTimeData.CardData[nb]).Nb++;
				}
				else
					RunTimeData.PlayerCollection.Add(card);
				SaveManager.SaveCollection();
				RunTimeData.PlayerCard = card;
				tk2dTextMesh display = instance.FindChild("Label").GetComponent<tk2dTextMesh>();
				display.text = "A shogimon has been added\nto your collection:\n" + RunTimeData.PlayerCard.Card.name;
				display.Commit();
				
			}
			else
			{
				instance.GetComponent<GainPopup>().WithCard = GainPopup.eWithCard.NO;
				tk2dTextMesh display = instance.FindChild("Label").GetComponent<tk2dTextMesh>();
				display.text = "Congratulations!\n You earned " + nb + " coin"+ (nb > 1? "s!":"!");
				display.Commit();
				
				RunTimeData.Money += (uint)nb;
				SaveManager.SaveMoney();
			}
			
			// The code is recorded after every successful reward type.
			RunTimeData.Promocode.Add(_code);
			SaveManager.savePromoCode();
		}
		else {
			inputText.GetComponent<UILabel>().text = "Wrong code";
		}
	}
}
