using UnityEngine;

/// <summary>
/// Starts a Photon connection, either random or with a friend name lower-cased from the input box.
/// </summary>
public class LaunchOnlineGame : Button {

	public enum eType{RANDOM,FRIEND}
	public Transform _boxName;
	public eType _type;

	protected override void ActivateButton()
	{	
		if(_type == eType.RANDOM)
		{
			GameObject.FindGameObjectWithTag("Network").GetComponent<PhotonConnection>().Init(); 
		}
		else
		{
			GameObject.FindGameObjectWithTag("Network").GetComponent<PhotonConnection>().Init(_boxName.GetComponent<UIInput>().text.ToLower());
		}
	}

}
