/*
 * On start, disconnects the tagged network object's connection if one exists, then disconnects
 * PhotonNetwork itself.
 */
using UnityEngine;

public class DisconnectNetwork : MonoBehaviour 
{
	void Start ()
	{
		GameObject networkReference = GameObject.FindGameObjectWithTag("Network");

		if (networkReference != null)
			networkReference.GetComponent<PhotonConnection>().Disconnect();
		PhotonNetwork.Disconnect();	
	}
}
