using UnityEngine;

/// <summary>
/// Shows the player's public name on this text mesh.
/// </summary>
public class Welcome : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		tk2dTextMesh name = transform.GetComponent<tk2dTextMesh>();

		name.text = RunTimeData.PublicName;
		name.Commit();
	}
}
