/*
 * Shows the last network error on this text mesh once, then clears it.
 */
using UnityEngine;

public class ApplyLastNetworkErrorToTextMesh : MonoBehaviour
{
	void Start ()
	{
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		textMesh.text = PhotonConnection.LastError;
		textMesh.Commit();

		PhotonConnection.LastError = string.Empty;
	}
}
