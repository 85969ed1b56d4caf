using UnityEngine;

public class TokenLogic : MonoBehaviour {

	public GameObject[] 	Tokens;

	// Use this for initialization
	void Start () {
		// Deactivate all tokens then enable
		foreach (GameObject token in Tokens)
		{
			token.SetActive(false);
		}
		
		// Shows the first Token entries, so Tokens must hold at least that many objects.
		// UpdateTokens reruns this to refresh the display.
		for (uint i = 0; i < RunTimeData.Token; i++)
		{
			Tokens[i].SetActive(true);
		}
	}

	public void		UpdateTokens()
	{
		Start();
	}
}
