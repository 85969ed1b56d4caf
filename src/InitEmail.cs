/*
 * Fills the UILabel on this object with RunTimeData.Email when it is not empty.
 */
using UnityEngine;

public class InitEmail : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if(RunTimeData.Email != string.Empty) {

			UILabel textInput = transform.GetComponent<UILabel>();
			textInput.text = RunTimeData.Email;
		}
		
	}
}
