/*
 * Shows the last network error in upper case, with room for every character, then clears it; when
 * there is no error, it hides two objects instead.
 */
using UnityEngine;

public class ErrorMessage : MonoBehaviour 
{
	public tk2dTextMesh Text;
	public GameObject ToDisable1;
	public GameObject ToDisable2;
	
	void Start () 
	{
		if (PhotonConnection.LastError == string.Empty)
		{
			ToDisable1.SetActive(false);
			ToDisable2.SetActive(false);
			return;
		}
		
		Text.maxChars = PhotonConnection.LastError.Length;
		Text.text = PhotonConnection.LastError.ToUpper();
		PhotonConnection.LastError = string.Empty;
		Text.Commit();
	}
}
