/*
 * A button that is visible and clickable only while a super popup is open; pressing it disconnects
 * the network object and returns to the multiplayer lobby.
 */
using UnityEngine;

public class CancelFindRoom : Button 
{
	protected override void ActivateButton()
	{
		base.ActivateButton();
		PhotonConnection network = GameObject.FindGameObjectWithTag("Network").GetComponent<PhotonConnection>();
		network.Disconnect();
		RunTimeData.LoadLevel("MultiplayerLobby");
	}
	
	protected override void Update()
	{
		_clicable = RunTimeData.InSuperPopup;
		gameObject.renderer.enabled = RunTimeData.InSuperPopup;
		base.Update();
	}
}
