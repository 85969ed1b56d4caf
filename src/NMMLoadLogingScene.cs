/*
 * On click, clears InPopup and loads Scene if PublicName is set. Otherwise it stores Scene in
 * NextScene and loads Login first.
 */
using UnityEngine;

public class NMMLoadLogingScene : MonoBehaviour
{
	public string Scene;
	
	void OnClick()
	{
        RunTimeData.InPopup = false;
        if(RunTimeData.PublicName != null)
        {
		    RunTimeData.LoadLevel(Scene);
        }
        else
        {
            RunTimeData.NextScene = Scene;
            RunTimeData.LoadLevel("Login");
        }
	}
}
