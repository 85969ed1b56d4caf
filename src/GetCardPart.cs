/*
 * Asks the server for a friend count and lights up to six card-part sprites to match. When the
 * count reaches five, it grants card 176 once.
 */
using UnityEngine;

public class GetCardPart : MonoBehaviour {

		// Use this for initialization
	void Start () {
		SDNet.Instance.NormalRequest(GamePHP.Instance.MainUrl + "extlistf/?PHPSESSID="+RunTimeData.SessionID,OnServerResponse,new System.Collections.Generic.Dictionary<string, string>{
			{"u",string.Empty}});
	}
	
	void OnServerResponse(SDNet.ReturnCode code,string res) {
		if (code == SDNet.ReturnCode.OK) {

			string numberString = string.Empty;
			// The first response character is skipped and the rest is parsed as the count.
			for(int i = 1; i < res.Length; i++ )
			{
				numberString += res[i];
			}
			int number = int.Parse(numberString);
			activatePart(number);
			AchievementManager.friendAddMe(number);
		}
	}
	
	void activatePart(int nb)
	{
		// Lights children 2 to 7. For example, a count of 3 lights children 2, 3 and 4.
		for(int i = 1; i < nb+ 1 && i < 7; i++)
		{
			int index = i+1;
			tk2dSprite sprite = transform.FindChild(index.ToString()).GetComponent<tk2dSprite>();
			sprite.color = Color.white;
		}
		// The FriendCard flag keeps the reward from being granted more than once. An owned card
		// gains a copy, otherwise a new entry is added.
		if(nb >= 5 && !RunTimeData.FriendCard)
		{
			SaveManager.SaveFriendCard();
			RunTimeData.FriendCard = true;
			if( BoosterCreation.isCardInCollection(RunTimeData.CardData[176]) > -1)
				RunTimeData.PlayerCollection[BoosterCreation.isCardInCollection(RunTimeData.CardData[176])].Nb++;
			else
				RunTimeData.PlayerCollection.Add(new sPlayerCard{ Card = RunTimeData.CardData[176], Level = RunTimeData.CardData[176].level_min, Nb = 1});
			SaveManager.SaveCollection();
		}
	}
}
