/*
 * On click, clears NextScene and loads Scene; on first launch it stores Scene in
 * FirstLevelLaunched and loads Tuto instead.
 */
using UnityEngine;

public class NMMFirstLoadSceneButton : MonoBehaviour
{
	public string Scene;
	
	void OnClick()
	{
		RunTimeData.NextScene = null;
		if (RunTimeData.FirstLaunch)
		{
			RunTimeData.FirstLevelLaunched = Scene;
			RunTimeData.LoadLevel("Tuto");
		}
		else
		{
			RunTimeData.LoadLevel(Scene);
		}
	}
}
